/*
 * Shows newly unlocked weapons, spells and dragons one at a time from the
 * GlobalDataKeeper.tempStuff queue. Each Open takes the first entry and looks up its display name
 * and description in stuffDict. It localises both, sets the picture sprite to the entry's own
 * name, adds the entry to newStuff and removes it from the queue. While entries remain, the OK
 * button loops back into this window. After the last entry, the button is renamed to the
 * end-of-level action chosen earlier, and Click then advances the level, returns to level select
 * or restarts.
 */
using UnityEngine;
using System.Collections.Generic;

public class WindowNewStuff : WindowMenu
{

    UILabel _winName;
    UILabel _stufName;
    UILabel _stufDesc;
    UISprite _picture;
    /// <summary>
    /// The key is the queued item name and is also used as the sprite name. Index 0 holds the
    /// display name and index 1 the description. An unknown key makes Open throw
    /// KeyNotFoundException.
    /// </summary>
    Dictionary<string, string[]> stuffDict;
	GameObject okButton;

    public WindowNewStuff()
        : base()
    {
        stuffDict = new Dictionary<string, string[]>();
        stuffDict["Revolver"] = new string[2];
        stuffDict["Revolver"][0] = "Revolver";
        stuffDict["Revolver"][1] = "For Russian roulette's fans";

        stuffDict["Grenade"] = new string[2];
        stuffDict["Grenade"][0] = "Grenade";
        stuffDict["Grenade"][1] = "Ka-Boom!";

        stuffDict["Uzi"] = new string[2];
        stuffDict["Uzi"][0] = "Uzi";
        stuffDict["Uzi"][1] = "Maximum Death with Minimum Size";

        stuffDict["Bazooka"] = new string[2];
        stuffDict["Bazooka"][0] = "Bazooka";
        stuffDict["Bazooka"][1] = "Quick Death";

        stuffDict["TommyGun"] = new string[2];
        stuffDict["TommyGun"][0] = "TommyGun";
        stuffDict["TommyGun"][1] = "Run for your lives";

        stuffDict["Shotgun"] = new string[2];
        stuffDict["Shotgun"][0] = "Shotgun";
        stuffDict["Shotgun"][1] = "Kills even dead";

        stuffDict["M60"] = new string[2];
        stuffDict["M60"][0] = "M60";
        stuffDict["M60"][1] = "You shall not pass";

        stuffDict["GrenadeLauncher"] = new string[2];
        stuffDict["GrenadeLauncher"][0] = "Grenade Launcher";
        stuffDict["GrenadeLauncher"][1] = "Flame wall";

        stuffDict["Cobble"] = new string[2];
        stuffDict["Cobble"][0] = "Cobble";
        stuffDict["Cobble"][1] = "Stones and stones will break your bones";

        stuffDict["Mine"] = new string[2];
        stuffDict["Mine"][0] = "Mine";
        stuffDict["Mine"][1] = "Zombie is here, and there, and everywhere";


        stuffDict["Slow"] = new string[2];
        stuffDict["Slow"][0] = "Slow mode";
        stuffDict["Slow"][1] = "Cccomme tttooo mmmee";


        stuffDict["Freeze"] = new string[2];
        stuffDict["Freeze"][0] = "Freeze";
        stuffDict["Freeze"][1] = "Winter is comming ";


        stuffDict["Airstrike"] = new string[2];
        stuffDict["Airstrike"][0] = "Airstrike";
        stuffDict["Airstrike"][1] = "The death you wouldn't wish on my worst enemy";


        stuffDict["Repair"] = new string[2];
        stuffDict["Repair"][0] = "Repair";
        stuffDict["Repair"][1] = "Fixes things better than your neighbour";


        stuffDict["Lightning"] = new string[2];
        stuffDict["Lightning"][0] = "Lightning";
        stuffDict["Lightning"][1] = "Strikes twice in the same place. It's verified.";


        stuffDict["Wall"] = new string[2];
        stuffDict["Wall"][0] = "Wall";
        stuffDict["Wall"][1] = "You shall not pass.";


        stuffDict["Fire"] = new string[2];
        stuffDict["Fire"][0] = "Red Dragon";
        stuffDict["Fire"][1] = "Best friend against troublesome fans";

        stuffDict["Ice"] = new string[2];
        stuffDict["Ice"][0] = "Blue Dragon";
        stuffDict["Ice"][1] = "Chill of fear. Turns enemies into ice-cubes";

        stuffDict["Poison"] = new string[2];
        stuffDict["Poison"][0] = "Green Dragon";
        stuffDict["Poison"][1] = "Nightmare. The last thing you see before you're dead.";
    }

    public override void Open()
    {
        base.Open();

        _winName = controller.infoObject.FindChild("TweenObject").Find("LabelWinName").GetComponent<UILabel>();
        // Default title, replaced below for the three dragon keys.
        _winName.text = "New Item";

        _winName.GetComponent<UILocalize>().key = _winName.text;
        _winName.GetComponent<UILocalize>().Localize();

        _stufName = controller.infoObject.FindChild("TweenObject").Find("LabelStuffName").GetComponent<UILabel>();
        _stufDesc = controller.infoObject.FindChild("TweenObject").Find("LabelStuffDescription").GetComponent<UILabel>();
        _picture = controller.infoObject.FindChild("TweenObject").Find("Picture").GetComponent<UISprite>();

        // Read before the RemoveAt below, so the picture shows the item being announced rather
        // than the next one. An empty tempStuff makes this index throw.
        string spriteName = GlobalDataKeeper.tempStuff[0];
        okButton = controller.infoObject.FindChild("TweenObject").Find("btn_Ok").gameObject;
        // A Count above 1 means more items are waiting after this one. Example with [Uzi, Fire]:
        // the first Open shows Uzi and names the button btn_ok. Its click opens the window again,
        // Count is now 1, and Fire is shown with the dragon title while the button takes
        // btnClicked's name.
        if (GlobalDataKeeper.tempStuff.Count > 1)
        {
            // Fire, Ice and Poison are the dragon entries, so they get the New dragon title.
            if (GlobalDataKeeper.tempStuff[0] == "Fire" || GlobalDataKeeper.tempStuff[0] == "Ice" || GlobalDataKeeper.tempStuff[0] == "Poison")
            {
                _winName.text = "New dragon";

                _winName.GetComponent<UILocalize>().key = _winName.text;
                _winName.GetComponent<UILocalize>().Localize();
            }

            _stufName.text = stuffDict[GlobalDataKeeper.tempStuff[0]][0];
            _stufDesc.text = stuffDict[GlobalDataKeeper.tempStuff[0]][1];


            _stufName.GetComponent<UILocalize>().key = _stufName.text;
            _stufName.GetComponent<UILocalize>().Localize();

            _stufDesc.GetComponent<UILocalize>().key = _stufDesc.text;
            _stufDesc.GetComponent<UILocalize>().Localize();
            // Moves the shown item from the pending queue to newStuff.
            GlobalDataKeeper.newStuff.Add(GlobalDataKeeper.tempStuff[0]);
            GlobalDataKeeper.tempStuff.RemoveAt(0);
			// This lower-case name matches the btn_ok case in Click, which reopens this window for
			// the next queued item.
			okButton.name = "btn_ok";
        }
        else
        {
            if (GlobalDataKeeper.tempStuff[0] == "Fire" || GlobalDataKeeper.tempStuff[0] == "Ice" || GlobalDataKeeper.tempStuff[0] == "Poison")
            {
                _winName.text = "New dragon";
                
				_winName.GetComponent<UILocalize>().key = _winName.text;
				_winName.GetComponent<UILocalize>().Localize();
				
            }
            _stufName.text = stuffDict[GlobalDataKeeper.tempStuff[0]][0];
            _stufDesc.text = stuffDict[GlobalDataKeeper.tempStuff[0]][1];

            _stufName.GetComponent<UILocalize>().key = _stufName.text;
            _stufName.GetComponent<UILocalize>().Localize();

            _stufDesc.GetComponent<UILocalize>().key = _stufDesc.text;
            _stufDesc.GetComponent<UILocalize>().Localize();
            GlobalDataKeeper.newStuff.Add(GlobalDataKeeper.tempStuff[0]);
            GlobalDataKeeper.tempStuff.RemoveAt(0);
			// With the last item shown, the OK button takes the name stored in
			// LevelDataKeeper.btnClicked. Its click then runs that button's case, such as
			// "Next_btn", "Restart_btn" or "LevelSelect_btn".
			okButton.name = LevelDataKeeper.btnClicked;

        }
        _picture.spriteName = spriteName;
    }

    protected override void Click(string btnName, BaseButton button)
    {
        switch (btnName)
        {
            case "Next_btn":    //When player trying to get next level                
                // The level advances only below 36; at 36, currentLevel stays put and only kills
                // and saving happen. openLevel rises only when the player was on the furthest
                // opened level. Example: currentLevel 5 with openLevel 5 gives openLevel 6 and
                // currentLevel 6. currentLevel 3 with openLevel 5 gives currentLevel 4 and leaves
                // openLevel at 5.
                if (GlobalDataKeeper.currentLevel < 36)
                {
                    if (GlobalDataKeeper.currentLevel == GlobalDataKeeper.openLevel) GlobalDataKeeper.openLevel++;                   

					GlobalDataKeeper.currentLevel++;
                }

				// Adds this level's mob count to the lifetime kills before Save writes them out.
				GlobalDataKeeper.kills += LevelDataKeeper.MobCount;

                GlobalDataKeeper.Save();
				// Tells the complexity window it was opened from a game before it is shown.
				WindowComplexity.isFromGame = true;
				controller.CloseInfo(false);
				controller.OpenMenu(WindowType.Popup, (int)GameWindows.Complexity, false);
				break;
            
			case "LevelSelect_btn": //When player going back to level select window
				// Unlike Next_btn, this check has no level cap, and currentLevel is left
				// unchanged.
				if (GlobalDataKeeper.currentLevel == GlobalDataKeeper.openLevel) GlobalDataKeeper.openLevel++;
				GlobalDataKeeper.kills += LevelDataKeeper.MobCount;
                
                WindowLevelSelect.isNeedUnload = true;
                controller.CloseAllWindows();
                // The splash screen is shown before the scene load below.
                controller.splashScreen.SetActive(true);                
                
                
                GlobalDataKeeper.Save();
                
                // levelNameToLoad must be set before the between scene loads, with menu as its
                // target.
                Between.levelNameToLoad = "menu";
                Application.LoadLevel("between");
                break;

			case "Restart_btn": //When player replays the level just won
				// Saves and reopens the complexity popup without changing the level or the kill
				// count.
				GlobalDataKeeper.Save();
				WindowComplexity.isFromGame = true;
				controller.CloseInfo(false);
				controller.OpenMenu(WindowType.Popup, (int)GameWindows.Complexity, false);
				break;

			case "btn_ok":
				// Reopening this info window runs Open again, which shows the next queued item.
				controller.OpenInfo(InfoWindows.NewStuff, false);
				break;
        }
    }
}
