/*
 * Android backend that forwards rating calls to a Java helper class through AndroidJavaClass. Each
 * method returns at once on other platforms, so the static plugin is only created and used on
 * Android.
 */
using UnityEngine;

public class RateAppAndroid : RateAppPlatform
{
    private static AndroidJavaClass _plugin = null;

    public override void Init()
    {
        if (Application.platform != RuntimePlatform.Android) 
        {
            return;
        }

        _plugin = new AndroidJavaClass("com.prilatra.game.AppRaterHelper");
        _plugin.CallStatic("initAppRater", 3);
    }

    public override void ShowPrompt(string _title, string _message, string _cancel, string _yes, string _later)
    {
        if (Application.platform != RuntimePlatform.Android) 
        {
            return;
        }
        // The last two strings name the receiving object, Services, and the method,
        // PromptCallBack, matching RateApp.PromptCallBack.
        _plugin.CallStatic("show", _title, _message, _cancel, _yes, _later, "Services", "PromptCallBack");
    }

    public override void RateAppNow()
    {
        if (Application.platform != RuntimePlatform.Android) 
        {
            return;
        }

        _plugin.CallStatic("rateAppNow");    
    }

    public override void ShowQuestion(string _title, string _message, string _cancel, string _yes)
    {
        if (Application.platform != RuntimePlatform.Android) 
        {
            return;
        }

        _plugin.CallStatic("showQuestion", _title, _message, _cancel, _yes, "Services", "PromptCallBack");    
    }

    public override void EmailComposer(string to, string subject)
    {
        if (Application.platform != RuntimePlatform.Android) 
        {
            return;
        }

        // Builds a mailto link from the address and subject as given, for the system mail handler
        // to open.
        Application.OpenURL("mailto:" + to + "?subject=" + subject);  
    }
}
