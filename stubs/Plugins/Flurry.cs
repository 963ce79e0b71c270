// Stand-in for the Flurry analytics Android plug-in: events are written to the log, nothing is sent.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class FlurryAndroid
{
	public static void onStartSession(string apiKey, bool initializeInUnityAndroid, bool useHttps, bool enableLogging)
	{
		Debug.Log("Flurry: session started");
	}

	public static void logEvent(string eventName, Dictionary<string, string> parameters)
	{
		Debug.Log("Flurry: " + eventName + " " + string.Join(", ", parameters.Select(p => p.Key + "=" + p.Value).ToArray()));
	}
}
