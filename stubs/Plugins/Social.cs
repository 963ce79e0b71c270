// Stand-ins for the Facebook and Twitter Android plug-ins (FacebookAndroid, FacebookManager, Facebook,
// TwitterAndroid, TwitterManager): a sign-in opens on the next frame and a post completes, but nothing
// leaves the machine.
using System;
using UnityEngine;

public enum FacebookSessionLoginBehavior { SSO_ONLY }

public static class FacebookAndroid
{
	static bool sessionOpen;

	public static void init(bool printDebug) { }

	public static void setSessionLoginBehavior(FacebookSessionLoginBehavior behavior) { }

	public static bool isSessionValid() { return sessionOpen; }

	/// <summary>
	/// The session always opens on the next frame, with no dialog and no failure; the real plug-in
	/// asks the player and can fail.
	/// </summary>
	public static void loginWithPublishPermissions(string[] permissions)
	{
		Engine.NextFrame(() =>
		{
			sessionOpen = true;
			FacebookManager.OnSessionOpened();
		});
	}
}

public static class FacebookManager
{
	public static event Action sessionOpenedEvent;

	internal static void OnSessionOpened()
	{
		if (sessionOpenedEvent != null) sessionOpenedEvent();
	}
}

public class Facebook
{
	public static readonly Facebook instance = new Facebook();

	public void postMessage(string message, Action<string, object> completionHandler)
	{
		Debug.Log("Facebook post: " + message);
		Engine.NextFrame(() => completionHandler(null, message));
	}
}

public static class TwitterAndroid
{
	static bool loggedIn;

	public static void init(string consumerKey, string consumerSecret) { }

	public static bool isLoggedIn() { return loggedIn; }

	public static void showLoginDialog()
	{
		Engine.NextFrame(() =>
		{
			loggedIn = true;
			// The username is always "player" here, not the signed-in account's.
			TwitterManager.OnLoginSucceeded("player");
		});
	}

	public static void postStatusUpdate(string status) { Debug.Log("Twitter post: " + status); }
}

public static class TwitterManager
{
	public static event Action<string> loginSucceededEvent;

	internal static void OnLoginSucceeded(string username)
	{
		if (loginSucceededEvent != null) loginSucceededEvent(username);
	}
}
