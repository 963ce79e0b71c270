/*
 * Works the menu's level map and the windows it opens: picking a level with difficulty and
 * weapons, buying the full version, the upgrade, dragon, achievement and shop windows, and the
 * upgrade tutorial. OpenMap saves a returning player's progress before starting the game, so the
 * menu reads it at launch. Each test then clicks named buttons and drags on the 1024 by 768 screen
 * that GameTest sets. Store purchases complete only when a test calls
 * GoogleIAB.TestCompletePurchase, and persistence is checked with Application.Quit followed by
 * GlobalDataKeeper.Load.
 */
using UnityEngine;
using Xunit;

public class LevelMapTests : GameTest
{
	/// <summary>A returning player with some progress, on the level map.</summary>
	Player OpenMap(int gold = 0, int openLevel = 3)
	{
		// Level 1 has three stars and level 2 has one; Revolver, Grenade and Fire count as owned.
		GlobalDataKeeper.isFirstTimeLaunched = false;
		GlobalDataKeeper.isWeaponSelectionHide = false;
		GlobalDataKeeper.openLevel = openLevel;
		GlobalDataKeeper.levelProgress[0] = 3;
		GlobalDataKeeper.levelProgress[1] = 1;
		GlobalDataKeeper.goldAmount = gold;
		GlobalDataKeeper.newStuff.AddRange(new[] { "Revolver", "Grenade", "Fire" });
		GlobalDataKeeper.TutorialProgress = Tutorial.TutorialProgress.Ended;
		GlobalDataKeeper.Save();
		Player player = StartGame();
		player.Click("Company_btn");
		return player;
	}

	static LevelItem Level(int number)
	{
		// Map items are named by their level number under the map's grid.
		return GameObject.Find("LevelSelect/Tween1/DragBox/Grid/" + number).GetComponent<LevelItem>();
	}

	[Fact]
	public void MapShowsStarsOpenAndLockedLevelsAndBadgesAndGoesBack()
	{
		AchivmentsController.isViewed = false;
		Player player = OpenMap();

		// Level 1's three stars light index 2, while level 2's one star lights index 0 only.
		Assert.True(Level(1).stars[2].activeSelf);
		Assert.True(Level(2).stars[0].activeSelf);
		Assert.False(Level(2).stars[1].activeSelf);
		// Level 3 is open but unplayed, so it has no star back and its button works; level 4, past
		// openLevel 3, is disabled.
		Assert.False(Level(3).starBack.activeSelf);
		Assert.Equal("btn_star_lvl", Level(3).GetComponent<UISprite>().spriteName);
		Assert.True(Level(3).GetComponent<BaseButton>().enabled);
		Assert.False(Level(4).GetComponent<BaseButton>().enabled);
		// With isViewed reset above, the achievements button shows its New badge and the dragon
		// button does not.
		Assert.True(GameObject.Find("Achivments_btn").transform.Find("New").gameObject.activeSelf);
		Assert.False(GameObject.Find("Pet_btn").transform.Find("New").gameObject.activeSelf);

		player.Click("Back_btn");
		Assert.NotNull(GameObject.Find("Main"));
	}

	[Fact]
	public void DraggingTurnsThePageWhenTheFullVersionIsBought()
	{
		Player player = OpenMap();
		BuyFullVersion(player);
		UIDraggablePanel panel = GameObject.Find("DragBox").GetComponent<UIDraggablePanel>();

		// A 500-pixel drag to the left turns to page 1, and the panel settles one screen width,
		// 1024, to the left.
		player.Drag(800, 400, 300, 400);
		Engine.Run(1f);

		Assert.Equal(1, panel.index);
		Assert.Equal(-1024f, panel.transform.localPosition.x, 1);
		Assert.Equal(Color.green, GameObject.Find("Points/P1").GetComponent<UISprite>().color);
		Assert.Null(GameObject.Find("BuyFull"));
	}

	[Fact]
	public void FullVersionGateStaysShutUnlessTheStoreCompletesThePurchase()
	{
		Player player = OpenMap(0, 40);
		player.Click("20");
		Assert.Null(GameObject.Find("Complexity"));
		player.Click("3");
		Assert.NotNull(GameObject.Find("Complexity"));
		player.Click("Complexity/Root/Back_btn");
		Engine.Run(1f);

		player.Drag(800, 400, 300, 400);
		Assert.NotNull(GameObject.Find("BuyFull"));

		// The first Buy, with no completed store purchase, leaves the flag unset; the second,
		// completed by TestCompletePurchase, sets it and keeps the map open.
		player.Click("Buy_btn");
		Engine.Run(0.2f);
		Assert.False(GlobalDataKeeper.isFullBought);

		player.Click("Buy_btn");
		GoogleIAB.TestCompletePurchase("unlock");
		Engine.Run(0.5f);
		Assert.True(GlobalDataKeeper.isFullBought);
		Assert.NotNull(GameObject.Find("LevelSelect"));
		// Quit, then Load after the flag is cleared, proves the flag was saved and not just held
		// in memory.
		Application.Quit();
		GlobalDataKeeper.isFullBought = false;
		GlobalDataKeeper.Load();
		Assert.True(GlobalDataKeeper.isFullBought);
	}

	[Fact]
	public void AfterTheWeaponTutorialIsClosedEscapeClosesTheDifficultyWindow()
	{
		Player player = OpenMap();
		// Set after the map opens, so the weapon tutorial shows with level 3's difficulty window;
		// closing it advances the progress.
		GlobalDataKeeper.TutorialProgress = Tutorial.TutorialProgress.WeaponSelection;
		player.Click("3");
		Engine.Run(1f);
		player.Click("Close_btn");
		Assert.Equal(Tutorial.TutorialProgress.SuperweaponUsing, GlobalDataKeeper.TutorialProgress);
		player.Key("Escape");
		Engine.Run(1f);
		Assert.Null(GameObject.Find("Complexity"));
	}

	[Fact]
	public void PickingALevelChoosesDifficultyAndWeaponsThenStarts()
	{
		Player player = OpenMap();
		player.Click("3");
		Assert.Equal("3", Text("Complexity/Root/GameObject/Puk/LevelNumber"));
		Assert.False(GameObject.Find("WeaponDrag/Grid/Uzi").GetComponent<BaseButton>().enabled);
		Assert.Equal("6", Text("WeaponDrag/Grid/Uzi/Level"));

		player.Click("Puk/1");
		player.Click("Grenade");
		player.Click("Revolver");
		// Weapons are kept in the order they are clicked, and Start saves them with the level, as
		// the reload below shows.
		player.Click("Hard_cb");
		Assert.Equal(new[] { "Grenade", "Revolver" }, GlobalDataKeeper.levelWeapons);

		player.Click("Start_btn");
		Assert.Equal("game", Application.loadedLevelName);
		GlobalDataKeeper.Load();
		Assert.Equal(3, GlobalDataKeeper.currentLevel);
		Assert.Equal(new[] { "Grenade", "Revolver" }, GlobalDataKeeper.levelWeapons);
	}

	[Fact]
	public void TheWeaponStripIsDraggedToItsLastGuns()
	{
		// Even with openLevel 40 and M60 owned, M60's cell is out of reach in the strip until a
		// 600-pixel drag to the left.
		Player player = OpenMap(0, 40);
		GlobalDataKeeper.newStuff.Add("M60");
		player.Click("3");
		player.Click("M60");
		Assert.DoesNotContain("M60", GlobalDataKeeper.levelWeapons);

		player.Drag(767, 304, 167, 304);
		player.Click("M60");
		Assert.Contains("M60", GlobalDataKeeper.levelWeapons);
	}

	[Fact]
	public void UpgradesCostStarsStopAtMaxAndSendShortPlayersToTheShop()
	{
		Player player = OpenMap(350);
		player.Click("BuyUpgrades_btn");
		Engine.Run(1f);

		// Unlocking Uzi takes the gold from 350 to 100, so it costs 250; the two Grenade upgrades
		// cost 17 and 27, and the next is priced 37.
		player.Click("Uzi/Buy_btn");
		Assert.Contains("Uzi", GlobalDataKeeper.newStuff);
		Assert.Equal(100, GlobalDataKeeper.goldAmount);
		player.Click("Grenade/Buy_btn");
		player.Click("Grenade/Buy_btn");
		Assert.Equal(2, UpgradeController.UpgradeStatus["Grenade"]);
		Assert.Equal(100 - 17 - 27, GlobalDataKeeper.goldAmount);
		Assert.Equal("37", Text("Grenade/price"));

		UpgradeController.UpgradeStatus["Revolver"] = 4;
		GlobalDataKeeper.goldAmount = 60;
		player.Click("Gun_btn");
		player.Click("Weapon_btn");
		player.Click("Gun_btn");
		// With 60 gold, Revolver goes from 4 to 5 and shows its max mark.
		player.Click("Revolver/Buy_btn");
		Assert.Equal(5, UpgradeController.UpgradeStatus["Revolver"]);
		Assert.NotNull(GameObject.Find("Revolver/max"));

		// The gold left is too little for the next Grenade upgrade, so the status stays 2 and the
		// prompt's OK leads to the shop.
		player.Click("Grenade/Buy_btn");
		Assert.Equal(2, UpgradeController.UpgradeStatus["Grenade"]);
		player.Click("btnOk");
		Assert.NotNull(GameObject.Find("Shop"));

		Application.Quit();
		GlobalDataKeeper.Load();
		Assert.Equal(2, UpgradeController.UpgradeStatus["Grenade"]);
		Assert.Equal(5, UpgradeController.UpgradeStatus["Revolver"]);
	}

	[Fact]
	public void UnlockingASuperWeaponKeepsEachRowsOwnWeaponAndPrice()
	{
		Player player = OpenMap(100);
		player.Click("BuyUpgrades_btn");
		Engine.Run(1f);
		player.Click("Weapon_btn");

		// Gold goes from 100 to 65, and Mine reaches status 1 only after the second click, so the
		// 35 shown is what that click takes; the Wall row keeps its own name.
		player.Click("Mine/Buy_btn");
		Assert.Equal("Wall", Text("WeaponItems/Grid/Wall/Name"));
		Assert.Equal("35", Text("Mine/price"));
		player.Click("Mine/Buy_btn");
		Assert.Equal(1, UpgradeController.UpgradeStatus["Mine"]);
		Assert.Equal(65, GlobalDataKeeper.goldAmount);
	}

	[Fact]
	public void DraggingAListBringsItsLaterRowsIntoReachAndStopsAtItsFirstAndLastRows()
	{
		Player player = OpenMap(2000);
		player.Click("BuyUpgrades_btn");
		Engine.Run(1f);
		// At first the M60 row is out of reach, so this click buys nothing.
		player.Click("M60/Buy_btn");
		Assert.DoesNotContain("M60", GlobalDataKeeper.newStuff);

		// A drag that starts over a row must not count as a click on it, so Bazooka stays locked.
		player.Drag(842, 200, 842, 400);
		Assert.DoesNotContain("Bazooka", GlobalDataKeeper.newStuff);
		player.Drag(512, 180, 512, 480);
		player.Click("M60/Buy_btn");
		Assert.Contains("M60", GlobalDataKeeper.newStuff);
		// The unlock redrew the rows, and each row keeps its one UIDragPanelContents, so it still moves once.
		player.Drag(512, 330, 512, 200);
		player.Click("Uzi/Buy_btn");
		Assert.DoesNotContain("Uzi", GlobalDataKeeper.newStuff);

		// One long drag one way and three the other push the list to its ends, and it stops where
		// Bazooka4 and then Revolver can be clicked.
		player.Drag(512, 120, 512, 760);
		Engine.Run(1f);
		player.Click("Bazooka4/Buy_btn");
		Assert.Contains("Bazooka4", GlobalDataKeeper.newStuff);

		for (int i = 0; i < 3; i++) player.Drag(512, 600, 512, 100);
		Engine.Run(1f);
		player.Click("Revolver/Buy_btn");
		Assert.Equal(1, UpgradeController.UpgradeStatus["Revolver"]);
	}

	[Fact]
	public void DragonsAreUnlockedUpgradedAndChosen()
	{
		// From 600 gold, Ice unlocks for 500 and Fire, already owned, upgrades for 20, leaving 80.
		Player player = OpenMap(600);
		player.Click("Pet_btn");
		Engine.Run(1f);

		player.Click("Ice/Buy_btn");
		Assert.Contains("Ice", GlobalDataKeeper.newStuff);
		player.Click("Fire/Buy_btn");
		Assert.Equal(1, UpgradeController.UpgradeStatus["Fire"]);
		Assert.Equal(600 - 500 - 20, GlobalDataKeeper.goldAmount);

		// Selecting Ice makes it the level's pet and puts the glow on its row alone.
		player.Click("Ice/Select_btn");
		Assert.Equal("Ice", GlobalDataKeeper.levelPet);
		Assert.True(GameObject.Find("Ice/Glow") != null);
		Assert.Null(GameObject.Find("Fire/Glow"));
	}

	[Fact]
	public void AchievementsShowProgressAndACompletedOnePaysItsStarsOnce()
	{
		Player player = OpenMap();
		Achievment kills = AchivmentsController.runtime.achByName["Kill_10"];
		// Kill_10 at 9 reaches its goal with one more step; Kill_100 is set to 40 for the progress
		// display.
		kills.currentCount = 9;
		AchivmentsController.runtime.RiseAchievmentProgress(AchivmentsController.AchievmentNames.Kill_10);
		AchivmentsController.runtime.achByName["Kill_100"].currentCount = 40;
		player.Click("Achivments_btn");
		Engine.Run(1f);

		Assert.Equal("40/100", Text("Kill_100/Status"));
		Assert.Equal(0.4f, GameObject.Find("Kill_100/Progress").GetComponent<UISlider>().sliderValue, 3);
		Assert.Equal("1/22", Text("LabelCompleted"));

		player.Click("Kill_10/Buy_btn");
		// Gold started at 0, so it now equals the reward, and the Buy button is gone, so the
		// reward is paid once.
		Assert.Equal(kills.reweard, GlobalDataKeeper.goldAmount);
		Assert.True(kills.achCollect);
		Assert.Null(GameObject.Find("Kill_10/Buy_btn"));
	}

	[Fact]
	public void ShopPurchasesGoToTheStoreAndFailUnpaid()
	{
		GlobalDataKeeper.isBillingSupported = true;
		Player player = OpenMap();
		player.Click("Shop_btn");
		Assert.NotNull(GameObject.Find("Shop/Root/2000_btn"));

		// With billing on, the 400 pack goes to the store, which never completes here, so the gold
		// stays 0.
		player.Click("400_btn");
		Engine.Run(0.2f);
		Assert.Equal(0, GlobalDataKeeper.goldAmount);
		player.Click("CloseShop_btn");
		Engine.Run(0.5f);
		Assert.Null(GameObject.Find("Shop"));
		Assert.NotNull(GameObject.Find("LevelSelect"));
	}

	[Fact]
	public void UpgradeTutorialGoesThroughInfoToTheUpgradesAndAdvances()
	{
		Player player = OpenMap();
		GlobalDataKeeper.TutorialProgress = Tutorial.TutorialProgress.WeaponUpgrade;
		// Leaving and reopening the map at the WeaponUpgrade step shows the Revolver info box
		// first.
		player.Click("Back_btn");
		player.Click("Company_btn");
		Assert.Equal("Revolver improvement unlocked", Text("Info/Root/Text"));

		player.Click("btnOk");
		Assert.NotNull(GameObject.Find("Upgrades"));
		Assert.NotNull(GameObject.Find("TutorialMenu/WeaponUpgrade"));
		Assert.Null(GameObject.Find("TutorialMenu/DragonSelection"));
		// The first Close, right after the window opens, leaves the step unchanged; after 1.5 s a
		// second Close advances it to DragonUsing.
		player.Click("Close_btn");
		Assert.Equal(Tutorial.TutorialProgress.WeaponUpgrade, GlobalDataKeeper.TutorialProgress);
		Engine.Run(1.5f);
		player.Click("Close_btn");
		Assert.Equal(Tutorial.TutorialProgress.DragonUsing, GlobalDataKeeper.TutorialProgress);
		Assert.Null(GameObject.Find("TutorialMenu"));
	}
}
