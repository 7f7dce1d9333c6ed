/*
 * The contract each rating backend fills: set-up, a three-button rate prompt, a two-button
 * question, direct rating and an email composer.
 */
using UnityEngine;

public abstract class RateAppPlatform
{   
    public abstract void Init();
    public abstract void ShowPrompt(string _title, string _message, string _cancel, string _yes, string _later);
    public abstract void ShowQuestion(string _title, string _message, string _cancel, string _yes);
    public abstract void RateAppNow();
    public abstract void EmailComposer(string to, string subject);
}
