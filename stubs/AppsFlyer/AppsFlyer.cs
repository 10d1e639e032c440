// Stand-in for the AppsFlyer SDK (class AppsFlyer): prints each tracked event on one console line
// instead of sending it.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class AppsFlyer
{
    public static void trackRichEvent(string eventName, Dictionary<string, string> eventValues)
    {
        Debug.Log("[AppsFlyer] " + eventName + " " + string.Join(", ", eventValues.Select(kv => kv.Key + "=" + kv.Value)));
    }
}
