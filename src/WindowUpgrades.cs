/*
 * Runs an upgrade menu with two pages, gun items and weapon items, each a scrollable grid of rows
 * drawn by FillLable from UpgradeController's lists and per-item levels. Open finds the page
 * objects, shows the gun page, builds or redraws the rows and plays a slide-in tween. Click routes
 * buttons by GameObject name: the page tabs call ItemsActive and then redraw that page, unmatched
 * names select a row, and Buy spends gold to unlock or level an item. _pageIndex and _itemIndex
 * are shared by Click and ItemsActive so that a row button disabled on selection can be enabled
 * again later.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class WindowUpgrades : WindowMenu {
	/// <summary>
	/// The first index is the page (0 guns, 1 weapons) and the second is 0 for the item container
	/// and 1 for its drag object. Open fills it, and ItemsActive and Click index it with
	/// _pageIndex.
	/// </summary>
	GameObject[,] Items = new GameObject[2, 2];
	BaseButton weapon;
	BaseButton gun;
	TweenPosition tweenPos;
	TweenScale[] tweens;

	bool[] _guns = new bool[12];
	bool[] _tower = new bool[12];
	bool[] _weapon = new bool[12];
	/// <summary>
	/// Points at _guns or _weapon and is switched together with the visible page.
	/// </summary>
	bool[] _workItems;

	int _pageIndex = 0;
	/// <summary>
	/// -1 means no row is selected. Otherwise it is the child index, in the current page's
	/// container, of the row whose BaseButton is disabled.
	/// </summary>
	int _itemIndex = -1;

	/// <summary>
	/// This flag belongs to the window, so once one row's lock icon has been shifted down by 10, no
	/// row's lock is shifted again in later FillLable calls.
	/// </summary>
	bool wasMoved = false;
	

	

	public WindowUpgrades() : base(){	}
	
	public override void Open () {
		base.Open();
		
		Items[0, 0] = controller.currentObject.Find("Tween1").FindChild("GunItems").gameObject;
		Items[0, 1] = controller.currentObject.Find("Tween1").FindChild("GunDrag").gameObject;
		
		Items[1, 0] = controller.currentObject.Find("Tween1").FindChild("WeaponItems").gameObject;
		Items[1, 1] = controller.currentObject.Find("Tween1").FindChild("WeaponDrag").gameObject;
		
		for (int g = 0; g < Items.GetLength(0); g++) {
			Vector3 vector = Items[g, 0].transform.GetChild(0).localPosition;			
			if ((float)Screen.width / (float)Screen.height < 1.4f){
			}
			Items[g, 0].transform.GetChild(0).localPosition = vector;
		}
				
		
		// Each Open starts on the gun page, and ItemsActive also clears any row selection left
		// over from before.
		ItemsActive(0);
		_workItems = _guns;
		
		// Rows are created only while the gun grid is empty. Otherwise the existing rows of both
		// pages are redrawn, so levels and unlocks changed elsewhere show up.
		if (controller.currentObject.Find("Tween1").FindChild("GunItems").FindChild("Grid").childCount == 0) FillGrid();
		else {
			ItemUpgrade[] buttons = controller.currentObject.FindChild("Tween1").FindChild("GunItems").FindChild("Grid").GetComponentsInChildren<ItemUpgrade>();
			foreach (ItemUpgrade button in buttons)
				FillLable(button.gameObject, UpgradeController.GunItem);

			buttons = controller.currentObject.FindChild("Tween1").FindChild("WeaponItems").FindChild("Grid").GetComponentsInChildren<ItemUpgrade>();
			foreach (ItemUpgrade button in buttons)
				FillLable(button.gameObject, UpgradeController.SWItem);
		}

		

		// The tween components are looked up once and reused on every later Open and Back.
		if (tweenPos == null) {
			tweenPos = controller.currentObject.FindChild("Tween1").GetComponent<TweenPosition>();
			tweens = controller.currentObject.FindChild("Tween2").GetComponentsInChildren<TweenScale>();
		}
		
		
		// The slide-in plays only when the panel sits at or below y 0. It moves from -800 * ScaleY
		// up to 0, and each scale tween waits its own duration before starting, so a 0.3 s scale
		// begins after 0.3 s. Group 0 marks this as the opening tween.
		if (tweenPos.transform.localPosition.y <= 0){
			controller.currentObject.gameObject.SetActive(true);

			tweenPos.from = new Vector3(0, -800 * MenuController.ScaleY, -2);
			tweenPos.to = new Vector3(0, 0, -2);
			tweenPos.enabled = true;
			tweenPos.tweenGroup = 0;
			tweenPos.Reset();
			for (int j = 0; j < tweens.Length; j++) {
				tweens[j].delay = tweens[j].duration;
				tweens[j].from = new Vector3(0, 0, 0);
				tweens[j].to = new Vector3(1, 1, 1);
				tweens[j].enabled = true;
				tweens[j].Reset();
			}
			
		}
		
		if (GlobalDataKeeper.TutorialProgress == Tutorial.TutorialProgress.WeaponUpgrade) {
			MenuController.runtime.OpenInfo(InfoWindows.TutorialMenu, false);
		}

	}

	/// <summary>
	/// btnName is the clicked object's name. Row buy buttons named "max" fall into the empty "max"
	/// case, so maxed items can't be bought.
	/// </summary>
	protected override void Click (string btnName, BaseButton button) {
		switch (btnName) {
			case "Back_btn":
				// The reverse of Open's tween: it slides down to -800 * ScaleY under group 1, and
				// the scales shrink to zero with no delay.
				tweenPos.from = new Vector3(0, 0, -2);
				tweenPos.to = new Vector3(0, -800 * MenuController.ScaleY, -2);
				tweenPos.enabled = true;
				tweenPos.tweenGroup = 1;
				tweenPos.Reset();
				for (int j = 0; j < tweens.Length; j++) {
					tweens[j].delay = 0f;
					tweens[j].from = new Vector3(1, 1, 1);
					tweens[j].to = new Vector3(0, 0, 0);
					tweens[j].enabled = true;
					tweens[j].Reset();
				}
				
				if (controller.currentObject.FindChild("Background") != null) controller.currentObject.FindChild("Background").collider.enabled = true;
				// Tells the level select window to scroll to its last entry when it opens.
				WindowLevelSelect.isNeedScrollToLast = true;
				controller.OpenMenu(WindowType.Main, (int)SelectMenuWindows.LevelSelect, true);		break;
			case "Buy_btn":									Buy(button);	break;
			case "FreeStars_btn":											break;
			case "BuyStars_btn":							controller.OpenMenu(WindowType.Popup, (int)SelectMenuWindows.Shop, true);		break;
			
			
			case "Gun_btn":
				// Tapping the tab of the page already shown does nothing. The tab copies its
				// pressed sprite into the enabled sprite so it stays highlighted.
				if (_pageIndex != 0) {
					_workItems = _guns;
					button.enabledSpriteName = button.pressedSpriteName;
					button.ApplySprite();
					ItemsActive(0);

					ItemUpgrade[] buttons = controller.currentObject.FindChild("Tween1").FindChild("GunItems").FindChild("Grid").GetComponentsInChildren<ItemUpgrade>();
					foreach (ItemUpgrade btn in buttons)
						FillLable(btn.gameObject, UpgradeController.GunItem);
				}
				
			break;
			
			case "Weapon_btn":
				if (_pageIndex != 1) {
					_workItems = _weapon;
					button.enabledSpriteName = button.pressedSpriteName;
					button.ApplySprite();
					ItemsActive(1);

					ItemUpgrade[] buttons = controller.currentObject.FindChild("Tween1").FindChild("WeaponItems").FindChild("Grid").GetComponentsInChildren<ItemUpgrade>();
					foreach (ItemUpgrade btn in buttons)
						FillLable(btn.gameObject, UpgradeController.SWItem);
				}
			break;
			
			
			
			case "max":															break;
			case "Shop_btn":			controller.OpenMenu(WindowType.Popup, (int)SelectMenuWindows.Shop, true);		break;
			
			case "Close_btn":													WindowTutorial.runtime.CloseWindow();		break;
			
				
			default:
				// Row clicks are ignored while a popup is open. For "Item_3", the text after the
				// last underscore is "3", which gives child index 2. The previous row's button is
				// enabled again before the new one is disabled. A name without a numeric suffix
				// makes int.Parse throw.
				if (controller.popupObject == null) {
					if (_itemIndex != -1) Items[_pageIndex, 0].transform.GetChild(_itemIndex).GetComponent<BaseButton>().enabled = true;
					_itemIndex = int.Parse(btnName.Substring(btnName.LastIndexOf("_") + 1)) - 1;
					Items[_pageIndex, 0].transform.GetChild(_itemIndex).GetComponent<BaseButton>().enabled = false;
				}
			break;
		}
	}
	
	/// <summary>
	/// Shows both objects of the chosen page and hides the other page's. The old selection is
	/// enabled again before _pageIndex is overwritten, because its child index refers to the old
	/// page.
	/// </summary>
	void ItemsActive (int index) {
		for (int k = 0; k < Items.GetLength(0); k++) {
			if (k == index) { Items[k, 0].SetActive(true); Items[k, 1].SetActive(true); }
			else { Items[k, 0].SetActive(false); Items[k, 1].SetActive(false); }
		}
		if (_itemIndex != -1) Items[_pageIndex, 0].transform.GetChild(_itemIndex).GetComponent<BaseButton>().enabled = true;
		_pageIndex = index;
		_itemIndex = -1;
	}
	
	void FillGrid() {
		UnityEngine.Object prefabObj = Resources.Load("Prefabs/Menu/ItemUpgrade");
		Transform gunsItems = controller.currentObject.Find("Tween1").FindChild("GunItems").FindChild("Grid");
			
		// Each row is named after its upgrade's nameUp, which FillLable and Buy use as the key
		// into UpgradeStatus and newStuff. Row i is placed at y = -130 * i, so i = 2 lands at
		// -260.
		for (int i = UpgradeController.GunItem.Count - 1; i >= 0; i--) {
			GameObject row = (GameObject)UnityEngine.Object.Instantiate(prefabObj); 
			row.transform.parent = gunsItems;
			row.transform.localScale = new Vector3(1, 1, 1);
			row.transform.localPosition = new Vector3(0, -130 * i, -200);
			row.name = UpgradeController.GunItem[i].nameUp;
			FillLable(row, UpgradeController.GunItem);
		}

		// Labels using the numbers font keep it. Under "En" or "Ru" the other labels get vogue,
		// and in every other language they get arial.
		var allLabels = gunsItems.parent.GetComponentsInChildren<UILabel>();
		foreach (UILabel label in allLabels)	{
			if (label.font == FontContainer.runtime.numbers) continue;
			if (GlobalDataKeeper.language == "En" || GlobalDataKeeper.language == "Ru")
			if (label.font != FontContainer.runtime.numbers) {
				label.font = FontContainer.runtime.vogue;
				continue;
			}
			label.font = FontContainer.runtime.arial;
		}
	}
	
	void FillLable (GameObject curUp, List<BaseUpgrade> curList) {
		// index is the item's upgrade level, and -1 is treated as level 0 wherever it selects text
		// or price. listIndex is the last list entry whose nameUp matches the row name, or 0 if
		// none matches.
		int index = UpgradeController.UpgradeStatus[curUp.name];
		int listIndex = 0;

		ItemUpgrade item = curUp.GetComponent<ItemUpgrade>();
		for (int j = 0; j < curList.Count; j++) if (curUp.name == curList[j].nameUp) listIndex = j;
		// The buy button and the row both get UIDragPanelContents pointing at the row's
		// grandparent panel, so a drag that starts on them still scrolls the list.
		UIDragPanelContents dragContent = item.btnBuy.gameObject.GetComponent<UIDragPanelContents>();
		if (dragContent == null) {
			dragContent = item.btnBuy.gameObject.AddComponent<UIDragPanelContents>();
			dragContent.draggablePanel = curUp.transform.parent.parent.GetComponent<UIDraggablePanel>();
		}
		
		BaseUpgrade upgrade = curList[listIndex];
		item.damage.text = "";
		// The chosen description string is both shown and used as the localization key, then
		// replaced by its translation. The name label works the same way.
		item.description.text = upgrade.description[(index > -1)?index:0].ToString();
		item.description.GetComponent<UILocalize>().key = item.description.text;
		item.description.GetComponent<UILocalize>().Localize();
		
		item.nameUpgrade.text = upgrade.nameLabel;
		item.nameUpgrade.GetComponent<UILocalize>().key = item.nameUpgrade.text;
		item.nameUpgrade.GetComponent<UILocalize>().Localize();

		item.picture.transform.localScale = new Vector3(105, 105, 1);
		// The row gets its UIDragPanelContents on the first draw and keeps it on every redraw.
		if (curUp.GetComponent<UIDragPanelContents>() == null) curUp.AddComponent<UIDragPanelContents>();
		curUp.GetComponent<UIDragPanelContents>().draggablePanel = curUp.transform.parent.parent.GetComponent<UIDraggablePanel>();

		// The item is locked until its nameUp is in newStuff: it shows grayscale art, the unlock
		// button and buyPrice.
		if (!GlobalDataKeeper.newStuff.Contains(upgrade.nameUp)) {
			item.lockLocked.SetActive(true);
			item.lockedLabel.gameObject.SetActive(true);
			item.lockedLabel_lvl.gameObject.SetActive(true);
			item.lockedLabel.text = upgrade.availableLevel.ToString();

			// An availableLevel of 100 hides both level labels and leaves only the lock icon.
			if (upgrade.availableLevel == 100) {
				item.lockedLabel_lvl.gameObject.SetActive(false);
				item.lockedLabel.gameObject.SetActive(false);
				if (!wasMoved) {
						item.lockLocked.transform.localPosition += new Vector3(0f, -10f, 0f);
					wasMoved = true;
				}

				
			}
	
			item.background.spriteName = "bck_upgr_grayscale";
			item.pictureBack.spriteName = "btn_upgrade_graysclale";
			if (upgrade.spriteName == "lock") {
				item.picture.gameObject.SetActive(false);
			}
			else {
				item.picture.spriteName = upgrade.spriteName + "_grayscale";
			}

			// A locked Grenade row gets a disabled buy button, so it can't be unlocked from here.
			if (upgrade.nameUp == "Grenade") item.btnBuy.enabled = false;
			else {
				item.btnBuy.enabledSpriteName = "unlock_now";
				item.btnBuy.pressedSpriteName = "unlock_now";
				item.btnBuy.ApplySprite();
				item.btnBuy.enabled = true;
			}
				
			item.price.text = upgrade.buyPrice.ToString();

		} else {
			int repeat;
			// Slots 0 through index turn green and the next slot turns yellow as the coming level.
			// For index 2, slots 0 to 2 are green and slot 3 is yellow. For index 5, repeat ends
			// at 6 and no slot is yellow. For -1, only slot 0 is yellow.
			for (repeat = 0; repeat <= index; repeat++) {
				item.curPlusDamage[repeat].gameObject.SetActive(true);
				item.curPlusDamage[repeat].spriteName = "line_green_st_achievement";
				item.curPlusTime[repeat].gameObject.SetActive(true);
				item.curPlusTime[repeat].spriteName = "line_green_st_achievement";
			}
			
			if (repeat < 6) {
				item.curPlusDamage[repeat].gameObject.SetActive(true);
				item.curPlusDamage[repeat].spriteName = "line_yellow_st_achievement";
				item.curPlusTime[repeat].gameObject.SetActive(true);
				item.curPlusTime[repeat].spriteName = "line_yellow_st_achievement";
			}
				

			item.lockLocked.SetActive(false);
			item.lockedLabel.gameObject.SetActive(false);
			item.lockedLabel_lvl.gameObject.SetActive(false);
			item.btnBuy.enabled = true;

			item.background.spriteName = "bck_upgr";
			item.pictureBack.spriteName = "btn_upgrade";
			
			item.btnBuy.enabledSpriteName = "up";
			item.btnBuy.pressedSpriteName = "up";
			item.btnBuy.ApplySprite();

			// With 6 prices, level 5 is max: the price is hidden and the button is renamed "max".
			// Below that, the next price is shown, so level 0 and level -1 both show price[1].
			if ((index + 1) >= upgrade.price.Count) {
				item.price.gameObject.SetActive(false);
				item.btnBuy.enabledSpriteName = "max";
				item.btnBuy.pressedSpriteName = "max";
				item.btnBuy.gameObject.name = "max";
				item.btnBuy.ApplySprite();
			} else item.price.text = upgrade.price[((index > -1)?index:0) + 1].ToString();
			
			item.picture.spriteName = upgrade.spriteName;
		}
	}
	
	void Buy (BaseButton btn) {
		// The row is the button's parent, and the cost is parsed back from its "price" label. The
		// unlock path adds the name to newStuff, takes the gold, updates the star counter and
		// redraws the grid, but leaves UpgradeStatus unchanged.
		if (!GlobalDataKeeper.newStuff.Contains(btn.transform.parent.name) && GlobalDataKeeper.goldAmount >= + int.Parse(btn.transform.parent.Find("price").GetComponent<UILabel>().text)) {
			SoundController.SoundPlay("weaponup", false);
			Dictionary<string, string> eventParams = new Dictionary<string, string>();
			eventParams.Add("Level num", GlobalDataKeeper.openLevel.ToString());
			eventParams.Add("Weapon name", btn.transform.parent.gameObject.name);
			FlurryAndroid.logEvent("Weapon bought", eventParams);
			GlobalDataKeeper.newStuff.Add(btn.transform.parent.name);
			GlobalDataKeeper.goldAmount -= int.Parse(btn.transform.parent.Find("price").GetComponent<UILabel>().text);
			LevelSelectContains.runtime.starCount.text = (GlobalDataKeeper.goldAmount).ToString();
			ItemUpgrade[] guns = btn.transform.parent.parent.GetComponentsInChildren<ItemUpgrade>();
			// After an unlock the sibling rows are redrawn with their own grid's list.
			foreach (ItemUpgrade gun in guns) FillLable(gun.gameObject, btn.transform.parent.parent.parent.name == "WeaponItems" ? UpgradeController.SWItem : UpgradeController.GunItem);
			return;
		}

		// The level-up path runs only below level 5 with enough gold. If gold is short, a confirm
		// popup opens with Shop as its action. A maxed item with enough gold returns without doing
		// anything.
		if (UpgradeController.UpgradeStatus[btn.transform.parent.name] < 5 && GlobalDataKeeper.goldAmount >= + int.Parse(btn.transform.parent.Find("price").GetComponent<UILabel>().text)) {
			SoundController.SoundPlay("weaponup", false);
			UpgradeController.UpgradeStatus[btn.transform.parent.name]++;
			Dictionary<string, string> eventParams = new Dictionary<string, string>();
			eventParams.Add("Level num", GlobalDataKeeper.openLevel.ToString());
			eventParams.Add("Weapon name", btn.transform.parent.gameObject.name);
			FlurryAndroid.logEvent("Weapon upgrade", eventParams);

			GlobalDataKeeper.goldAmount -= int.Parse(btn.transform.parent.Find("price").GetComponent<UILabel>().text);
			LevelSelectContains.runtime.starCount.text = (GlobalDataKeeper.goldAmount).ToString();
		} else {
			if (GlobalDataKeeper.goldAmount < + int.Parse(btn.transform.parent.Find("price").GetComponent<UILabel>().text)) {
				controller.OpenMenu(WindowType.Popup, (int)SelectMenuWindows.Confirm, false);
				WindowConfirm.runtime.SetText("Too little gold to upgrade. Get some gold");
				WindowConfirm.runtime.SetWindowName("Short of gold");
				WindowConfirm.runtime.func = Shop;
			}
			return;
		}

		// After each successful upgrade, the achievement is raised only if every entry in
		// UpgradeStatus has reached 5.
		bool isAllUpgraded = true;
		foreach (int level in UpgradeController.UpgradeStatus.Values) if (level < 5) { isAllUpgraded = false; break; }
		if (isAllUpgraded) AchivmentsController.runtime.RiseAchievmentProgress(AchivmentsController.AchievmentNames.Upgrade_All);

		// The page is identified by the name of the grid's parent, and only that page's rows are
		// redrawn.
		if (btn.transform.parent.parent.parent.name == "GunItems") {
			ItemUpgrade[] guns = btn.transform.parent.parent.GetComponentsInChildren<ItemUpgrade>();
			foreach (ItemUpgrade gun in guns) FillLable(gun.gameObject, UpgradeController.GunItem);
		}
		if (btn.transform.parent.parent.parent.name == "WeaponItems") {
			ItemUpgrade[] guns = btn.transform.parent.parent.GetComponentsInChildren<ItemUpgrade>();
			foreach (ItemUpgrade gun in guns) FillLable(gun.gameObject, UpgradeController.SWItem);
		}
	}
	
	/// <summary>
	/// Also used as the confirm popup's callback when gold is short.
	/// </summary>
	public void Shop () {
		controller.OpenMenu(WindowType.Popup, (int)SelectMenuWindows.Shop, true);
	}
}
