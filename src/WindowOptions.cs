/*
 * Runs the options popup: music and sound switches, language cycling, credits and a save reset.
 * Open plays the OptionsOpen animation, finds its widgets by name in the scene and applies the
 * stored music, sound and language settings. The SoundOn and MusicOn setters each push the value
 * to SoundController, update the label and icon, log a Flurry event and relocalise the label.
 * Reset is reached through WindowConfirm. It clears PlayerPrefs but writes a set of settings and
 * purchase flags back before reloading GlobalDataKeeper.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class WindowOptions : WindowMenu
{
    /// <summary>
    /// Holds the last constructed instance and is set in the constructor.
    /// </summary>
    public static WindowOptions runtime;
    private string _currentLanguage;
    private UISprite _picture;
    private UICheckbox music;
    private UICheckbox sound;
    private UILabel langName;

    private UILabel musiclbl;
    private UILabel soundlbl;
    private UISprite musicPic;
	private UISprite soundPic;

    private GameObject window;
    UISprite[] sprites;
	
	bool musicOn;
	bool soundOn;

    Animation anim;

    #region Ctor
    public WindowOptions()
        : base()
    {
        runtime = this;
    }
    #endregion

    /// <summary>
    /// The setter uses soundlbl and soundPic, so it can only run after Open has found them.
    /// </summary>
    bool SoundOn
    {
        get { return SoundController.SoundSwitch; }
        set
        {
            SoundController.SoundSwitch = value;
            if (value)
            {
                soundlbl.text = "On";
				// Full alpha means on and 0.4 means off, so the icon looks dimmed while disabled.
				soundPic.alpha = 1;
            }
            else
            {
				soundlbl.text = "Off";
				soundPic.alpha = 0.4f;
            }
            Dictionary<string, string> eventParams = new Dictionary<string, string>();
            eventParams.Add("Is sound on", value.ToString());
            FlurryAndroid.logEvent("Sound in options", eventParams);

			// The On/Off text is used as the localisation key and then replaced by its
			// translation.
			soundlbl.GetComponent<UILocalize>().key = soundlbl.text;
			soundlbl.GetComponent<UILocalize>().Localize();
        }
    }

    bool MusicOn
    {
        get { return SoundController.MusicSwitch; }
        set
        {
            SoundController.MusicSwitch = value;
            if (value)
            {
                musiclbl.text = "On";
				musicPic.alpha = 1;
            }
            else
            {
                musiclbl.text = "Off";
				musicPic.alpha = 0.4f;
            }

            Dictionary<string, string> eventParams = new Dictionary<string, string>();
            eventParams.Add("Is music on", value.ToString());
            FlurryAndroid.logEvent("Music in options", eventParams);
			
			musiclbl.GetComponent<UILocalize>().key = musiclbl.text;
			musiclbl.GetComponent<UILocalize>().Localize();
        }
    }

    /// <summary>
    /// Shifts every sprite collected in Open, inactive ones included, by delta units on y. Open
    /// must have run first, or sprites is null.
    /// </summary>
    public void MoveSprites(int delta)
    {
        foreach (UISprite sprite in sprites)
        {
            sprite.transform.localPosition += new Vector3(0, delta, 0);
        }
    }

    public override void Open()
    {
        base.Open();

        window = controller.popupObject.gameObject;
        // Passing true includes inactive children as well.
        sprites = window.GetComponentsInChildren<UISprite>(true);

        anim = window.transform.FindChild("par").FindChild("panel").animation;
        // OptionsOpen and OptionsClose are clips on the same par/panel Animation; Back_btn plays
        // the close clip.
        anim.Play("OptionsOpen");

        _picture = GameObject.Find("LangPicture").GetComponent<UISprite>();
        music = GameObject.Find("Music_Chbox").GetComponent<UICheckbox>();
        sound = GameObject.Find("Sound_Chbox").GetComponent<UICheckbox>();
        langName = GameObject.Find("LangName").GetComponent<UILabel>();
        musiclbl = GameObject.Find("CheckMusic").GetComponent<UILabel>();
        soundlbl = GameObject.Find("CheckSound").GetComponent<UILabel>();

        soundPic = sound.transform.FindChild("Picture").GetComponent<UISprite>();
        musicPic = music.transform.FindChild("Picture").GetComponent<UISprite>();

        //init chechkboxes
        music.isChecked = GlobalDataKeeper.music;
        sound.isChecked = GlobalDataKeeper.sound;
        // Assigning through the properties rather than the fields also writes to SoundController
        // and refreshes labels and icons. Each assignment logs a Flurry event too.
        MusicOn = GlobalDataKeeper.music;
        SoundOn = GlobalDataKeeper.sound;
        // With no stored language, the first LangList entry is used and written back to
        // GlobalDataKeeper.
        if (GlobalDataKeeper.language == null)
        {
            GlobalDataKeeper.language = GlobalDataKeeper.LangList[0];
        }
        // The language code serves both as the flag sprite name and as the key into langDict for
        // the display name.
        _picture.spriteName = GlobalDataKeeper.language;
        langName.text = GlobalDataKeeper.langDict[GlobalDataKeeper.language];
		
		langName.GetComponent<UILocalize>().key = langName.text;
		langName.GetComponent<UILocalize>().Localize();
    }

    public void Close()
    {
        controller.ClosePopup(false);

    }

    protected override void Click(string btnName, BaseButton button)
    {
        switch (btnName)
        {
            case "Back_btn":
                // Only plays the close animation; nothing in this method closes the popup.
                anim.Play("OptionsClose");
               
                break;
            case "Credits_btn":
                controller.ClosePopup(false);
                controller.OpenMenu(WindowType.Popup, (int)MainMenuWindows.Credits, true);
                break;

            case "Sound_Chbox":

                // Toggles from the stored GlobalDataKeeper value, not from the checkbox state.
                SoundOn = !GlobalDataKeeper.sound;
                break;

            case "Music_Chbox":
                MusicOn = !GlobalDataKeeper.music;
                break;

            case "Reset_btn":

                controller.OpenMenu(WindowType.Popup, (int)MainMenuWindows.Confirm, false);
                // Reset is handed to the confirm popup as its func, together with the popup's text
                // and title.
                WindowConfirm.runtime.func = Reset;
                WindowConfirm.runtime.SetText("Are you sure you want to erase the save? The current progress will be removed.");
                WindowConfirm.runtime.SetWindowName("Info");
                break;

            case "NextLang_btn":
                // The current language is found through the sprite name. Example with three
                // languages: index 1 moves to 2, and index 2 wraps to 0. An unknown sprite gives
                // IndexOf -1, which lands on index 0.
                if (GlobalDataKeeper.LangList.IndexOf(_picture.spriteName) < GlobalDataKeeper.LangList.Count - 1)
                {
                    Debug.Log(GlobalDataKeeper.LangList[GlobalDataKeeper.LangList.IndexOf(_picture.spriteName) + 1]);
                    GlobalDataKeeper.language = GlobalDataKeeper.LangList[GlobalDataKeeper.LangList.IndexOf(_picture.spriteName) + 1];
                    Debug.Log(GlobalDataKeeper.language);
                    _picture.spriteName = GlobalDataKeeper.language;
                    langName.text = GlobalDataKeeper.langDict[GlobalDataKeeper.language];
                }
                else
                {
                    GlobalDataKeeper.language = GlobalDataKeeper.LangList[0];
                    _picture.spriteName = GlobalDataKeeper.language;
                    langName.text = GlobalDataKeeper.langDict[GlobalDataKeeper.language];
                }
				
				langName.GetComponent<UILocalize>().key = langName.text;
				langName.GetComponent<UILocalize>().Localize();
				
				
                // Runs once the new language is stored in GlobalDataKeeper.
                MenuController.runtime.ChangeFont();
				
                break;

            case "PrewLang_btn":
                // Mirror of NextLang_btn: index 0, or -1 for an unknown sprite, wraps to the last
                // entry.
                if (GlobalDataKeeper.LangList.IndexOf(_picture.spriteName) > 0)
                {
                    GlobalDataKeeper.language = GlobalDataKeeper.LangList[GlobalDataKeeper.LangList.IndexOf(_picture.spriteName) - 1];
                    _picture.spriteName = GlobalDataKeeper.language;
                    langName.text = GlobalDataKeeper.langDict[GlobalDataKeeper.language];
					
					langName.GetComponent<UILocalize>().key = langName.text;
					langName.GetComponent<UILocalize>().Localize();
                }
                else
                {
                    GlobalDataKeeper.language = GlobalDataKeeper.LangList[GlobalDataKeeper.LangList.Count - 1];
                    _picture.spriteName = GlobalDataKeeper.language;
                    langName.text = GlobalDataKeeper.langDict[GlobalDataKeeper.language];
					
					langName.GetComponent<UILocalize>().key = langName.text;
					langName.GetComponent<UILocalize>().Localize();
                }

                MenuController.runtime.ChangeFont();
                break;
        }
    }

    /// <summary>
    /// Clears the whole save but keeps the sound and music switches, both social-post flags, both
    /// purchase flags and the language. These are read first, PlayerPrefs is cleared, and then they
    /// are written back under their keys before Load reads the store. Anything else that was stored
    /// is lost. For example, a true isFacebooked survives, so the main menu keeps the Facebook
    /// button hidden.
    /// </summary>
    public void Reset()
    {
        bool isMusic = SoundController.MusicSwitch;
        bool isSound = SoundController.SoundSwitch;

        bool twitted = GlobalDataKeeper.isTwitted;
        bool facebooked = GlobalDataKeeper.isFacebooked;
        bool ultimateWeaponBought = GlobalDataKeeper.isUltimateWeaponBought;
        bool allWeaponBought = GlobalDataKeeper.isAllWeaponBought;

        string language = GlobalDataKeeper.language;

        PlayerPrefs.DeleteAll();

        PlayerPrefsX.SetBool("sound", isSound);
        PlayerPrefsX.SetBool("music", isMusic);

        PlayerPrefsX.SetBool("Fb", facebooked);
        PlayerPrefsX.SetBool("Tw", twitted);
        PlayerPrefsX.SetBool("isAllWeaponBought", allWeaponBought);
        PlayerPrefsX.SetBool("isUltimateWeaponBought", ultimateWeaponBought);
        PlayerPrefs.SetString("lang", language);

        // SoundController is set again directly from the values captured before the wipe.
        SoundController.SoundSwitch = isSound;
        SoundController.MusicSwitch = isMusic;

        GlobalDataKeeper.Load();

        // Reopens the options popup so it shows the reloaded values.
        controller.OpenMenu(WindowType.Popup, (int)MainMenuWindows.Options, true);
    }
}
