/*
 * Singleton, set in Awake, that fronts a RateAppPlatform (always the Android one created in Init)
 * and supplies localized texts for the rate prompt and the like-question. The platform's dialogs
 * answer through PromptCallBack with a string code. Each code is logged to analytics; a dislike
 * opens an email composer and a like leads on to the rate prompt. The other methods do nothing
 * until Init has set the platform.
 */
using UnityEngine;

public class RateApp : MonoBehaviour 
{
    private static RateApp _instance = null;
    public static RateApp instance { get { return _instance; } }

    private RateAppPlatform _rateApp;

    void Awake()
    {
        _instance = this;
    }

    public void Init()
    {
        _rateApp = new RateAppAndroid();

        if(_rateApp!=null)
        {
            _rateApp.Init();
        }
    }

    public void ShowDialog()
    {   
        if(_rateApp!=null)
        {
            _rateApp.ShowPrompt(LanguageManager.GetText("RATE_MESSAGE_TITLE"),
                            LanguageManager.GetText("RATE_MESSAGE"),
                            LanguageManager.GetText("RATE_CANCEL_BUTTON"),
                            LanguageManager.GetText("RATE_YES_BUTTON"),
                            LanguageManager.GetText("RATE_LATER_BUTTON"));
        }
    }

    public void ShowQuestion()
    {   
        if(_rateApp!=null)
        {
            _rateApp.ShowQuestion(LanguageManager.GetText("QUESTION_TITLE"),
                                LanguageManager.GetText("QUESTION_MESSAGE"),
                                LanguageManager.GetText("NO"),
                                LanguageManager.GetText("YES"));
        }
    }

    public void RateAppNow()
    {
        if(_rateApp!=null)
        {
            _rateApp.RateAppNow();
        }
    }

    public void PromptCallBack(string _param)
    {
        if(_rateApp!=null)
        {
            DebugLog.Log("PromptCallBack "+_param);

            // Codes that match no branch are only written to the debug log.
            if(_param.Equals("rateIt"))
            {
                Analytics.instance.LogEvent("RateApp_RateIt");
            }
            else if( _param.Equals("rateItLater"))
            {
                Analytics.instance.LogEvent("RateApp_RateItLater");
            }
            else if( _param.Equals("rateItNever"))
            {
                Analytics.instance.LogEvent("RateApp_RateItNever");
            }
            else if( _param.Equals("dislikeGame"))
            {
                Analytics.instance.LogEvent("RateApp_dislikeGame");
                string email = "support@prilatra.example";
                string subject = "Hyper Cat Feedback";
                //send email
                DebugLog.Log("openURL "+_param);
                _rateApp.EmailComposer(email, subject);
            }
            else if( _param.Equals("likeGame"))
            {
                Analytics.instance.LogEvent("RateApp_likeGame");
                // A like answer to the question chains straight into the full rate dialog.
                ShowDialog();
            }
        }
    }
}
