/*
 * Shows the loss popup. Open resets the camera clear flags, marks the game as not in progress,
 * deactivates the spawner, plays the loss sound and pauses the pet. Level select logs an event
 * with the level number and returns to the menu scene through "between", saving only outside
 * editor mode. Restart removes the game objects and reopens the complexity popup.
 */
using System.Collections.Generic;
using UnityEngine;

public class WindowLoss : WindowMenu
{

	public override void Open()
	{
		base.Open();
        controller.ChangeCameraClearFlags(false);
        MenuController.runtime.isInGame = false;
		// Deactivating the spawner stops further spawning while the popup is open.
		SpawnController.runtime.gameObject.SetActive(false);
	    SoundController.SoundPlay("loose", false);
	    if (BasePet.runtime != null)
	        BasePet.runtime.Pause();
	}


	protected override void Click (string btnName, BaseButton button)
	{
		switch (btnName)
		{
            case "LevelSelect_btn":
				{
				Dictionary<string, string> parameters = new Dictionary<string, string>();
				parameters.Add("Level num", GlobalDataKeeper.currentLevel.ToString());
				FlurryAndroid.logEvent("Menu from loose", parameters);

                controller.ChangeCameraClearFlags(false);
				if (GlobalDataKeeper.isEditorMode)
				{
                    controller.CloseAllWindows();
                    controller.splashScreen.SetActive(true);
                    Between.levelNameToLoad = "menu";
                    Application.LoadLevel("between");
				}
				else
				{
					controller.CloseAllWindows();
                    controller.splashScreen.SetActive(true);
					GlobalDataKeeper.Save();
                    Between.levelNameToLoad = "menu";
                    Application.LoadLevel("between");
				}

				}
                break;
            case "Restart_btn":
				{
				Dictionary<string, string> parameters = new Dictionary<string, string>();

				parameters.Add("Level num", GlobalDataKeeper.currentLevel.ToString());
				FlurryAndroid.logEvent("Restart from loose", parameters);

                WindowPause.DeleteGameObjects();
                controller.CloseAllWindows();
                // Set true here, while level select sets it false, so the complexity popup can
                // tell the two entry points apart.
                WindowComplexity.isFromGame = true;
                controller.OpenMenu(WindowType.Popup, (int)GameWindows.Complexity, false);
				}
                break;
		}
	}
}
