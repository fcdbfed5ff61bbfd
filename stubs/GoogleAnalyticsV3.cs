// Stand-in for the Google Analytics plug-in's GoogleAnalyticsV3 component: the calls print.
using System;
using UnityEngine;

public class GoogleAnalyticsV3 : MonoBehaviour
{
    public static GoogleAnalyticsV3 instance;

    void Awake()
    {
        instance = this;
        DontDestroyOnLoad(gameObject);
    }

    public void StartSession()
    {
        Console.WriteLine("Analytics: session start");
    }

    public void StopSession()
    {
        Console.WriteLine("Analytics: session stop");
    }

    /// <summary>
    /// In this stub the call only prints; the real plug-in sends the event to Google Analytics.
    /// </summary>
    public void LogEvent(string eventCategory, string eventAction, string eventLabel, long value)
    {
        Console.WriteLine("Analytics: event " + eventCategory + "/" + eventAction + "/" + eventLabel + "/" + value);
    }

    public void LogScreen(string title)
    {
        Console.WriteLine("Analytics: screen " + title);
    }
}
