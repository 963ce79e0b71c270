/*
 * Tests drive a level end to end through the GameTest helpers. PlayLevel starts a level and
 * returns a Player that clicks named objects and presses keys. Engine.Run advances simulated
 * seconds and Engine.Frame advances one frame. Spawn places a named mob at an x position facing a
 * given way. Assertions read state back through the runtime singletons and GlobalDataKeeper, whose
 * Load after a scene change shows what was saved. Tests that call QuietLevel before Spawn then
 * judge damage and animations only on the mobs they placed.
 */
using UnityEngine;
using Xunit;

/// <summary>A level plays: HUD, waves, attacks on the tower, loss, pause, first sightings and tutorials.</summary>
public class LevelTests : GameTest
{
	[Fact]
	public void TheGameWindowShowsStarsMobsLeftAndTheTowerBar()
	{
		// Level 2 opens with 0 stars, 12 mobs on the counter and a full tower bar; sliderValue is
		// a 0 to 1 fraction.
		PlayLevel(2);

		Assert.Equal("0", Text("Menu/Labels/Stars/HP"));
		Assert.Equal("12", Text("Menu/Labels/Mobs/HP"));
		Assert.Equal(1f, GameObject.Find("TowerHP/HPBar").GetComponent<UISlider>().sliderValue);
	}

	[Fact]
	public void WavesSpawnTheirPacksTurnCameraAndPrincessAndTheCounterFalls()
	{
		PlayLevel(2);
		// After 9 seconds the first wave's five mobs are out and the camera still faces the
		// center.
		Engine.Run(9f);
		Assert.Equal(5, SpawnController.runtime.mobs.Count);
		Assert.Equal(CameraDirection.Center, CameraController.runtime.Direction);

		// Iterates over a copy, so the loop is unaffected if Damage changes the live list.
		foreach (BaseEnemy mob in SpawnController.runtime.mobs.ToArray()) mob.Damage(1000, MobDeath.None);
		// 12 mobs minus the 5 just killed leaves 7 on the counter.
		Assert.Equal("7", Text("Menu/Labels/Mobs/HP"));
		// Four more seconds bring the next wave from the left: the camera turns left, the princess
		// stands at x -8 and every mob on the field walks right.
		Engine.Run(4f);

		Assert.Equal(CameraDirection.Left, CameraController.runtime.Direction);
		// Precision 0 compares the values rounded to whole numbers.
		Assert.Equal(-8f, BasePrincess.runtime.transform.localPosition.x, 0);
		Assert.InRange(CameraController.runtime.transform.position.x, -65f, -45f);
		Assert.All(SpawnController.runtime.mobs, mob => Assert.Equal(MobDirection.Right, mob.direction));
	}

	[Fact]
	public void MobsKickShootAndExplodeAtTheTowerUntilTheLossPopup()
	{
		PlayLevel(2);
		QuietLevel();
		Life tower = GameObject.Find("Tower").GetComponent<Life>();
		UISlider bar = GameObject.Find("TowerHP/HPBar").GetComponent<UISlider>();

		// A zombie placed at x 50 facing left reaches the tower within 6 seconds and plays its
		// kick.
		BaseEnemy kicker = Spawn("Zombie", 50, MobDirection.Left);
		Engine.Run(6f);
		Assert.Equal(ZombieAnimations.Kick, kicker.GetAnimationState());
		Assert.True(tower.hitPoint < 100);
		// The bar shows hitPoint out of 100 to three decimals, e.g. 94 hit points gives 0.94.
		Assert.Equal(tower.hitPoint / 100f, bar.sliderValue, 3);

		float before = tower.hitPoint;
		// The ranged zombie starts at -60 facing right; it must stay left of -20 yet cost the
		// tower more than 2 hit points.
		BaseEnemy shooter = Spawn("Zombie2", -60, MobDirection.Right);
		Engine.Run(6f);
		Assert.True(shooter.transform.position.x < -20, "the shooter stops short of the tower");
		Assert.True(tower.hitPoint < before - 2);

		before = tower.hitPoint;
		// The Fatty blows itself up: it ends inactive and the tower loses at least 10.
		BaseEnemy kamikaze = Spawn("Fatty", 40, MobDirection.Left);
		Engine.Run(6f);
		Assert.False(kamikaze.gameObject.activeSelf);
		Assert.True(tower.hitPoint <= before - 10);

		// A kamikaze kicking one of the tower's colliders hurts the tower too.
		before = tower.hitPoint;
		kamikaze = Spawn("Fatty", 40, MobDirection.Left);
		// Kick is called directly on the first Hit child of the tower, so one frame yields exactly
		// 10 damage.
		kamikaze.Kick(tower.GetComponentInChildren<Hit>().transform);
		Engine.Frame();
		Assert.False(kamikaze.gameObject.activeSelf);
		Assert.Equal(before - 10, tower.hitPoint);

		// Damage equal to the remaining hitPoint takes the tower to zero; a frame later the Loss
		// popup is up and isInGame is false.
		tower.SetDamage(tower.hitPoint);
		Engine.Frame();
		Assert.NotNull(GameObject.Find("Loss"));
		Assert.False(MenuController.runtime.isInGame);
	}

	[Fact]
	public void TheLossPopupRestartsOrGoesBackToTheMapSaving()
	{
		Player player = PlayLevel(2);
		// 1000 damage exceeds any hit points the tower can have here, so the loss is certain.
		GameObject.Find("Tower").GetComponent<Life>().SetDamage(1000);
		Engine.Frame();
		// Restart first opens the difficulty screen (Complexity); Start then reloads the game
		// scene.
		player.Click("Restart_btn");
		Assert.NotNull(GameObject.Find("Complexity"));
		player.Click("Start_btn");
		Engine.Run(0.2f);
		Assert.Equal("game", Application.loadedLevelName);

		// Gold changed during play must survive the way back to the map: zeroing it and loading
		// reads 77 again.
		GlobalDataKeeper.goldAmount = 77;
		GameObject.Find("Tower").GetComponent<Life>().SetDamage(1000);
		Engine.Frame();
		player.Click("LevelSelect_btn");
		Engine.Run(0.2f);
		Assert.Equal("menu", Application.loadedLevelName);
		Assert.NotNull(GameObject.Find("LevelSelect"));
		GlobalDataKeeper.goldAmount = 0;
		GlobalDataKeeper.Load();
		Assert.Equal(77, GlobalDataKeeper.goldAmount);
	}

	[Fact]
	public void PauseStopsTimeTogglesSoundAndContinuesThroughPauseOff()
	{
		Player player = PlayLevel(2);
		player.Click("Menu_btn");
		// Time stops as soon as Menu_btn is clicked.
		Assert.Equal(0f, Time.timeScale);
		// The pause panel slides down onto the screen before its buttons can be tapped.
		Engine.Run(0.5f);
		player.Click("Music_Chbox");
		Assert.False(GlobalDataKeeper.music);
		Assert.Equal("Off", Text("CheckMusic"));

		// Continue leaves Pause in the scene while it slides away; half a second later it is gone
		// and time runs at 1.
		player.Click("Continue_btn");
		Assert.NotNull(GameObject.Find("Pause"));
		Engine.Run(0.5f);
		Assert.Null(GameObject.Find("Pause"));
		Assert.Equal(1f, Time.timeScale);

		// Escape opens the same pause panel.
		player.Key("Escape");
		Assert.NotNull(GameObject.Find("Pause"));
		Engine.Run(0.5f);
		// Restart from pause removes Pause while the Game object stays.
		player.Click("Restart_btn");
		Assert.Null(GameObject.Find("Pause"));
		Assert.NotNull(GameObject.Find("Game"));

		player.Click("Menu_btn");
		// Set while paused, kills must be saved on the way back to the menu, like gold in the loss
		// test.
		GlobalDataKeeper.kills = 5;
		Engine.Run(0.5f);
		player.Click("LevelSelect_btn");
		Engine.Run(0.2f);
		Assert.Equal("menu", Application.loadedLevelName);
		GlobalDataKeeper.kills = 0;
		GlobalDataKeeper.Load();
		Assert.Equal(5, GlobalDataKeeper.kills);
	}

	[Fact]
	public void AMobSeenForTheFirstTimeOpensItsPopupUntilOk()
	{
		Player player = PlayLevel(2);
		// Removing Fast from newMob marks it unseen; the popup pauses time, names it Skeleton, and
		// Ok resumes time and records Fast again.
		GlobalDataKeeper.newMob.Remove("Fast");
		QuietLevel();
		Spawn("Fast", 110, MobDirection.Left);
		Engine.Run(3f);

		Assert.Equal(0f, Time.timeScale);
		Assert.Equal("Skeleton", Text("NewMob/TweenObject/LabelMobName"));
		player.Click("btn_Ok");
		Assert.Null(GameObject.Find("NewMob"));
		Assert.Equal(1f, Time.timeScale);
		Assert.Contains("Fast", GlobalDataKeeper.newMob);
	}

	[Fact]
	public void TheFirstLevelsTutorialPopupsOpenAndAdvance()
	{
		// The comic is skipped and Zombie marked seen, so entering level 1 from the campaign map
		// leads to the tutorial popups.
		GlobalDataKeeper.isFirstTimeLaunched = false;
		GlobalDataKeeper.newMob.Add("Zombie");
		GlobalDataKeeper.Save();
		Player player = StartGame();
		player.Click("Company_btn");
		// "1" is the level 1 button on the map.
		player.Click("1");
		Engine.Run(1.2f);
		Assert.NotNull(GameObject.Find("TutorialGame/TowerDamage"));
		// The first weapon button is not shown during the first tutorial step; the check also
		// passes when GameContainer is absent.
		Assert.False(GameObject.Find("GameContainer") != null && GameContainer.runtime.weaponBtn[0].activeSelf);
		player.Click("Close_btn");
		// Each Close advances TutorialProgress: TowerDamage, DamageZombies, then after 20 seconds
		// WeaponUsing with the weapon button shown, and finally WeaponUpgrade with time running.
		Assert.Equal(Tutorial.TutorialProgress.DamageZombies, GlobalDataKeeper.TutorialProgress);

		Engine.Run(3f);
		Assert.NotNull(GameObject.Find("TutorialGame/DamageZombies"));
		player.Click("Close_btn");
		Engine.Run(20f);
		Assert.NotNull(GameObject.Find("TutorialGame/WeaponUsing"));
		Assert.True(GameContainer.runtime.weaponBtn[0].activeSelf);
		player.Click("Close_btn");
		Assert.Equal(Tutorial.TutorialProgress.WeaponUpgrade, GlobalDataKeeper.TutorialProgress);
		Assert.Equal(1f, Time.timeScale);
	}
}
