/*
 * Tests launch each super weapon on a quieted level and measure its effect on mobs placed for the
 * test, mostly Armored2 with 16 hit points, or on the tower and Time.timeScale. Launcher returns
 * SuperWeaponController.runtime and Hp reads a mob's Life.hitPoint. The first test takes the full
 * pickup path, a dying isSW mob's drop tapped into a button; the others call LaunchSW directly,
 * some after setting the weapon's upgrade level.
 */
using UnityEngine;
using Xunit;

/// <summary>Each super weapon, launched through SuperWeaponController with its prefab.</summary>
public class SuperWeaponTests : GameTest
{
	static SuperWeaponController Launcher()
	{
		return SuperWeaponController.runtime;
	}

	static float Hp(BaseEnemy mob) { return mob.GetComponent<Life>().hitPoint; }

	[Fact]
	public void APickupFillsAButtonAndTheCobbleFallsOnTheDensestGroup()
	{
		Player player = PlayLevel(4);
		QuietLevel();
		Spawn("Armored2", 110, MobDirection.Left);
		BaseEnemy carrier = Spawn("Zombie", -60, MobDirection.Right);
		// An isSW mob drops a pickup when it dies; touching it loads the Cobble into WeaponBtn_1.
		carrier.isSW = true;
		Engine.Run(0.3f);
		carrier.Damage(100, true, true, false);
		Engine.Run(1.5f);
		GameObject pickup = GameObject.Find("SuperWeapon");
		Vector3 at = Camera.main.WorldToScreenPoint(pickup.transform.position);
		player.Touch(at.x, at.y);
		BaseButton button = GameObject.Find("WeaponBtn_1").GetComponent<BaseButton>();
		Assert.True(button.enabled);
		Assert.Equal("Cobble", button.pictureSprite.spriteName);

		// Three mobs 2 units apart make the densest group.
		BaseEnemy[] group = { Spawn("Armored2", -50, MobDirection.Right), Spawn("Armored2", -52, MobDirection.Right), Spawn("Armored2", -54, MobDirection.Right) };
		// Away from the group, and not under the super weapon button, where a tap would grab it.
		BaseEnemy lone = Spawn("Armored2", 30, MobDirection.Left);
		Engine.Run(0.5f);
		player.Click("WeaponBtn_1");
		Assert.False(button.enabled);
		Engine.Run(1.5f);

		// Each grouped mob is hurt by the falling cobble while the lone mob keeps all 16.
		Assert.All(group, mob => Assert.True(Hp(mob) < 16));
		Assert.Equal(16f, Hp(lone));
	}

	[Fact]
	public void MinesArePlantedByLevelAndBlowUpUnderAMob()
	{
		PlayLevel(14);
		QuietLevel();
		// At upgrade 2 the mine launch plants two mines.
		UpgradeController.UpgradeStatus["Mine"] = 2;
		Launcher().LaunchSW(SuperWeapons.Mine);
		Mine[] mines = (Mine[])Object.FindObjectsOfType(typeof(Mine));
		Assert.Equal(2, mines.Length);

		// The mob starts 25 units beyond the outer mine, faces it and shares its z, so it walks
		// over it.
		Mine outer = Mathf.Abs(mines[0].transform.position.x) > Mathf.Abs(mines[1].transform.position.x) ? mines[0] : mines[1];
		float side = outer.transform.position.x > 0 ? 1 : -1;
		BaseEnemy mob = Spawn("Armored2", outer.transform.position.x + side * 25, side > 0 ? MobDirection.Left : MobDirection.Right);
		mob.transform.position = new Vector3(mob.transform.position.x, mob.transform.position.y, outer.transform.position.z);
		Engine.Run(5f);
		Assert.True(outer == null);
		Assert.True(Hp(mob) < 16);
	}

	[Fact]
	public void LightningStrikesTheMobsThatWalkUnderIt()
	{
		PlayLevel(16);
		QuietLevel();
		UpgradeController.UpgradeStatus["Lightning"] = 2;
		BaseEnemy mob = Spawn("Armored2", -50, MobDirection.Right);
		Launcher().LaunchSW(SuperWeapons.Lightning);
		Engine.Run(3f);
		// Expected hit points are 16 minus SWItem[2].damage[2], to three decimals.
		Assert.Equal(16 - UpgradeController.SWItem[2].damage[2], Hp(mob), 3);
	}

	[Fact]
	public void TheAirstrikeCrossesAndItsBombsExplodeOnTheFloor()
	{
		PlayLevel(19);
		QuietLevel();
		BaseEnemy mob = Spawn("Armored2", 0, MobDirection.Right);
		// Placed at y -7, z -10, on the floor where the bombs explode.
		mob.transform.position = new Vector3(-30, -7, -10);
		Launcher().LaunchSW(SuperWeapons.Airstrike);
		GameObject plane = GameObject.Find("Airstrike");
		Assert.NotNull(plane);
		Engine.Run(4f);
		Assert.True(plane == null);
		Assert.True(Hp(mob) < 16);
	}

	[Fact]
	public void SlowHalvesTimeForItsDuration()
	{
		PlayLevel(10);
		QuietLevel();
		Launcher().LaunchSW(SuperWeapons.Slow);
		// Time halves at once and is still 0.5 after 9.5 seconds of Engine.Run; one second later
		// it is 1 and Slow is gone.
		Assert.Equal(0.5f, Time.timeScale);
		Assert.NotNull(GameObject.Find("Slow"));
		Engine.Run(9.5f);
		Assert.Equal(0.5f, Time.timeScale);
		Engine.Run(1f);
		Assert.Equal(1f, Time.timeScale);
		Assert.Null(GameObject.Find("Slow"));
	}

	[Fact]
	public void FreezeStopsEveryMobUntilAHitBreaksItOrItMeltsAndKills()
	{
		PlayLevel(21);
		QuietLevel();
		BaseEnemy a = Spawn("Armored2", -60, MobDirection.Right);
		BaseEnemy b = Spawn("Armored2", 60, MobDirection.Left);
		Engine.Run(1.6f);
		// LaunchSW reports true on launch; half a second later both mobs are frozen and a stays
		// put to two decimals.
		Assert.True(Launcher().LaunchSW(SuperWeapons.Freeze));
		Engine.Run(0.5f);
		Assert.True(a.isFreezed && b.isFreezed);
		float x = a.transform.position.x;
		Engine.Run(1f);
		Assert.Equal(x, a.transform.position.x, 2);

		// A 1-point hit breaks b's freeze without costing it hit points.
		b.Damage(1, true);
		Assert.False(b.isFreezed);
		Assert.Equal(16f, Hp(b));
		int quantity = SpawnController.runtime.quantityActive;
		// Up to 200 frames for the freeze to melt and kill a.
		for (int i = 0; i < 200 && !a.isDeath; i++) Engine.Frame();
		// The three mobs the freeze held (b's breaks but still melts) leave the count as they die.
		Assert.True(a.isDeath);
		Assert.Equal(quantity - 3, SpawnController.runtime.quantityActive);
	}

	[Fact]
	public void TheWallPushesMobsBackAndFallsAtZeroHitPointsAndTheMobsWalkOn()
	{
		PlayLevel(6);
		QuietLevel();
		UpgradeController.UpgradeStatus["Wall"] = 2;
		Launcher().LaunchSW(SuperWeapons.Wall);
		BaseTower stone = GameObject.Find("Wall/Stone").GetComponent<BaseTower>();
		// At upgrade 2 the stone has 35 hit points.
		Assert.Equal(35f, stone.GetComponent<Life>().hitPoint);
		float side = stone.transform.position.x > 0 ? 1 : -1;
		// The mob starts 25 units beyond the stone facing it; after 150 frames it is still more
		// than 5 units away.
		BaseEnemy mob = Spawn("Armored2", stone.transform.position.x + side * 25, side > 0 ? MobDirection.Left : MobDirection.Right);
		float closest = 1000;
		for (int i = 0; i < 150; i++)
		{
			Engine.Frame();
			closest = System.Math.Min(closest, Mathf.Abs(mob.transform.position.x - stone.transform.position.x));
		}
		Assert.True(Mathf.Abs(mob.transform.position.x - stone.transform.position.x) > 5);

		// 40 damage exceeds the stone's 35; a frame later Wall is gone and the mob moves over 2
		// units closer to the center within a second.
		stone.Damage(40f);
		Engine.Frame();
		Assert.Null(GameObject.Find("Wall"));
		float x = mob.transform.position.x;
		Engine.Run(1f);
		Assert.True(Mathf.Abs(mob.transform.position.x) < Mathf.Abs(x) - 2);
	}

	[Fact]
	public void RepairHealsTheTower()
	{
		PlayLevel(13);
		QuietLevel();
		Life tower = GameObject.Find("Tower").GetComponent<Life>();
		// From 50 damage, 8 seconds of repair leave the tower at 80 to one decimal, and the Repair
		// object is gone.
		tower.SetDamage(50);
		Launcher().LaunchSW(SuperWeapons.Repair);
		Engine.Run(8f);
		Assert.Equal(80f, tower.hitPoint, 1);
		Assert.Null(GameObject.Find("Repair"));
	}
}
