// Stand-in for the Google Analytics for Unity plugin (GoogleAnalyticsV3, EventHitBuilder), written from the game's calls.
using System;
using UnityEngine;

/// <summary>Sends nothing anywhere: each hit is printed as one line on standard output.</summary>
public class GoogleAnalyticsV3 : MonoBehaviour
{
    public static GoogleAnalyticsV3 instance;

    void Awake()
    {
        instance = this;
    }

    public void LogScreen(string title)
    {
        Console.WriteLine("[Analytics] screen " + title);
    }

    public void LogEvent(EventHitBuilder builder)
    {
        Console.WriteLine("[Analytics] event " + builder.category + " " + builder.action);
    }
}

public class EventHitBuilder
{
    internal string category = string.Empty;
    internal string action = string.Empty;

    public EventHitBuilder SetEventCategory(string eventCategory) { category = eventCategory; return this; }

    public EventHitBuilder SetEventAction(string eventAction) { action = eventAction; return this; }
}
