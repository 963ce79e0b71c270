// Stand-in for the Etcetera Android plug-in's review prompt: the player always answers "remind me later".
using System;
using UnityEngine;

public static class EtceteraAndroid
{
	public static void askForReviewNow(string title, string message, bool isAmazonAppStore)
	{
		Debug.Log("Review prompt: " + title);
		Engine.NextFrame(EtceteraAndroidManager.OnRemindMeLater);
	}
}

public static class EtceteraAndroidManager
{
	public static event Action askForReviewDontAskAgainEvent;
	public static event Action askForReviewRemindMeLaterEvent;
	public static event Action askForReviewWillOpenMarketEvent;

	internal static void OnRemindMeLater()
	{
		if (askForReviewRemindMeLaterEvent != null) askForReviewRemindMeLaterEvent();
	}
}
