// Stand-in for the Facebook SDK 6.x FB class: a local account that signs in, posts, sends requests and answers the Graph paths the game asks.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using System.Text.RegularExpressions;
using Facebook;
using UnityEngine;

/// <summary>
/// Simulates a Facebook session for one fixed local user, in memory. Login signs in at once and
/// Logout clears it; Feed, AppRequest and API answer only while signed in, and otherwise return an
/// OAuthException error body. Each answer reaches the callback as JSON built by Text. Dialogs print
/// one line, with the hide delegate from Init called around it. API routes by the path before '?'
/// to a local score table, to an FQL page_fan match against likedPages, or to a generated grey
/// picture file.
/// </summary>
public static class FB
{
    const string localUserId = "10001";
    const string localUserName = "Local User";

    /// <summary>
    /// Ids of the pages the local user likes; a new account likes none (a test may add one).
    /// </summary>
    public static List<string> likedPages = new List<string>();

    static HideUnityDelegate _onHideUnity;
    static string _userId;
    static int _lastId;
    static Dictionary<string, long> _scores = new Dictionary<string, long>();

    public static bool IsLoggedIn
    {
        get { return _userId != null; }
    }

    public static string UserId
    {
        get { return _userId ?? string.Empty; }
    }

    public static void Init(InitDelegate onInitComplete, HideUnityDelegate onHideUnity)
    {
        _onHideUnity = onHideUnity;
        if (onInitComplete != null)
        {
            onInitComplete();
        }
    }

    public static void ActivateApp()
    {
        Console.WriteLine("[facebook] app activated");
    }

    /// <summary>
    /// Signs in at once as the fixed local user, with no login dialog or permission prompt, so the
    /// player can never cancel. In the SDK, the user is asked and the scope goes to Facebook; here
    /// the scope is only printed.
    /// </summary>
    public static void Login(string scope, FacebookDelegate callback)
    {
        Covered(true);
        _userId = localUserId;
        Console.WriteLine("[facebook] login (" + scope + "): signed in as " + localUserName + " (" + _userId + ")");
        Covered(false);
        Answer(callback, Text("is_logged_in", true, "user_id", _userId), null);
    }

    public static void Logout()
    {
        _userId = null;
        Console.WriteLine("[facebook] logged out");
    }

    public static void Feed(string toId, string link, string linkName, string linkCaption, string linkDescription,
        string picture, string mediaSource, string actionName, string actionLink, string reference,
        Dictionary<string, string[]> properties, FacebookDelegate callback)
    {
        if (!IsLoggedIn)
        {
            Answer(callback, null, "An active session is needed to post");
            return;
        }

        Covered(true);
        Console.WriteLine("[facebook] feed dialog: " + Join(linkName, linkCaption, linkDescription, link) + ": posted");
        Covered(false);
        Answer(callback, Text("post_id", _userId + "_" + (++_lastId)), null);
    }

    public static void AppRequest(string message, string[] to, List<object> filters, string[] excludeIds,
        int? maxRecipients, string data, string title, FacebookDelegate callback)
    {
        if (!IsLoggedIn)
        {
            Answer(callback, null, "An active session is needed to send requests");
            return;
        }

        Covered(true);
        Console.WriteLine("[facebook] request dialog: " + Join(title, message) + ": sent");
        Covered(false);
        Answer(callback, Text("request", (++_lastId).ToString(), "to", to ?? new string[0]), null);
    }

    /// <summary>
    /// Answers from the local account: /me, /app/scores (the scores posted to /me/scores, best first),
    /// /me/scores (POST score), an FQL page_fan query, and /{id}/picture.
    /// </summary>
    public static void API(string query, HttpMethod method, FacebookDelegate callback, Dictionary<string, string> formData = null)
    {
        // No request goes to the Graph API as it does in the SDK: only the paths matched below get
        // data, and every other path gets an error answer.
        if (!IsLoggedIn)
        {
            Answer(callback, null, "An active access token must be used to query information about the current user.");
            return;
        }

        string path = query.Split('?')[0].Trim('/');
        string parameters = query.Contains("?") ? query.Substring(query.IndexOf('?') + 1) : string.Empty;

        if (path == "me/scores" && method == HttpMethod.POST)
        {
            long score;
            if (formData == null || !formData.ContainsKey("score") || !long.TryParse(formData["score"], out score))
            {
                Answer(callback, null, "(#100) Score is missing or not a number");
                return;
            }
            _scores[_userId] = score;
            Answer(callback, Text("success", true), null);
        }
        else if (method != HttpMethod.GET)
        {
            Answer(callback, null, "Unsupported post request: " + query);
        }
        else if (path == "me" || path == _userId)
        {
            Answer(callback, Me(parameters), null);
        }
        else if (path == "app/scores")
        {
            Answer(callback, AppScores(parameters), null);
        }
        else if (path == "fql")
        {
            Fql(Unescape(Parameter(parameters, "q")), callback);
        }
        else if (path == "me/picture" || path == _userId + "/picture")
        {
            Answer(callback, Text("data", new Dictionary<string, object> { { "url", Picture() }, { "is_silhouette", true } }), null);
        }
        else
        {
            Answer(callback, null, "Unsupported get request: " + query);
        }
    }

    static string Me(string parameters)
    {
        Dictionary<string, object> me = new Dictionary<string, object>();
        me["id"] = _userId;
        me["name"] = localUserName;
        if (Parameter(parameters, "fields").Contains("friends"))
        {
            me["friends"] = new Dictionary<string, object> { { "data", new List<object>() } };
        }
        return JsonSerializer.Serialize(me);
    }

    static string AppScores(string parameters)
    {
        Match limit = Regex.Match(parameters, @"limit\((\d+)\)");
        List<string> players = new List<string>(_scores.Keys);
        players.Sort(delegate(string a, string b) { return _scores[b].CompareTo(_scores[a]); });

        List<object> data = new List<object>();
        for (int i = 0; i < players.Count && (!limit.Success || i < int.Parse(limit.Groups[1].Value)); i++)
        {
            Dictionary<string, object> user = new Dictionary<string, object> { { "id", players[i] }, { "name", localUserName } };
            data.Add(new Dictionary<string, object> { { "user", user }, { "score", _scores[players[i]] } });
        }
        return Text("data", data);
    }

    static void Fql(string fql, FacebookDelegate callback)
    {
        Match pageFan = Regex.Match(fql, @"^SELECT page_id FROM page_fan WHERE uid\s*=\s*me\(\) AND page_id\s*=\s*(\d+)$", RegexOptions.IgnoreCase);
        if (!pageFan.Success)
        {
            Answer(callback, null, "(#601) Parser error: unsupported query: " + fql);
            return;
        }

        List<object> data = new List<object>();
        if (likedPages.Contains(pageFan.Groups[1].Value))
        {
            data.Add(new Dictionary<string, object> { { "page_id", pageFan.Groups[1].Value } });
        }
        Answer(callback, Text("data", data), null);
    }

    /// <summary>
    /// The local user has no photo: the answer points at a grey silhouette image kept in the device's data folder.
    /// </summary>
    static string Picture()
    {
        string file = Path.GetFullPath(Path.Combine(PlayerLoop.dataPath, "facebook_" + _userId + "_picture.png"));
        if (!File.Exists(file))
        {
            Texture2D texture = new Texture2D(50, 50);
            Color32[] pixels = new Color32[50 * 50];
            for (int i = 0; i < pixels.Length; i++)
            {
                pixels[i] = new Color32(160, 160, 160, 255);
            }
            texture.SetPixels32(pixels);
            texture.Apply();
            File.WriteAllBytes(file, texture.EncodeToPNG());
        }
        return new Uri(file).AbsoluteUri;
    }

    static string Parameter(string parameters, string name)
    {
        foreach (string pair in parameters.Split('&'))
        {
            if (pair.StartsWith(name + "="))
            {
                return pair.Substring(name.Length + 1);
            }
        }
        return string.Empty;
    }

    static string Unescape(string text)
    {
        return Uri.UnescapeDataString(text.Replace('+', ' '));
    }

    static string Text(params object[] keysAndValues)
    {
        Dictionary<string, object> answer = new Dictionary<string, object>();
        for (int i = 0; i < keysAndValues.Length; i += 2)
        {
            answer[(string)keysAndValues[i]] = keysAndValues[i + 1];
        }
        return JsonSerializer.Serialize(answer);
    }

    /// <summary>
    /// An error answer carries the Graph error body as its text too.
    /// </summary>
    static void Answer(FacebookDelegate callback, string text, string error)
    {
        if (error != null)
        {
            text = Text("error", new Dictionary<string, object> { { "message", error }, { "type", "OAuthException" } });
        }
        if (callback != null)
        {
            callback(new FBResult(text, error));
        }
    }

    /// <summary>
    /// Tells the game when a Facebook dialog covers it and when it is back.
    /// </summary>
    static void Covered(bool covered)
    {
        if (_onHideUnity != null)
        {
            _onHideUnity(!covered);
        }
    }

    /// <summary>
    /// The dialog's non-empty texts on one line.
    /// </summary>
    static string Join(params string[] texts)
    {
        List<string> shown = new List<string>();
        foreach (string text in texts)
        {
            if (!string.IsNullOrEmpty(text))
            {
                shown.Add(text.Replace("\r", string.Empty).Replace("\n", " "));
            }
        }
        return string.Join(" | ", shown.ToArray());
    }
}
