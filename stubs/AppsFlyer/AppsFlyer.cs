// Stand-in for the AppsFlyer analytics SDK: tracked events are written to the log.
using UnityEngine;

public static class AppsFlyer
{
	public static void trackEvent(string eventName, string eventValue) { Debug.Log("AppsFlyer event: " + eventName + " = " + eventValue); }
}
