/*
 * Runs the level-select screen. Open pulls widgets from LevelSelectContains and slides the panel
 * in when it is off-screen. It then scrolls the page panel, refreshes every level button and sets
 * the "new" badges. NextPage moves the page indicator and, when the full game isn't bought, opens
 * menu 9 for any page past the first. Click plays InitTweenPosition's slide-out before the
 * upgrades, achievements and pet submenus. Any other button name is treated as a level number and
 * either loads the game or opens the complexity popup. Tutorial steps open the Info popup with a
 * callback.
 */
using System;
using UnityEngine;
using Object = UnityEngine.Object;

public class WindowLevelSelect : WindowMenu
{
    private Transform _dragBox;
    private Transform _pointsBox;
	private SpringPanel _sPanel;
	private UIDraggablePanel _dPanel;
	/// <summary>
	/// Page whose indicator point is highlighted. It starts at 0, so NextPage returns early until
	/// the panel's index differs.
	/// </summary>
	private int _oldIndex;
    private Transform _grid;
	private Transform _curPage;
    private TweenPosition tweenPos;
    private TweenScale[] tweens;
	private GameObject newAch;
	private GameObject newUpgrade;
	private GameObject newShop;
	private GameObject newPet;
	private LevelSelectContains container;
    /// <summary>
    /// When set, the next Open unloads unused assets once and clears the flag.
    /// </summary>
    public static bool isNeedUnload;

    /// <summary>
    /// Set by WindowGame.Open; the next Open consumes it once to scroll to the furthest page.
    /// </summary>
    public static bool isNeedScrollToLast = false;

    public override void Open()
    {
        base.Open();
		container = controller.currentObject.GetComponent<LevelSelectContains>();
        tweenPos = container.tweenPos;
        tweens = container.tweens;
		newAch = container.newAch;
		newUpgrade = container.newUpgrade;
        newPet = container.newPet;
		newShop = container.newShop;
		container.starCount.text = GlobalDataKeeper.goldAmount.ToString();
		// A non-zero y means InitTweenPosition slid the panel away. It now slides back from
		// 800·ScaleY to 0, and each scale tween waits its own duration first.
		if (tweenPos.transform.localPosition.y != 0)
		{
            controller.currentObject.gameObject.SetActive(true);
			tweenPos.from = new Vector3(0, 800 * MenuController.ScaleY, -2);
			tweenPos.to = new Vector3(0, 0, -2);
			tweenPos.enabled = true;
			tweenPos.tweenGroup = 0;
			tweenPos.Reset();
            foreach (var tween in tweens)
            {
				tween.delay = tween.duration;
				tween.from = new Vector3(0, 0, 0);
				tween.to = new Vector3(1, 1, 1);
				tween.enabled = true;
				tween.Reset();
            }
		}

		_dragBox = container.dragBox;
		_pointsBox = container.pointsCont;
		_grid = container.grid;
        _dPanel = _dragBox.GetComponent<UIDraggablePanel>();
		_dPanel.Press(false);
        if (isNeedScrollToLast)
		{
		    if (GlobalDataKeeper.isFullBought)
		    {
                // Pages hold 12 levels: openLevel 13 gives page 2, openLevel 12 gives page 1.
                _dPanel.currentIndex = (int)Mathf.Ceil(GlobalDataKeeper.openLevel/12f);
		    }
		    else
		    {
                _dPanel.currentIndex = 1;                
		    }
            isNeedScrollToLast = false;
		}
        _sPanel = _dragBox.GetComponent<SpringPanel>();
	    _dPanel.SpringToCurrentIndex();
        // Every finished drag goes through NextPage.
        _dPanel.onDragFinished = NextPage;
        InitLevelStatus();
		_curPage = container.curPage;
        // Called directly so the indicator matches the index set above.
        NextPage();
		if (!AchivmentsController.isViewed)
		{
			newAch.SetActive(true);
		}
		else
		{
			newAch.SetActive(false);
		}
		if (!UpgradeController.isViewed)
        {
			newUpgrade.SetActive(true);
        }
		else
		{
			newUpgrade.SetActive(false);
		}
		if (!UpgradeController.dragonsIsViewed)
        {
			newPet.SetActive(true);
        }
		else
		{
			newPet.SetActive(false);
		}
        newShop.SetActive(false);
        if(isNeedUnload)
        {
            Resources.UnloadUnusedAssets();
            isNeedUnload = false;
        }
        SoundController.MusicPlay(SoundController.musicName.menuTheme);
        if(GlobalDataKeeper.TutorialProgress == Tutorial.TutorialProgress.WeaponUpgrade)
        {
            controller.OpenMenu(WindowType.Popup, (int)SelectMenuWindows.Info, false);
            WindowInfo.runtime.SetText("Revolver improvement unlocked");
            WindowInfo.runtime.SetWindowName("Upgrades");
            // Tapping OK runs Upgrades, which jumps straight to the upgrades menu.
            WindowInfo.runtime.func = Upgrades;
        }

        if (GlobalDataKeeper.TutorialProgress == Tutorial.TutorialProgress.DragonSelection && GlobalDataKeeper.isNewDragon)
        {
            controller.OpenMenu(WindowType.Popup, (int)SelectMenuWindows.Info, false);
            WindowInfo.runtime.SetText("Select new Dragon");
            WindowInfo.runtime.SetWindowName("Upgrades");
            WindowInfo.runtime.func = SelectDragons;
        }
    }

    void Upgrades()
    {
        // The popup closes first, because Click ignores every button while controller.popupObject
        // is set.
        controller.ClosePopup(false);
        OpenUpgrades();
    }

    void SelectDragons()
    {
        controller.ClosePopup(false);
		OpenUpgradesDragons();
    }


    /// <summary>
    /// Refreshes level buttons whenever the screen object is re-enabled.
    /// </summary>
    private void OnEnable()
    {
        InitLevelStatus();
    }

    public void OpenUpgrades()
    {
        // Passes a null button; the branches it reaches never read it.
        Click("BuyUpgrades_btn", null);
    }
	public void OpenUpgradesDragons()
	{
		Click("Pet_btn", null);
	}

    protected override void Click(string btnName, BaseButton button)
    {
        if (controller.popupObject == null)

            switch (btnName)
            {

                case "Back_btn":
                    controller.InitMainMenuWindows();
                    break;
                case "BuyUpgrades_btn":
                    InitTweenPosition();
					if (!UpgradeController.isViewed)
					{
						newUpgrade.SetActive(false);
						UpgradeController.isViewed = true;
					}
                    controller.OpenMenu(WindowType.Main, (int)SelectMenuWindows.Upgrades, true);
                    break;
                case "Achivments_btn":
                    InitTweenPosition();
					if (!AchivmentsController.isViewed)
					{
						newAch.SetActive(false);
						AchivmentsController.isViewed = true;
					}
					controller.OpenMenu(WindowType.Main, (int)SelectMenuWindows.Achivments, true);
					break;
				case "Shop_btn":
					controller.OpenMenu(WindowType.Popup, (int)SelectMenuWindows.Shop, true);
					break;
				case "Pet_btn":
					InitTweenPosition();
					if (!UpgradeController.dragonsIsViewed)
					{
						newPet.SetActive(false);
						UpgradeController.dragonsIsViewed = true;
					}
					controller.OpenMenu(WindowType.Main, (int)SelectMenuWindows.UpgradesDragons, true);
					break;
                // Other button names are level numbers, and int.Parse throws FormatException
                // otherwise. With weapon selection hidden, the game loads at Normal complexity
                // through the "between" scene; otherwise the complexity popup opens.
                default:
                    if (GlobalDataKeeper.isWeaponSelectionHide)
                    {
                        GlobalDataKeeper.currentLevel = int.Parse(btnName);
                        controller.splashScreen.SetActive(true);
                        controller.ChangeCameraClearFlags(true);
                        GlobalDataKeeper.complexity = ComplexityLevel.Normal;
						GlobalDataKeeper.Save();
                        controller.CloseAllWindows();
                        Between.levelNameToLoad = "game";
                        Application.LoadLevel("between");
                    }
                    else
                    {
                        GlobalDataKeeper.currentLevel = int.Parse(btnName);
                        WindowComplexity.isFromGame = false;
                        controller.OpenMenu(WindowType.Popup, (int)SelectMenuWindows.Complexity, false);                        
                    }
                    break;
            }
    }

    /// <summary>
    /// Mirror of Open's slide-in: moves the panel up to 800·ScaleY and shrinks each scaled item to
    /// zero with no delay. That makes Open's y != 0 check true next time.
    /// </summary>
    public void InitTweenPosition()
    {
        tweenPos.from = new Vector3(0, 0, -2);
        tweenPos.to = new Vector3(0, 800 * MenuController.ScaleY, -2);
        tweenPos.enabled = true;
        tweenPos.tweenGroup = 1;
        tweenPos.Reset();
        foreach (var tween in tweens)
        {
            tween.delay = 0;
            tween.from = new Vector3(1, 1, 1);
            tween.to = new Vector3(0, 0, 0);
            tween.enabled = true;
            tween.Reset();
        }
    }

    /// <summary>
    /// Covers buttons 1–36, with levelProgress[i-1] as the star count. For example, progress 2
    /// shows stars 0 and 1 and hides star 2, while a negative value also hides the star background.
    /// With openLevel 5, buttons 1–4 get the plain sprite, 5 the star sprite, and 6–36 are
    /// disabled.
    /// </summary>
    private void InitLevelStatus()
    {
        for (int i = 1; i <= 36; i++)
        {
            BaseButton levelButton = _grid.findChildRecursive(i.ToString(), false, true).gameObject.GetComponent<BaseButton>();
            LevelItem levelItem = _grid.findChildRecursive(i.ToString(), false, true).gameObject.GetComponent<LevelItem>();
            if (GlobalDataKeeper.levelProgress[i-1] < 0)
            {
                levelItem.starBack.SetActive(false);
            }
            int j = 0;
            for (; j < GlobalDataKeeper.levelProgress[i-1]; j++)
            {
                levelItem.stars[j].SetActive(true);
            }
            for (; j < 3; j++)
            {
                levelItem.stars[j].SetActive(false);
            }
            if (GlobalDataKeeper.openLevel > i)
            {
                levelButton.enabled = true;
                levelButton.enabledSpriteName = "btn_lvl";
                levelButton.pressedSpriteName = "btn_lvl_klick";
                levelButton.ApplySprite();
            }
            else if (GlobalDataKeeper.openLevel == i)
            {
                levelButton.enabled = true;
                levelButton.enabledSpriteName = "btn_star_lvl";
                levelButton.pressedSpriteName = "btn_star_lvl_klick";
                levelButton.ApplySprite();
            }
            else
            {
                levelButton.enabled = false;
            }
        }
    }

    private void NextPage()
    {        
        if (_oldIndex == _dPanel.index)
        {
            return;
        }
        container.points[_oldIndex].GetComponent<UISprite>().color = Color.white;
		// Any index above 3 is clamped to 4, e.g. 6 becomes 4, so only points 0–4 are used.
		if (_dPanel.index > 3)
		{
			_dPanel.index = 4;
		}
        Transform curPoint = container.points[_dPanel.index];
        curPoint.GetComponent<UISprite>().color = Color.green;
		_curPage.localPosition = new Vector3(curPoint.localPosition.x,curPoint.localPosition.y,_curPage.localPosition.z);
        _oldIndex = _dPanel.index;
        // Without the full purchase, any page past the first opens main window 9.
        if(!GlobalDataKeeper.isFullBought && _dPanel.index > 0 )
        {
            controller.OpenMenu(WindowType.Main, 9, false);
        }
    }
}
