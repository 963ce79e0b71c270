/*
 * Drives the in-game pause menu. Open looks up the music and sound checkboxes, their labels and
 * icons, slides the Pause panel into view, shows the stored switch states and freezes the game by
 * setting Time.timeScale to 0. Click handles the panel's buttons: it toggles audio through the
 * SoundOn and MusicOn setters, slides the panel back out, leaves for the menu through the between
 * scene, or restarts the level after DeleteGameObjects clears the mobs. The setters write to
 * SoundController and update the widgets that Open found, so Open has to run before either setter
 * is used.
 */
using System.Collections.Generic;
using UnityEngine;

public class WindowPause : WindowMenu
{
    /// <summary>
    /// Set when a Continue or Back press starts the slide-out, so further presses during the tween
    /// are ignored; Open clears it again.
    /// </summary>
    private bool isBack = false;

    bool musicOn;
    bool soundOn;

    UILabel musiclbl;
    UILabel soundlbl;

    UISprite musicPic;
    UISprite soundPic;

    UICheckbox music;
    UICheckbox sound;

    /// <summary>
    /// The setter copies the new value onto the checkbox, the On/Off label and the icon (alpha 1
    /// when on, 0.4 when off). It changes the checkbox only when it differs, and it uses the label
    /// text as the UILocalize key before localizing again.
    /// </summary>
    private bool SoundOn
    {
        get
        {
            return SoundController.SoundSwitch;
        }
        set
        {
            SoundController.SoundSwitch = value;
            if (value)
            {
                if (!sound.isChecked)
                    sound.isChecked = true;
                soundlbl.text = "On";
                soundPic.alpha = 1.0f;
            }
            else
            {
                if (sound.isChecked)
                    sound.isChecked = false;
                soundlbl.text = "Off";
                soundPic.alpha = 0.4f;
            }
            soundlbl.GetComponent<UILocalize>().key = soundlbl.text;
            soundlbl.GetComponent<UILocalize>().Localize();
        }
    }

    /// <summary>
    /// Follows the same pattern as SoundOn, for the music checkbox, label and icon.
    /// </summary>
    private bool MusicOn
    {
        get
        {
            return SoundController.MusicSwitch;
        }
        set
        {
            SoundController.MusicSwitch = value;
            if (value)
            {
                if (!music.isChecked)
                    music.isChecked = true;
                musiclbl.text = "On";
                musicPic.alpha = 1.0f;
            }
            else
            {
                if (music.isChecked)
                    music.isChecked = false;
                musiclbl.text = "Off";
                musicPic.alpha = 0.4f;
            }
            musiclbl.GetComponent<UILocalize>().key = musiclbl.text;
            musiclbl.GetComponent<UILocalize>().Localize();
        }
    }

    public override void Open()
    {
		base.Open();
        musiclbl = GameObject.Find("CheckMusic").GetComponent<UILabel>();
        music = GameObject.Find("Music_Chbox").GetComponent<UICheckbox>();
        sound = GameObject.Find("Sound_Chbox").GetComponent<UICheckbox>();
        soundlbl = GameObject.Find("CheckSound").GetComponent<UILabel>();
        soundPic = sound.transform.FindChild("Picture").GetComponent<UISprite>();
        musicPic = music.transform.FindChild("Picture").GetComponent<UISprite>();

		// Places the panel off-screen at y 1000, then tweens it from 340 down to 210, both scaled
		// by ScaleY. For example, with ScaleY 1.5 it runs from 510 to 315.
		TweenPosition tPos = controller.secondObject.FindChild ("Pause").GetComponent<TweenPosition> ();
		tPos.transform.localPosition = new Vector3 (0, 1000, 0);
		tPos.from = new Vector3 (0, 340 * MenuController.ScaleY, 0);
		tPos.to = new Vector3 (0, 210 * MenuController.ScaleY, 0);
		tPos.enabled = true;
		tPos.Reset ();

        MusicOn = GlobalDataKeeper.music;

        SoundOn = GlobalDataKeeper.sound;

        Time.timeScale = 0;

        isBack = false;
    }

    protected override void Click(string btnName, BaseButton button)
    {
        switch (btnName)
        {
            case "Sound_Chbox":
                // Toggles from the value held in GlobalDataKeeper, not from the SoundController
                // switch, then logs the new state as an analytics event.
                SoundOn = !GlobalDataKeeper.sound;
                Dictionary<string, string> soundParams = new Dictionary<string, string>();
                soundParams.Add("Is sound on", SoundOn.ToString());
                FlurryAndroid.logEvent("Sound in game", soundParams);
                break;
            case "Music_Chbox":
                MusicOn = !GlobalDataKeeper.music;
                Dictionary<string, string> musicParams = new Dictionary<string, string>();
                musicParams.Add("Is music on", MusicOn.ToString());
                FlurryAndroid.logEvent("Music in game", musicParams);           
                break;
            case "Continue_btn":
            case "Back_btn":
                // A second press while the panel is already sliding out returns here without doing
                // anything.
                if (isBack)
                    return;
                isBack = true;
				// Reverses the opening tween, running from 210 to 340 scaled, and flags PauseOff
				// so the panel may be disabled.
				TweenPosition tPos = controller.secondObject.FindChild ("Pause").GetComponent<TweenPosition> ();
				tPos.from = new Vector3 (0, 210 * MenuController.ScaleY, 0);
				tPos.to = new Vector3 (0, 340 * MenuController.ScaleY, 0);
				tPos.enabled = true;
				tPos.Reset ();
				controller.secondObject.FindChild ("Pause").GetComponent<PauseOff> ().isCanDisable = true;
                break;
            case "LevelSelect_btn":
                // Loads the between scene with menu as the next level. Outside editor mode,
                // GlobalDataKeeper.Save runs first.
                controller.ChangeCameraClearFlags(false);
                MenuController.runtime.isInGame = false;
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
                break;
            case "Restart_btn":
				// Clears the mobs and spawn lists before reopening the game window, then logs the
				// restart with the current level number.
				DeleteGameObjects();
				controller.CloseAllWindows();
				controller.OpenMenu (WindowType.Main, (int)GameWindows.Game, false);
                Dictionary<string, string> eventParams = new Dictionary<string, string>();
                eventParams.Add("Level num", GlobalDataKeeper.currentLevel.ToString());
                FlurryAndroid.logEvent("Restart from game", eventParams);
                break;
			case "Social_btn":
				controller.OpenGameWindow (GameMenuWindows.SocialWindow);
				break;
        }
    }

    /// <summary>
    /// Destroys every object tagged Mob, then empties SpawnController's lists. It is static, so it
    /// needs no window instance.
    /// </summary>
    public static void DeleteGameObjects()
    {
        GameObject[] mobs = GameObject.FindGameObjectsWithTag("Mob");
        foreach (GameObject mob in mobs)
        {
            Object.Destroy(mob);
        }
        SpawnController.runtime.ClearLists();
    }
}
