/*
 * Runs the level-won popup. Open grades the level from the tower's health, pays the level's stars
 * out as gold, raises achievements and may ask for a store review. When the won level is the
 * newest open one, each button of Click first unlocks the guns, special items and dragons
 * available at the next level; if any are new, it shows the NewStuff info instead of finishing its
 * action. The three review handlers share one set of event subscriptions, which any of them
 * removes.
 */
using UnityEngine;
using System.Collections.Generic;

public class WindowWin : WindowMenu
{
	#region Fields
	private UILabel starCount, mobCount;
	public static Life tower;
	#endregion
	
	#region Methods
	public WindowWin() { }
	
	public override void Open()
	{
		base.Open();
		// tower is static and is refreshed from the Tower object on every open.
		tower = GameObject.Find("Tower").GetComponent<Life>();

        // Full health gives 3, at least half gives 2, anything less gives 1. The stored grade only
        // rises, so a stored 3 stays after a replay that earns 1. levelProgress is indexed from 0,
        // so level 1 is slot 0.
        if (tower.hitPoint == tower.maxHitPoint)
        {
            if (GlobalDataKeeper.levelProgress[GlobalDataKeeper.currentLevel - 1] < 3)
            {
                GlobalDataKeeper.levelProgress[GlobalDataKeeper.currentLevel - 1] = 3;
            }
        }
        else if (tower.hitPoint / tower.maxHitPoint >= 0.5f)
        {
            if (GlobalDataKeeper.levelProgress[GlobalDataKeeper.currentLevel - 1] < 2)
            {
                GlobalDataKeeper.levelProgress[GlobalDataKeeper.currentLevel - 1] = 2;
            }
        }
        else
        {
            if (GlobalDataKeeper.levelProgress[GlobalDataKeeper.currentLevel - 1] < 1)
            {
                GlobalDataKeeper.levelProgress[GlobalDataKeeper.currentLevel - 1] = 1;
            }
        }
		
		// Refreshes the panel and restarts its scale tween so the popup animates in.
		controller.popupObject.FindChild("Panel").GetComponent<UIPanel>().Refresh();

        controller.popupObject.FindChild("Panel").FindChild("TweenObject").GetComponent<TweenScale>().Reset();
        controller.popupObject.FindChild("Panel").FindChild("TweenObject").GetComponent<TweenScale>().enabled = true;

        if (LevelDataKeeper.StarCount == 0)
            AchivmentsController.runtime.RiseAchievmentProgress(AchivmentsController.AchievmentNames.No_stars);
        
        if (!LevelDataKeeper.isThrowed)
            AchivmentsController.runtime.RiseAchievmentProgress(AchivmentsController.AchievmentNames.Coplete_without_throw);
        
		// Each star collected in the level adds one gold.
		GlobalDataKeeper.goldAmount += LevelDataKeeper.StarCount;
		
		// Level 36 is the last: its Next button is disabled, and Next_btn does not advance past
		// it.
		if (GlobalDataKeeper.currentLevel == 36)
			GameObject.Find("Next_btn").GetComponent<BaseButton>().enabled = false;
		
		if (GlobalDataKeeper.currentLevel == 12)
            AchivmentsController.runtime.RiseAchievmentProgress(AchivmentsController.AchievmentNames.Complete_level_8);
		
		// Leaves the in-game state, starts the win effects and pauses the pet if one exists.
		MenuController.runtime.isInGame = false;
		WinEffects.runtime.Init();
        if (BasePet.runtime != null)
        {
            BasePet.runtime.Pause();
        }
        // The review prompt needs enough elapsed time, a rateCount of at most 3, and no earlier
        // rating or refusal.
        if (MenuController.curRateTime >= MenuController.rateTime
            && MenuController.rateCount <= 3 && !GlobalDataKeeper.wasRated)
        {
            Rate();
        }
    }
	
	/// <summary>
	/// Every click clears tempStuff, which collects the names of items newly unlocked by this win.
	/// </summary>
	protected override void Click(string btnName, BaseButton button)
	{
		GlobalDataKeeper.tempStuff = new List<string>();
		
		switch (btnName)
		{
			case "LevelSelect_btn":
				if (GlobalDataKeeper.isEditorMode) // Будет работать только в режиме редактирования
				{
					// In editor mode, the menu is reloaded through the between scene with no
					// unlocks and no save.
					controller.CloseAllWindows();
					controller.splashScreen.SetActive(true);
					Between.levelNameToLoad = "menu";
					Application.LoadLevel("between");
				}
				else
				{
					// Only winning the newest open level unlocks anything. openLevel is raised
					// first, so currentLevel + 1 equals the new openLevel in the checks below.
					if (GlobalDataKeeper.currentLevel == GlobalDataKeeper.openLevel)
					{
						GlobalDataKeeper.openLevel++;
                        // Guns and special items get status 0 when they first become available, a
                        // gun only while not all weapons are bought. Any new gun shows the weapon
                        // selection again.
                        foreach (BaseUpgrade item in UpgradeController.GunItem)
                        {
                            if (item.availableLevel <= GlobalDataKeeper.currentLevel + 1
                                && !GlobalDataKeeper.newStuff.Contains(item.nameUp))
                            {
                                UpgradeController.isViewed = false;
                                GlobalDataKeeper.tempStuff.Add(item.nameUp);
                                if (!GlobalDataKeeper.isAllWeaponBought)
                                {
                                    UpgradeController.UpgradeStatus[item.nameUp] = 0;
                                }
                                if (GlobalDataKeeper.isWeaponSelectionHide)
                                    GlobalDataKeeper.isWeaponSelectionHide = false;
                            }
                        }
                        foreach (BaseUpgrade item in UpgradeController.SWItem)
                        {
                            if (item.availableLevel <= GlobalDataKeeper.currentLevel + 1
                                && !GlobalDataKeeper.newStuff.Contains(item.nameUp))
                            {
                                GlobalDataKeeper.tempStuff.Add(item.nameUp);
                                UpgradeController.UpgradeStatus[item.nameUp] = 0;
                            }
                        }
                        // Every dragon available at the next level is added to newPet. Only
                        // unowned ones count toward the achievement, become the selected dragon
                        // when none is set, and raise the tutorial flag below level 20.
                        foreach (BaseUpgrade item in UpgradeController.DragonItem)
                        {
                            if (item.availableLevel <= GlobalDataKeeper.currentLevel + 1)
                            {
                                GlobalDataKeeper.newPet.Add(item.nameUp);
                                if (!GlobalDataKeeper.newStuff.Contains(item.nameUp))
                                {
                                    AchivmentsController.runtime.RiseAchievmentProgress(AchivmentsController.AchievmentNames.Mother_dragons);

                                    if (GlobalDataKeeper.levelPet == "None")
                                        GlobalDataKeeper.levelPet = item.nameUp;

                                    UpgradeController.dragonsIsViewed = false;
                                    GlobalDataKeeper.tempStuff.Add(item.nameUp);
                                    UpgradeController.UpgradeStatus[item.nameUp] = 0;

                                    if (GlobalDataKeeper.TutorialProgress == Tutorial.TutorialProgress.DragonSelection
                                        && GlobalDataKeeper.openLevel<20)
                                    {
                                        GlobalDataKeeper.isNewDragon = true;
                                    }
                                }
                            }
                        }
						// With new items, the NewStuff info opens and this case stops here;
						// btnClicked records which button led to it.
						if (GlobalDataKeeper.tempStuff.Count > 0)
						{
							LevelDataKeeper.btnClicked = "LevelSelect_btn";
							WindowPause.DeleteGameObjects();
							controller.ClosePopup(false);
							controller.OpenInfo(InfoWindows.NewStuff, false);
							return;
						}
					}
					
					// Otherwise the game saves and loads the menu through the between scene.
					controller.CloseAllWindows();
					controller.splashScreen.SetActive(true);
					GlobalDataKeeper.Save();
					Between.levelNameToLoad = "menu";
					Application.LoadLevel("between");
				}

				break;
			
			case "Restart_btn":
				// The same unlock scan as LevelSelect_btn, with openLevel raised first.
				if (GlobalDataKeeper.currentLevel == GlobalDataKeeper.openLevel)
				{
					GlobalDataKeeper.openLevel++;
                    foreach (BaseUpgrade item in UpgradeController.GunItem)
                    {
                        if (item.availableLevel <= GlobalDataKeeper.currentLevel + 1
                            && !GlobalDataKeeper.newStuff.Contains(item.nameUp))
                        {
                            UpgradeController.isViewed = false;
                            GlobalDataKeeper.tempStuff.Add(item.nameUp);
                            if (!GlobalDataKeeper.isAllWeaponBought)
                            {
                                UpgradeController.UpgradeStatus[item.nameUp] = 0;
                            }
                            if (GlobalDataKeeper.isWeaponSelectionHide)
                                GlobalDataKeeper.isWeaponSelectionHide = false;
                        }
                    }
                    foreach (BaseUpgrade item in UpgradeController.SWItem)
                    {
                        if (item.availableLevel <= GlobalDataKeeper.currentLevel + 1
                            && !GlobalDataKeeper.newStuff.Contains(item.nameUp))
                        {
                            GlobalDataKeeper.tempStuff.Add(item.nameUp);
                            UpgradeController.UpgradeStatus[item.nameUp] = 0;
                        }
                    }
                    foreach (BaseUpgrade item in UpgradeController.DragonItem)
                    {
                        if (item.availableLevel <= GlobalDataKeeper.currentLevel + 1)
                        {
                            GlobalDataKeeper.newPet.Add(item.nameUp);
                            if (!GlobalDataKeeper.newStuff.Contains(item.nameUp))
                            {
                                AchivmentsController.runtime.RiseAchievmentProgress(AchivmentsController.AchievmentNames.Mother_dragons);
                                if (GlobalDataKeeper.levelPet == "None")
                                    GlobalDataKeeper.levelPet = item.nameUp;

                                UpgradeController.dragonsIsViewed = false;
                                GlobalDataKeeper.tempStuff.Add(item.nameUp);
                                UpgradeController.UpgradeStatus[item.nameUp] = 0;
                            }
                            // Unlike LevelSelect_btn, this sets isNewDragon for every available
                            // dragon during the tutorial step, owned or not, with no level-20
                            // limit.
                            if (GlobalDataKeeper.TutorialProgress == Tutorial.TutorialProgress.DragonSelection)
                                GlobalDataKeeper.isNewDragon = true;
                        }
                    }
						if (GlobalDataKeeper.tempStuff.Count > 0)
						{
							LevelDataKeeper.btnClicked = "Restart_btn";
							WindowPause.DeleteGameObjects();
							controller.ClosePopup(false);
							controller.OpenInfo(InfoWindows.NewStuff, false);
							return;
						}
				}
				
				WindowPause.DeleteGameObjects();
				controller.ClosePopup(false);

		    	WindowComplexity.isFromGame = true;
				// While weapon selection is hidden, the level restarts at once at Normal
				// difficulty; otherwise the difficulty popup opens.
				if (GlobalDataKeeper.isWeaponSelectionHide)
				{
					controller.splashScreen.SetActive(true);
					controller.ChangeCameraClearFlags(true);
					GlobalDataKeeper.complexity = ComplexityLevel.Normal;
					GlobalDataKeeper.Save();
					controller.CloseAllWindows();
                	Between.levelNameToLoad = "game";
                	Application.LoadLevel("between");
				}
				else
					controller.OpenMenu(WindowType.Popup, (int)GameWindows.Complexity, false);
				
				break;
			
			case "Next_btn":
				// Unlike the other buttons, this scan runs before openLevel is raised; openLevel
				// is raised below only when nothing new was found.
				if (GlobalDataKeeper.currentLevel == GlobalDataKeeper.openLevel)
				{
                    foreach (BaseUpgrade item in UpgradeController.GunItem)
                    {
                        if (item.availableLevel <= GlobalDataKeeper.currentLevel + 1
                            && !GlobalDataKeeper.newStuff.Contains(item.nameUp))
                        {
                            UpgradeController.isViewed = false;
                            GlobalDataKeeper.tempStuff.Add(item.nameUp);
                            if (!GlobalDataKeeper.isAllWeaponBought)
                            {
                                UpgradeController.UpgradeStatus[item.nameUp] = 0;
                            }
                            if (GlobalDataKeeper.isWeaponSelectionHide)
                                GlobalDataKeeper.isWeaponSelectionHide = false;
                        }
                    }
                    foreach (BaseUpgrade item in UpgradeController.SWItem)
                    {
                        if (item.availableLevel <= GlobalDataKeeper.currentLevel + 1
                            && !GlobalDataKeeper.newStuff.Contains(item.nameUp))
                        {
                            GlobalDataKeeper.tempStuff.Add(item.nameUp);
                            UpgradeController.UpgradeStatus[item.nameUp] = 0;
                        }
                    }
                    // Dragons here raise no achievement; isNewDragon is set only for unowned ones
                    // during the tutorial step.
                    foreach (BaseUpgrade item in UpgradeController.DragonItem)
                    {
                        if (item.availableLevel <= GlobalDataKeeper.currentLevel + 1)
                        {
                            GlobalDataKeeper.newPet.Add(item.nameUp);
                            if (!GlobalDataKeeper.newStuff.Contains(item.nameUp))
                            {

                                if (GlobalDataKeeper.levelPet == "None")
                                    GlobalDataKeeper.levelPet = item.nameUp;

                                UpgradeController.dragonsIsViewed = false;
                                GlobalDataKeeper.tempStuff.Add(item.nameUp);
                                UpgradeController.UpgradeStatus[item.nameUp] = 0;
                                if (GlobalDataKeeper.TutorialProgress == Tutorial.TutorialProgress.DragonSelection)
                                    GlobalDataKeeper.isNewDragon = true;
                            }
                        }
                    }
						if (GlobalDataKeeper.tempStuff.Count > 0)
						{
							LevelDataKeeper.btnClicked = "Next_btn";
							controller.ClosePopup(false);
							controller.OpenInfo(InfoWindows.NewStuff, false);
							WindowPause.DeleteGameObjects();
							return;
						}
				}
				
				controller.ChangeCameraClearFlags(true);

				// At level 36, neither counter changes. Otherwise currentLevel advances, and
				// openLevel too when this was the newest level: winning open level 5 makes both 6.
				if (GlobalDataKeeper.currentLevel < 36)
				{
					if (GlobalDataKeeper.currentLevel == GlobalDataKeeper.openLevel) 
						GlobalDataKeeper.openLevel++;
					GlobalDataKeeper.currentLevel++;
				}

				GlobalDataKeeper.Save();
				SpawnController.runtime.ClearLists();
				WindowPause.DeleteGameObjects();
		    	WindowComplexity.isFromGame = true;
				controller.OpenMenu(WindowType.Popup, (int)GameWindows.Complexity, false);
				break;
		}
	}

    /// <summary>
    /// Shows the review prompt and subscribes the three handlers. Each handler calls ClearEvents,
    /// so the subscriptions last for one answer only.
    /// </summary>
    private void Rate()
    {
        EtceteraAndroid.askForReviewNow("Rate", "Rate this app, please.\nRate this app, please.\nRate this app, please.", false);

        EtceteraAndroidManager.askForReviewDontAskAgainEvent += DontAsk;
        EtceteraAndroidManager.askForReviewRemindMeLaterEvent += RemindLater;
        EtceteraAndroidManager.askForReviewWillOpenMarketEvent += Rated;
    }

    private void DontAsk()
    {
        GlobalDataKeeper.wasRated = true;
        ClearEvents();
    }

    /// <summary>
    /// A reminder counts one more attempt and restarts the timer, so the next prompt waits a full
    /// rateTime again.
    /// </summary>
    private void RemindLater()
    {
        MenuController.rateCount++;
        MenuController.curRateTime = 0;
        ClearEvents();
    }

    private void Rated()
    {
        GlobalDataKeeper.wasRated = true;
        ClearEvents();
    }

    private void ClearEvents()
    {
        EtceteraAndroidManager.askForReviewDontAskAgainEvent -= DontAsk;
        EtceteraAndroidManager.askForReviewRemindMeLaterEvent -= RemindLater;
        EtceteraAndroidManager.askForReviewWillOpenMarketEvent -= Rated;
    }
	#endregion
}
