// Stands in for the AppsFlyer attribution SDK (AppsFlyer, AFInAppEvents).
// It only writes what it is given to the engine log and keeps nothing; no tracker calls back.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class AFInAppEvents
{
    public const string REVENUE = "af_revenue";
    public const string CURRENCY = "af_currency";
    public const string CONTENT_ID = "af_content_id";
    public const string QUANTITY = "af_quantity";
}

public static class AppsFlyer
{
    /// <summary>
    /// The devKey argument is never read here and only the callback object name is logged; the
    /// AppsFlyer SDK needs the dev key to start tracking.
    /// </summary>
    public static void init(string devKey, string callbackObjectName)
    {
        Log("init", callbackObjectName);
    }

    public static void setAppID(string appID)
    {
        Log("setAppID", appID);
    }

    public static void setAdditionalData(Dictionary<string, string> extraData)
    {
        Log("setAdditionalData", Join(extraData));
    }

    public static void setDeviceTrackingDisabled(bool state)
    {
        Log("setDeviceTrackingDisabled", state.ToString());
    }

    public static void stopTracking(bool isTrackingStopped)
    {
        Log("stopTracking", isTrackingStopped.ToString());
    }

    public static void trackRichEvent(string eventName, Dictionary<string, string> eventValues)
    {
        Log("trackRichEvent", eventName + " " + Join(eventValues));
    }

    private static string Join(Dictionary<string, string> values)
    {
        return "{" + string.Join(", ", values.Select(pair => pair.Key + "=" + pair.Value)) + "}";
    }

    private static void Log(string call, string given)
    {
        Debug.Log("[AppsFlyer] " + call + ": " + given);
    }
}
