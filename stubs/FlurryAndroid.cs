// Stand-in for the Android analytics plug-in (global namespace), written from the calls in src/:
// it prints what it is sent and keeps the events; the key stays the placeholder the code passes.
using System.Collections.Generic;
using UnityEngine;

public static class FlurryAndroid
{
	public static readonly List<string> events = new List<string>();

	public static void onStartSession(string apiKey, bool enableLogging, bool enableCrashReporting, bool enableTestMode)
	{
		events.Add("session " + apiKey);
		Debug.Log("[analytics] session start, key " + apiKey);
	}

	public static void logEvent(string eventName, bool timed)
	{
		events.Add(eventName);
		Debug.Log("[analytics] event: " + eventName + (timed ? " (timed)" : ""));
	}
}
