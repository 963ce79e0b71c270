/*
 * Drives the main menu screen. On Open it fills the kill and gold counters, flags the level-select
 * window to scroll to its last entry, starts the menu music, and hides or labels the Facebook and
 * Twitter buttons. Button clicks reach Click through the subscription that base.Open adds, and are
 * routed by button name to menu navigation, a save wipe, a progress unlock, the level editor or a
 * social post. A social post goes through a login step when needed. The login handler unsubscribes
 * itself and then posts, and the post adds gold, sets the matching GlobalDataKeeper flag and hides
 * its button.
 */
using UnityEngine;

public class WindowMain : WindowMenu
{
	public WindowMain()
		: base()
	{


	}

	public override void Open()
	{
		// Must come first: it subscribes Click to BaseButton.event_buttonClick, and without it no
		// button on this screen reacts.
		base.Open();		
		// The Labels/Kills/Label path is looked up on every Open. If any child is missing,
		// FindChild returns null and the chain throws.
		controller.currentObject.Find("Labels").FindChild("Kills").FindChild("Label").GetComponent<UILabel>().text = GlobalDataKeeper.kills.ToString();
		controller.currentObject.Find("Labels").FindChild("Stars").FindChild("Label").GetComponent<UILabel>().text = GlobalDataKeeper.goldAmount.ToString();
		WindowLevelSelect.isNeedScrollToLast = true;
		SoundController.MusicPlay(SoundController.musicName.menuTheme);

		// After a Facebook post has paid its reward, the button is hidden. Otherwise the label shows
		// a reward amount.
		if (GlobalDataKeeper.isFacebooked)
		{
			MainMenuContainer.runtime.fbBtn.SetActive(false);
		}
		else
		{
			MainMenuContainer.runtime.fbBtn.GetComponentInChildren<UILabel>().text = GlobalDataKeeper.twCots.ToString();
		}

		if (GlobalDataKeeper.isTwitted)
		{
			MainMenuContainer.runtime.twBtn.SetActive(false);			
		}
		else
		{
			MainMenuContainer.runtime.twBtn.GetComponentInChildren<UILabel>().text = GlobalDataKeeper.fbCots.ToString();
		}
	}

	
	protected override void Click(string btnName, BaseButton button)
	{
		switch (btnName)
		{
			case "Options_btn":
				controller.OpenMenu(WindowType.Popup, (int)MainMenuWindows.Options, true);
				break;
			case "Company_btn":
				// On first launch the comic is shown instead of the level menu.
				// isFirstTimeLaunched is only read here, not cleared.
				if (GlobalDataKeeper.isFirstTimeLaunched)
				{
					controller.LaunchComics();
				}
				else
				{
					// Otherwise the level-select window is marked for unload and the menu windows
					// are rebuilt.
					WindowLevelSelect.isNeedUnload = true;
					MenuController.runtime.InitMenuWindows();
				}
				break;
			case "EndlessGame_btn":
				Debug.Log("Save Clear");

				// Clears every PlayerPrefs key, then calls Load straight away so GlobalDataKeeper
				// is read back from the cleared store. This button starts no game.
				PlayerPrefs.DeleteAll();
				GlobalDataKeeper.Load();
				break;
			case "FreeGame_btn":
				controller.Open(MenuWindows.Complexity,false,false);
				break;
			case "FreeStars_btn":
				break;
			case "GameCenter_btn":
				break;
			case "InAppPurchase_btn":
				controller.Open(MenuWindows.Shop, false, false);
				break;
			case "Reset_btn":
				break;
			case "Openall_btn":
				// Sets level 40 as opened and gold to 9999, and zeroes every upgrade entry below.
				GlobalDataKeeper.openLevel = 40;
				GlobalDataKeeper.goldAmount = 9999;
				// The keys are copied to an array first, so the second loop can write through the
				// indexer without changing the collection while it is being enumerated.
				string[] keys = new string[UpgradeController.UpgradeStatus.Keys.Count];
				int i = 0;
				foreach (string key in UpgradeController.UpgradeStatus.Keys)
				{
					keys[i++] = key;
				}
				for (int j = 0; j < keys.Length; j++)
				{
					UpgradeController.UpgradeStatus[keys[j]] = 0;
				}
				break;
			case "Editor_btn":
				SaveToXML.init(true);
				controller.CloseAllWindows();
				controller.OpenEditorWindow(EditorMenuWindow.Main);
				break;
			case "Facebook_btn":
				FacebookClk();
				break;
			case "Twitter_btn":
				TwitterClk();
				break;
		}
	}


	void FacebookClk()
	{
		// With a valid session the post goes out at once. Otherwise login is requested, and
		// FbSessionOpen posts once the session opens.
		if (FacebookAndroid.isSessionValid())
		{
			PostMessageFB();
		}
		else
		{
			string[] publishPermissions = { "publish_actions", "publish_stream" };
			FacebookAndroid.loginWithPublishPermissions(publishPermissions);
			// FbSessionOpen removes this subscription when it fires.
			FacebookManager.sessionOpenedEvent += FbSessionOpen;
		}
	}

	private void PostMessageFB()
	{
		// No reward is paid here; completeHandler pays it when postMessage calls back.
		Facebook.instance.postMessage( "Prepare for an EPIC battle with the Zombie hordes. Equip your finger with your quickest reflex and finesse! Only the quickest finger will be victorious. Download now for a zombies smashing, flicking and tossing fun!", completeHandler );
	}



	/// <summary>
	/// Pays the reward right after calling postStatusUpdate without waiting for a result, then
	/// marks the tweet done and hides its button.
	/// </summary>
	private void PostMessageTW()
	{
		TwitterAndroid.postStatusUpdate("Prepare for an EPIC battle with the Zombie hordes.Only the quickest will be victorious.Download now for a zombies smashing and crashing fun!");
		GlobalDataKeeper.goldAmount += GlobalDataKeeper.fbCots;
		GlobalDataKeeper.isTwitted = true;
		MainMenuContainer.runtime.twBtn.SetActive(false);
	}

	#region Events
	private void FbSessionOpen()
	{
		// Unsubscribes before posting, so a later session-open event does not post again.
		FacebookManager.sessionOpenedEvent -= FbSessionOpen;
		PostMessageFB();
	}



	/// <summary>
	/// Both arguments are ignored. Any completion call pays fbCots and sets isFacebooked, which
	/// Open reads to keep the button hidden.
	/// </summary>
	private void completeHandler(string str, object obj)
	{
		GlobalDataKeeper.goldAmount += GlobalDataKeeper.fbCots;

		GlobalDataKeeper.isFacebooked = true;
		MainMenuContainer.runtime.fbBtn.SetActive(false);
	}


	private void TwitterClk()
	{
		if (TwitterAndroid.isLoggedIn())
		{
			PostMessageTW();
		}
		else
		{
			// Same pattern as FacebookClk: loginSucceededTwitter posts after login and removes
			// itself from the event.
			TwitterAndroid.showLoginDialog();
			TwitterManager.loginSucceededEvent += loginSucceededTwitter;
		}
	}

	/// <summary>
	/// The login result string is not used.
	/// </summary>
	public void loginSucceededTwitter(string _string)
	{
		TwitterManager.loginSucceededEvent -= loginSucceededTwitter;
		PostMessageTW();
	}
	#endregion



}
