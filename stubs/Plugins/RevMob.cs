// Stand-in for the RevMob SDK: a session whose banner and fullscreen ads load at once and report to the listener object.
using System;
using System.Collections.Generic;
using UnityEngine;

public interface IRevMobListener
{
    void SessionIsStarted();
    void SessionNotStarted(string message);
    void AdDidReceive(string revMobAdType);
    void AdDidFail(string revMobAdType);
    void AdDisplayed(string revMobAdType);
    void UserClickedInTheAd(string revMobAdType);
    void UserClosedTheAd(string revMobAdType);
    void InstallDidReceive(string message);
    void InstallDidFail(string message);
    void EulaIsShown();
    void EulaAccepted();
    void EulaRejected();
}

public class RevMob
{
    public enum Position
    {
        BOTTOM,
        TOP
    }

    string _listener;
    bool _started;

    RevMob(string listener)
    {
        _listener = listener;
    }

    /// <summary>
    /// Starts the session for the "Android" app id; the listener object hears SessionIsStarted, or
    /// SessionNotStarted when there is no id.
    /// </summary>
    public static RevMob Start(Dictionary<string, string> appIds, string gameObjectName)
    {
        RevMob session = new RevMob(gameObjectName);
        string appId;
        session._started = appIds != null && appIds.TryGetValue("Android", out appId) && !string.IsNullOrEmpty(appId);
        if (session._started)
        {
            session.Send("SessionIsStarted", "");
        }
        else
        {
            session.Send("SessionNotStarted", "no app id for Android");
        }
        return session;
    }

    public RevMobBanner CreateBanner(Position position)
    {
        return _started ? new RevMobBanner(this, position) : null;
    }

    public RevMobFullscreen CreateFullscreen()
    {
        return _started ? new RevMobFullscreen(this) : null;
    }

    internal void Send(string method, string arg)
    {
        PlayerLoop.SendMessage(_listener, method, arg);
    }
}

/// <summary>
/// A RevMob ad, loaded when created: the listener hears AdDidReceive with its type.
/// </summary>
public abstract class RevMobAd
{
    protected RevMob _session;
    protected string _type;
    protected bool _shown;
    protected bool _released;

    protected RevMobAd(RevMob session, string type)
    {
        _session = session;
        _type = type;
        _session.Send("AdDidReceive", _type);
    }

    public abstract void Show();

    public void Hide()
    {
        if (_shown)
        {
            _shown = false;
            Console.WriteLine("[ad] RevMob " + _type + " hidden");
        }
    }

    public void Release()
    {
        Hide();
        _released = true;
    }
}

public class RevMobBanner : RevMobAd
{
    RevMob.Position _position;

    internal RevMobBanner(RevMob session, RevMob.Position position) : base(session, "Banner")
    {
        _position = position;
    }

    public override void Show()
    {
        if (!_released && !_shown)
        {
            _shown = true;
            Console.WriteLine("[ad] RevMob Banner at the " + _position.ToString().ToLower());
            _session.Send("AdDisplayed", _type);
        }
    }
}

/// <summary>
/// Shown once: the player watches it and closes it.
/// </summary>
public class RevMobFullscreen : RevMobAd
{
    bool _used;

    internal RevMobFullscreen(RevMob session) : base(session, "Fullscreen")
    {
    }

    public override void Show()
    {
        if (!_released && !_used)
        {
            _used = true;
            Console.WriteLine("[ad] RevMob Fullscreen");
            _session.Send("AdDisplayed", _type);
            _session.Send("UserClosedTheAd", _type);
        }
    }
}
