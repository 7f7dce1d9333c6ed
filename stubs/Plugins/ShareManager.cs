// Stand-in for the native share plug-in: the system share sheet, printed.
using System;
using UnityEngine;

public class ShareManager
{
    static ShareManager _instance;

    public static ShareManager Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new ShareManager();
            }
            return _instance;
        }
    }

    /// <summary>
    /// Opens the share sheet with the message and link (and the image, when given); e-mail gets emailText.
    /// </summary>
    public void ShowShareOptions(Texture2D image, string message, string url, string emailText)
    {
        Console.WriteLine("[share] " + OneLine(message) + " " + url + " | e-mail: " + OneLine(emailText) + (image != null ? " | with an image" : string.Empty));
    }

    static string OneLine(string text)
    {
        return (text ?? string.Empty).Replace("\r", string.Empty).Replace("\n", " ");
    }
}
