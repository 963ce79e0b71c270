/*
 * Shows the dragon upgrade panel. On open it builds or redraws one row per entry of
 * UpgradeController.DragonItem, slides the panel in, starts the scale tweens, and may open the
 * tutorial info once for a newly won dragon. Each row's GameObject name is the dragon's nameUp,
 * and FillLable, Buy and Select find the dragon's data through that name and through the row's
 * place under the grid. Buy and Select change shared state in GlobalDataKeeper and
 * UpgradeController, then redraw rows with FillLable. The tweens are cached on the first Open, so
 * the Back branch of Click relies on Open having run before it.
 */
using UnityEngine;
using System.Collections.Generic;

public class WindowUpgradesDragons : WindowMenu
{
	#region Fields
	private GameObject[,] Items = new GameObject[2,2];
	private TweenPosition tweenPos;
	private TweenScale[] tweens;
	#endregion
	
	#region Methods
	public WindowUpgradesDragons() { }
	
	public override void Open()
	{
		base.Open();
		
		// An empty grid means the rows have not been built yet; otherwise the existing rows are
		// only redrawn, so unlocks, levels and a selection made elsewhere show up.
		if (controller.currentObject.Find("Tween1").FindChild("GunItems").FindChild("Grid").childCount == 0) FillGrid();
		else 
		{
			foreach (ItemUpgrade item in controller.currentObject.FindChild("Tween1").FindChild("GunItems").FindChild("Grid").GetComponentsInChildren<ItemUpgrade>())
				FillLable(item.gameObject, UpgradeController.DragonItem);
		}

		// The tweens are looked up once and kept for later opens and for the Back button.
		if (tweenPos == null)
		{
			tweenPos = controller.currentObject.FindChild("Tween1").GetComponent<TweenPosition>();
			tweens = controller.currentObject.FindChild("Tween2").GetComponentsInChildren<TweenScale>();
		}
		
		// The slide-in runs when the panel sits at or below its rest position, as in the other
		// menus; a panel still above it is left where it is.
		if (tweenPos.transform.localPosition.y <= 0f)
		{
			controller.currentObject.gameObject.SetActive(true);
			// Slides up from 800 scaled units below to the rest position; z stays at -2 in both.
			tweenPos.from = new Vector3(0, -800 * MenuController.ScaleY, -2);
			tweenPos.to = new Vector3(0, 0, -2);
			tweenPos.enabled = true;
			tweenPos.tweenGroup = 0;
			tweenPos.Reset();
			for (int i = 0; i < tweens.Length; i++) 
			{
				// Each scale tween waits one of its own durations, then grows its object from zero
				// to full size.
				tweens[i].delay = tweens[i].duration;
				tweens[i].from = new Vector3(0f, 0f, 0f);
				tweens[i].to = new Vector3(1f, 1f, 1f);
				tweens[i].enabled = true;
				tweens[i].Reset();
			}
		}
		// isNewDragon is raised by the win window when a dragon unlocks during this tutorial step;
		// clearing it here shows the tutorial info only once.
		if (GlobalDataKeeper.TutorialProgress == Tutorial.TutorialProgress.DragonSelection 
		                              && GlobalDataKeeper.isNewDragon)
		    {
				MenuController.runtime.OpenInfo(InfoWindows.TutorialMenu, false);
				GlobalDataKeeper.isNewDragon = false;
			}
	}
	
	protected override void Click(string btnName, BaseButton button)
	{
		switch (btnName)
		{
			case "Back_btn":
				// The reverse of Open: slide down and shrink at once, with no delay.
				tweenPos.from = new Vector3(0, 0, -2);
				tweenPos.to = new Vector3(0, -800 * MenuController.ScaleY, -2);
				tweenPos.enabled = true;
				tweenPos.tweenGroup = 1;
				tweenPos.Reset();
				for (int i = 0; i < tweens.Length; i++) 
				{
					tweens[i].delay = 0f;
					tweens[i].from = new Vector3(1f, 1f, 1f);
					tweens[i].to = new Vector3(0f, 0f, 0f);
					tweens[i].enabled = true;
					tweens[i].Reset();
				}
				// Background is optional; when it is present, its collider is switched back on
				// before returning to level select.
				if (controller.currentObject.FindChild("Background") != null)
				controller.currentObject.FindChild("Background").collider.enabled = true;
				WindowLevelSelect.isNeedScrollToLast = true;
				controller.OpenMenu(WindowType.Main, (int)SelectMenuWindows.LevelSelect, true);
				break;

			case "Buy_btn":
    				Buy(button);
				break;
				
			case "Select_btn":
				Select(button);
				break;

			case "Shop_btn":
				controller.OpenMenu(WindowType.Popup, (int)SelectMenuWindows.Shop, true);
    				break;

			// Matches the name FillLable gives the buy button of a fully upgraded row, so pressing
			// that button does nothing.
			case "max":
				break;
				
			case "Close_btn":
				WindowTutorial.runtime.CloseWindow();
				break;
		}
	}
	
	/// <summary>
	/// Creates one row per dragon from the ItemUpgradePet prefab under the grid, then picks label
	/// fonts for the whole panel.
	/// </summary>
	private void FillGrid()
	{
		Object itemPrefab = Resources.Load("Prefabs/Menu/ItemUpgradePet");
		
		Transform grid = controller.currentObject.Find("Tween1").FindChild("GunItems").FindChild("Grid");
		
		// Rows stand 130 units apart by index, whatever the creation order: item 0 sits at y 0 and
		// item 2 at y -260.
		for (int i = UpgradeController.DragonItem.Count - 1; i >= 0; i--)
		{
			GameObject row = Object.Instantiate(itemPrefab) as GameObject;
			row.transform.parent = grid;
			row.transform.localScale = new Vector3(1f, 1f, 1f);
			row.transform.localPosition = new Vector3(0, -130 * i, -200);
			// The row name is the key that FillLable, Buy and Select use to find the dragon's data
			// and status.
			row.name = UpgradeController.DragonItem[i].nameUp;
			FillLable(row, UpgradeController.DragonItem);
		}

        // Labels drawn with the numbers font keep it; the rest get vogue for En and Ru, and arial
        // for any other language.
        foreach (UILabel label in grid.parent.GetComponentsInChildren<UILabel>())
        {
            if (label.font == FontContainer.runtime.numbers)
                continue;
            if (GlobalDataKeeper.language=="En" || GlobalDataKeeper.language=="Ru")
            {
                if (label.font != FontContainer.runtime.numbers)
                {
                    label.font = FontContainer.runtime.vogue;
                    continue;
                }
            }
            label.font = FontContainer.runtime.arial;
        }
    }
	
	/// <summary>
	/// Redraws one row from the curList entry whose nameUp equals the row's name, and from that
	/// dragon's level in UpgradeStatus. A locked dragon takes an early return and never reaches the
	/// level bars or the upgrade price.
	/// </summary>
	private void FillLable(GameObject curUp, List<BaseUpgrade> curList)
	{
		int level = UpgradeController.UpgradeStatus[curUp.name];
		int listPos = 0;
		
		ItemUpgrade item = curUp.GetComponent<ItemUpgrade>();
		
		// The last match wins; with no match, listPos stays 0 and the row shows the first entry's
		// data.
		for (int i = 0; i < curList.Count; i++)
			if (curUp.name == curList[i].nameUp)
				listPos = i;
		
		UIDragPanelContents dragContent = item.btnBuy.gameObject.GetComponent<UIDragPanelContents>();
		
		// The buy button gets a drag component once, so a drag started on it still scrolls the
		// panel two levels above the row.
		if (dragContent == null)
		{
			dragContent = item.btnBuy.gameObject.AddComponent<UIDragPanelContents>();
			dragContent.draggablePanel = curUp.transform.parent.parent.GetComponent<UIDraggablePanel>();
		}
		
		BaseUpgrade upgrade = curList[listPos];
		item.damage.text = string.Empty;
		// A level of -1 falls back to the first description.
		item.description.text = upgrade.description[level > -1 ? level : 0].ToString();
		item.description.GetComponent<UILocalize>().key = item.description.text;
		item.description.GetComponent<UILocalize>().Localize();
		item.nameUpgrade.text = upgrade.nameLabel;
		item.nameUpgrade.GetComponent<UILocalize>().key = item.nameUpgrade.text;
		item.nameUpgrade.GetComponent<UILocalize>().Localize();
		item.picture.transform.localScale = new Vector3(133, 133, 1);
		// The row gets its UIDragPanelContents on the first refresh and keeps it after.
		if (curUp.GetComponent<UIDragPanelContents>() == null) curUp.AddComponent<UIDragPanelContents>();
		curUp.GetComponent<UIDragPanelContents>().draggablePanel = curUp.transform.parent.parent.GetComponent<UIDraggablePanel>();
		
		// Not being in newStuff means not owned. The row is greyed, the unlock level is shown, and
		// the price label holds buyPrice, which Buy later parses.
		if (!GlobalDataKeeper.newStuff.Contains(upgrade.nameUp))
		{
			item.lockLocked.SetActive(true);
			item.glow.SetActive(false);
			item.select_btn.SetActive(false);
			item.lockedLabel.gameObject.SetActive(true);
			item.lockedLabel_lvl.gameObject.SetActive(true);
			item.lockedLabel.text = upgrade.availableLevel.ToString();
			item.background.spriteName = "bck_upgr_grayscale";
			item.pictureBack.spriteName = "btn_upgrade_graysclale";
			
			if (upgrade.spriteName == "lock")
				item.picture.gameObject.SetActive(false);
			else
				item.picture.spriteName = upgrade.spriteName + "_grayscale";
			// The Fire entry cannot be bought here; every other locked dragon offers an unlock
			// button.
			if (upgrade.nameUp == "Fire")
				item.btnBuy.enabled = false;
			else
			{
				item.btnBuy.enabled = true;
				item.btnBuy.enabledSpriteName = "unlock_now";
				item.btnBuy.pressedSpriteName = "unlock_now";
				item.btnBuy.ApplySprite();
			}
			item.price.text = upgrade.buyPrice.ToString();
			return;
		}
		
		// Only the selected dragon glows; every other owned dragon offers its select button.
		if (GlobalDataKeeper.levelPet == upgrade.nameUp)
		{
			item.glow.SetActive(true);
			item.select_btn.SetActive(false);
		}
		else
		{
			item.glow.SetActive(false);
			item.select_btn.SetActive(true);
		}
			
		item.lockLocked.SetActive(false);
		item.lockedLabel.gameObject.SetActive(false);
		item.lockedLabel_lvl.gameObject.SetActive(false);
		item.btnBuy.enabled = true;
		
		item.background.spriteName = "bck_upgr";
		item.pictureBack.spriteName = "btn_upgrade";
		
		int n = 0;
		// One green segment per owned level, from 0 to level; at level 2, segments 0 to 2 are
		// green and segment 3 is yellow.
		for(; n < level + 1; n++)
		{
			item.curPlusDamage[n].gameObject.SetActive(true);
			item.curPlusDamage[n].spriteName = "line_green_st_achievement";
			item.curPlusTime[n].gameObject.SetActive(true);
			item.curPlusTime[n].spriteName = "line_green_st_achievement";
		}
		// The yellow segment marks the next level and is skipped once six are green, which happens
		// at level 5.
		if (n < 6)
		{
			item.curPlusDamage[n].gameObject.SetActive(true);
			item.curPlusDamage[n].spriteName = "line_yellow_st_achievement";
			item.curPlusTime[n].gameObject.SetActive(true);
			item.curPlusTime[n].spriteName = "line_yellow_st_achievement";
		}
		
		item.btnBuy.enabledSpriteName = "up";
		item.btnBuy.pressedSpriteName = "up";
		item.btnBuy.ApplySprite();
			
		// The row counts as fully upgraded when no price is left for the next level; for example,
		// with six prices, level 5 shows max. The renamed button then falls into Click's empty
		// "max" case.
		if (level + 1 >= upgrade.price.Count)
		{
			item.price.gameObject.SetActive(false);
			item.btnBuy.enabledSpriteName = "max";
			item.btnBuy.pressedSpriteName = "max";
			item.btnBuy.gameObject.name = "max";
			item.btnBuy.ApplySprite();
		}
		else item.price.text = upgrade.price[(level > -1 ? level : 0) + 1].ToString();
		
		item.picture.spriteName = upgrade.spriteName;
	}
	
	/// <summary>
	/// Decides by ownership, gold and level: unlock an unowned dragon, raise an owned one below
	/// level 5, or offer the shop when gold is short. The cost is parsed from the row's price
	/// label, so that label must hold the number FillLable wrote.
	/// </summary>
	private void Buy(BaseButton btn)
	{
		if (!GlobalDataKeeper.newStuff.Contains(btn.transform.parent.name) 
				&& GlobalDataKeeper.goldAmount >= 
				int.Parse(btn.transform.parent.Find("price").GetComponent<UILabel>().text))
		{
			SoundController.SoundPlay("weaponup", false);
				
			Dictionary<string, string> eventParams = new Dictionary<string, string>();
			eventParams.Add("Level num", GlobalDataKeeper.openLevel.ToString());
			eventParams.Add("Dragon name", btn.transform.parent.name);
			FlurryAndroid.logEvent("Dragon bought", eventParams);
				
			// Ownership is recorded by adding the dragon's name to newStuff; all rows of the grid
			// are then redrawn and the method returns.
			GlobalDataKeeper.newStuff.Add(btn.transform.parent.name);
			GlobalDataKeeper.goldAmount -= 
				int.Parse(btn.transform.parent.Find("price").GetComponent<UILabel>().text);
			LevelSelectContains.runtime.starCount.text = GlobalDataKeeper.goldAmount.ToString();
			
			foreach (ItemUpgrade item in 
				btn.transform.parent.parent.GetComponentsInChildren<ItemUpgrade>())
				FillLable(item.gameObject, UpgradeController.DragonItem);
			return;
		}
		else if (UpgradeController.UpgradeStatus[btn.transform.parent.name] < 5 
				&& GlobalDataKeeper.goldAmount >= 
				int.Parse(btn.transform.parent.Find("price").GetComponent<UILabel>().text))
		{
			SoundController.SoundPlay("weaponup", false);
			
			// An upgrade only raises the level and takes the gold; the rows are redrawn below.
			UpgradeController.UpgradeStatus[btn.transform.parent.name]++;
			
			Dictionary<string, string> eventParams = new Dictionary<string, string>();
			eventParams.Add("Level num", GlobalDataKeeper.openLevel.ToString());
			eventParams.Add("Dragon name", btn.transform.parent.name);
			FlurryAndroid.logEvent("Dragon upgrade", eventParams);
			
			GlobalDataKeeper.goldAmount -= 
				int.Parse(btn.transform.parent.Find("price").GetComponent<UILabel>().text);
			LevelSelectContains.runtime.starCount.text = GlobalDataKeeper.goldAmount.ToString();
		}
		else if (GlobalDataKeeper.goldAmount < 
				int.Parse(btn.transform.parent.Find("price").GetComponent<UILabel>().text))
		{
			// Gold is short here; the confirm window's callback opens the shop through Shop.
			controller.OpenMenu(WindowType.Popup, (int)SelectMenuWindows.Confirm, false);
			WindowConfirm.runtime.SetText("Too little gold to upgrade. Get some gold");
			WindowConfirm.runtime.SetWindowName("Short of gold");
			WindowConfirm.runtime.func = Shop;
			return;
		}
		else return;
		// Reached only after an upgrade; a dragon owned at level 5 with enough gold returned above
		// with no change. Rows are redrawn only when the grid sits under an object named GunItems,
		// as FillGrid's layout does.
		if (btn.transform.parent.parent.parent.name == "GunItems")
		{
			foreach (ItemUpgrade item in 
				btn.transform.parent.parent.GetComponentsInChildren<ItemUpgrade>())
				FillLable(item.gameObject, UpgradeController.DragonItem);
		}
	}
	
	/// <summary>
	/// Moves the highlight to the pressed row. Every glowing sibling loses its glow and gets its
	/// select button back, the row's name becomes levelPet, and the pressed button hides. Every
	/// child of the grid must carry ItemUpgrade.
	/// </summary>
	private void Select(BaseButton btn)
	{
		for (int i = 0; i < btn.transform.parent.parent.childCount; i++)
		{
			if (btn.transform.parent.parent.GetChild(i).GetComponent<ItemUpgrade>().glow.activeSelf)
			{
				btn.transform.parent.parent.GetChild(i).GetComponent<ItemUpgrade>().glow.SetActive(false);
				btn.transform.parent.parent.GetChild(i).GetComponent<ItemUpgrade>().select_btn.SetActive(true);
			}
		}
		
		GlobalDataKeeper.levelPet = btn.transform.parent.name;
		
		btn.gameObject.SetActive(false);
		btn.transform.parent.GetComponent<ItemUpgrade>().glow.SetActive(true);
	}
	
	public void Shop() { controller.OpenMenu(WindowType.Popup, (int)SelectMenuWindows.Shop, true); }
	#endregion
}
