/*
 * Sends one custom event to both Unity Analytics and Firebase Analytics. The name is cleaned
 * first, and for Firebase, spaces in the name and in the parameter keys and values become
 * underscores, with values turned into strings. Any exception is swallowed, so a failure is
 * silent. TestSendEvent sends a fixed sample event.
 */
using Firebase.Analytics;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Analytics;

public class MediatorUnityAnalytics
{
    /// <summary>
    /// A shared empty map used by the overload that takes only a name; SendEvent reads it and never
    /// changes it.
    /// </summary>
    static Dictionary<string, object> defEventDat = new Dictionary<string, object>();

    public static void TestSendEvent()
    {
        string strPlatform = "NONE";
        strPlatform = "Android";
        string eventName = "Test123";
        Dictionary<string, object> dictEventData = new Dictionary<string, object>()
        {
            { "sceneName", "level1" },{ "score", 100},{"platform",strPlatform}
        };

        Debug.Log("begin send event");
        SendEvent(eventName, dictEventData);
        Debug.Log("end send event");
    }

    public static void SendEvent(string nameEvent)
    {
        SendEvent(nameEvent, defEventDat);
    }

    public static void SendEvent(string nameEvent, Dictionary<string, object> eventData)
    {
        try
        {
            // Null data becomes an empty map, so both services still receive the event, with no
            // parameters.
            if (eventData == null) eventData = new Dictionary<string, object>();
            // For example, "Enemy (Clone)" becomes "Enemy ", which goes to Unity as is and to
            // Firebase as "Enemy_". "Boss(1)" becomes "Boss_1_".
            nameEvent = nameEvent.Replace("(Clone)", string.Empty);
            nameEvent = nameEvent.Replace("(", "_");
            nameEvent = nameEvent.Replace(")", "_");

            AnalyticsResult analyticsResult = Analytics.CustomEvent(nameEvent, eventData);

            List<Parameter> firebaseDataList = new List<Parameter>();

            foreach (var item in eventData)
            {
                // A null value throws here, after the Unity event has already been sent, so only
                // the Firebase event is dropped.
                firebaseDataList.Add(new Parameter(item.Key.Replace(" ", "_"), item.Value.ToString().Replace(" ", "_")));
            }
            FirebaseAnalytics.LogEvent(nameEvent.Replace(" ", "_"), firebaseDataList.ToArray());

        }
        catch (Exception)
        {
        }
    }
}
