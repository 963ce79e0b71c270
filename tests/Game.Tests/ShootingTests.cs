/*
 * Tests cover the fight on level 2: weapon buttons and reloads, kills with corpses, counts and
 * achievements, gold mobs' stars, and winning. WinLevel plays a level to the Win popup by killing
 * each active mob and tapping graves every half second. The win tests then step through the Win,
 * NewStuff and Complexity screens and check the rewards GlobalDataKeeper saved. Fields are set
 * directly before the action under test, such as an upgrade level, an achievement count or the
 * rating timer.
 */
using UnityEngine;
using Xunit;

/// <summary>Shooting, kills, pickups and winning a level.</summary>
public class ShootingTests : GameTest
{
	[Fact]
	public void AWeaponButtonShootsTheNearestMobThenReloads()
	{
		Player player = PlayLevel(2);
		QuietLevel();
		// At upgrade 2 the revolver deals 1.5 per shot against Armored2's 16 hit points.
		UpgradeController.UpgradeStatus["Revolver"] = 2;
		BaseEnemy near = Spawn("Armored2", -35, MobDirection.Right);
		BaseEnemy far = Spawn("Armored2", -70, MobDirection.Right);
		Engine.Run(0.5f);

		// The shot hits the nearer mob at -35, leaves the one at -70 at 16, shows -1.5, greys the
		// icon and disables the button.
		player.Click("WWeapon1_btn");
		Engine.Run(0.5f);
		Assert.True(near.GetComponent<Life>().hitPoint <= 16 - 1.5f);
		Assert.Equal(16f, far.GetComponent<Life>().hitPoint);
		Assert.Equal("-1.5", GameObject.Find("Damage").GetComponentInChildren<UILabel>().text);
		BaseButton button = GameObject.Find("WWeapon1_btn").GetComponent<BaseButton>();
		UIFilledSprite fill = GameObject.Find("WWeapon1_btn/filledSprite").GetComponent<UIFilledSprite>();
		Assert.Equal("Revolver_grayscale", button.pictureSprite.spriteName);
		Assert.False(button.enabled);

		// Reload takes between 10 and 19 seconds: after 10 the fill is between 0.4 and 0.7, after
		// 19 the colored icon and the button are back.
		Engine.Run(10f);
		Assert.InRange(fill.fillAmount, 0.4f, 0.7f);
		Engine.Run(9f);
		Assert.Equal("Revolver", button.pictureSprite.spriteName);
		Assert.True(button.enabled);
	}

	[Fact]
	public void AKilledMobLeavesACorpseCountsAndProgressesKillAchievements()
	{
		PlayLevel(2);
		QuietLevel();
		// At 9 of 10 kills, this one kill completes Kill_10, counts one toward Kill_weapon_100 and
		// opens the Novice popup.
		AchivmentsController.runtime.achByName["Kill_10"].currentCount = 9;
		int killed = LevelDataKeeper.MobCount;
		BaseEnemy mob = Spawn("Zombie", 40, MobDirection.Left);
		Engine.Run(0.2f);

		mob.Damage(100, true, true, false);
		Engine.Frame();

		Assert.False(mob.gameObject.activeSelf);
		// The corpse is an object named Zombie_ZombieDeath2.
		Assert.NotNull(GameObject.Find("Zombie_ZombieDeath2"));
		Assert.Equal(killed + 1, LevelDataKeeper.MobCount);
		Assert.True(AchivmentsController.runtime.achByName["Kill_10"].achComplete);
		Assert.Equal(1, AchivmentsController.runtime.achByName["Kill_weapon_100"].currentCount);
		Assert.Equal("Novice", Text("AchWin(Clone)/Root/TweenObject/AchName"));
	}

	[Fact]
	public void AGoldMobsStarRisesAndIsCollectedByATapOrFades()
	{
		Player player = PlayLevel(2);
		QuietLevel();
		Spawn("Armored2", -100, MobDirection.Right);
		BaseEnemy gold = Spawn("Zombie", 40, MobDirection.Left);
		// A gold mob's star is out 2.5 seconds after death; a touch at its screen point collects
		// it and raises the stars label to 1.
		gold.isGold = true;
		Engine.Run(0.2f);
		gold.Damage(100, true, true, false);
		Engine.Run(2.5f);

		GameObject star = GameObject.Find("Star");
		Vector3 onScreen = Camera.main.WorldToScreenPoint(star.transform.position);
		player.Touch(onScreen.x, onScreen.y);
		// Unity's == reports a destroyed object as null, which the plain Assert.Null would not
		// see.
		Assert.True(star == null);
		Assert.Equal("1", Text("Menu/Labels/Stars/HP"));

		BaseEnemy other = Spawn("Zombie", 40, MobDirection.Left);
		other.isGold = true;
		Engine.Run(0.2f);
		other.Damage(100, true, true, false);
		star = GameObject.Find("Star");
		// An uncollected star has faded to near zero alpha after 8.7 seconds and is destroyed
		// after 4.5 more, 13.2 in all.
		Engine.Run(8.7f);
		Assert.InRange(star.GetComponent<UISprite>().alpha, 0f, 0.01f);
		Engine.Run(4.5f);
		Assert.True(star == null);
	}

	/// <summary>Kills every mob as it comes, and taps each vampire's grave three times, until the win popup opens.</summary>
	static void WinLevel()
	{
		// At most 240 rounds of half a second, 120 simulated seconds, before asserting the Win
		// popup.
		for (int i = 0; i < 240 && GameObject.Find("Win") == null; i++)
		{
			foreach (BaseEnemy mob in SpawnController.runtime.mobs.ToArray())
			{
				if (mob.gameObject.activeSelf) mob.Damage(1000, true, true, false);
			}
			foreach (Grave grave in Object.FindObjectsOfType(typeof(Grave)))
			{
				for (int tap = 0; tap < 3; tap++) grave.OnClick();
			}
			Engine.Run(0.5f);
		}
		Assert.NotNull(GameObject.Find("Win"));
	}

	[Fact]
	public void WinningGivesStarsAndGoldThenShowsTheNewStuffAndGoesToTheMap()
	{
		Player player = PlayLevel(2);
		// Hard difficulty and a tower down 30 hit points before the win.
		GlobalDataKeeper.complexity = ComplexityLevel.Hard;
		GameObject.Find("Tower").GetComponent<Life>().SetDamage(30);
		WinLevel();
		Engine.Run(3f);

		// Two of three stars, shown by Star2 without Star3, stored for level 2 at index 1 of
		// levelProgress.
		Assert.Equal(2, GlobalDataKeeper.levelProgress[1]);
		// The hard first win's 15 stars; the tower was hurt, so no clear bonus.
		Assert.Equal(15, GlobalDataKeeper.goldAmount);
		// Line3 shows the 12 kills that are saved below.
		Assert.Equal("12", Text("Line3/Count"));
		Assert.True(GameObject.Find("Star2") != null && GameObject.Find("Star3") == null);

		// Leaving for the map opens level 3 and a NewStuff popup per reward: Revolver, Grenade, a
		// third item, then the Fire dragon set as levelPet.
		player.Click("LevelSelect_btn");
		Assert.Equal(3, GlobalDataKeeper.openLevel);
		Assert.Equal("New Item", Text("NewStuff/TweenObject/LabelWinName"));
		Assert.Equal("Revolver", GameObject.Find("NewStuff/TweenObject/Picture").GetComponent<UISprite>().spriteName);
		// Each item's popup grows in before its button can be tapped.
		Engine.Run(0.5f);
		player.Click("btn_ok");
		Assert.Equal("Grenade", GameObject.Find("NewStuff/TweenObject/Picture").GetComponent<UISprite>().spriteName);
		Engine.Run(0.5f);
		player.Click("btn_ok");
		Engine.Run(0.5f);
		player.Click("btn_ok");
		Assert.Equal("New dragon", Text("NewStuff/TweenObject/LabelWinName"));
		Assert.Equal("Fire", GlobalDataKeeper.levelPet);
		Engine.Run(0.5f);
		player.Click("LevelSelect_btn");
		Engine.Run(0.2f);

		Assert.Equal("menu", Application.loadedLevelName);
		GlobalDataKeeper.Load();
		Assert.Equal(3, GlobalDataKeeper.openLevel);
		Assert.Contains("Cobble", GlobalDataKeeper.newStuff);
		Assert.Equal(12, GlobalDataKeeper.kills);
	}

	[Fact]
	public void RestartAfterTheNewItemsAreShownReplaysTheLevel()
	{
		Player player = PlayLevel(2);
		WinLevel();
		Engine.Run(3f);
		player.Click("Restart_btn");
		// Up to five Ok taps clear the remaining rewards; the popup's Restart_btn then offers
		// level 2 again.
		for (int i = 0; i < 5 && GameObject.Find("NewStuff/TweenObject/btn_ok") != null; i++)
		{
			Engine.Run(0.5f);
			player.Click("btn_ok");
		}
		Engine.Run(0.5f);
		player.Click("NewStuff/TweenObject/Restart_btn");
		Assert.Equal("2", Text("Complexity/Root/GameObject/Puk/LevelNumber"));
		player.Click("Start_btn");
		Engine.Run(0.3f);
		Assert.Equal("game", Application.loadedLevelName);
		Assert.Equal(2, GlobalDataKeeper.currentLevel);
		// Replaying level 2 leaves openLevel at 3.
		Assert.Equal(3, GlobalDataKeeper.openLevel);
	}

	[Fact]
	public void NextChoosesTheNextLevelRestartReplaysAndTheReviewPromptAsksAfterLongPlay()
	{
		// Every reward is already owned and Fire chosen, so the win shows no NewStuff popup.
		GlobalDataKeeper.newStuff.AddRange(new[] { "Revolver", "Grenade", "Cobble", "Fire" });
		GlobalDataKeeper.levelPet = "Fire";
		GlobalDataKeeper.openLevel = 5;
		Player player = PlayLevel(2, "Fire");
		// With curRateTime at rateTime and rateCount 0, the win asks for a rating: rateCount
		// becomes 1 and curRateTime falls to between 0 and 1.
		MenuController.curRateTime = MenuController.rateTime;
		MenuController.rateCount = 0;
		WinLevel();
		Engine.Run(0.5f);
		Assert.Equal(1, MenuController.rateCount);
		Assert.InRange(MenuController.curRateTime, 0f, 1f);

		// Next picks level 3 and opens its difficulty screen.
		player.Click("Next_btn");
		Assert.Equal(3, GlobalDataKeeper.currentLevel);
		Assert.Equal("3", Text("Complexity/Root/GameObject/Puk/LevelNumber"));
		player.Click("Start_btn");
		Engine.Run(0.3f);
		Assert.Equal("game", Application.loadedLevelName);

		WinLevel();
		// Restart after the second win replays level 3, whose counter starts at 19 mobs.
		player.Click("Restart_btn");
		Engine.Run(0.3f);
		Assert.Equal("game", Application.loadedLevelName);
		Assert.Equal(3, GlobalDataKeeper.currentLevel);
		Assert.Equal("19", Text("Menu/Labels/Mobs/HP"));
	}
}
