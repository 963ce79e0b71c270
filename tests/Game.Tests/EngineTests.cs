using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>The engine stand-in's physics, animation and touches, through the game's own scripts.</summary>
public class EngineTests : GameTest
{
	[Fact]
	public void AThrownMobLandingHardOnTheFloorTakesFallDamageAndGetsUp()
	{
		PlayLevel(2);
		QuietLevel();
		BaseEnemy mob = Spawn("Zombie", 60, MobDirection.Left);
		Engine.Run(1.6f);
		Assert.Equal(ZombieAnimations.Walk, mob.GetAnimationState());
		Life life = mob.GetComponent<Life>();
		float before = life.hitPoint;

		mob.transform.position = new Vector3(40, 40, mob.transform.position.z);
		mob.rigidbody.useGravity = true;
		mob.dropCount = 3;
		mob.ChoseAnimation(ZombieAnimations.Fly);
		Engine.Run(1.5f);

		Assert.Equal(before - (1 + 2 * mob.dropModifier), life.hitPoint, 3);
		Assert.Equal(0, mob.dropCount);
		Assert.InRange(mob.transform.position.y, -7.5f, -6f);
		Engine.Run(0.6f);
		Assert.Equal(ZombieAnimations.Walk, mob.GetAnimationState());
	}

	[Fact]
	public void TheAttackTriggerListsAMobThatWalksIntoIt()
	{
		PlayLevel(2);
		QuietLevel();
		BaseEnemy mob = Spawn("Zombie", 110, MobDirection.Left);
		Engine.Run(0.5f);
		Assert.False(AttackController.runtime.targetList.ContainsKey(MobDirection.Left) && AttackController.runtime.targetList[MobDirection.Left].Contains(mob.gameObject));

		Engine.Run(5f);
		Assert.Contains(mob.gameObject, AttackController.runtime.targetList[MobDirection.Left]);
	}

	[Fact]
	public void ThePrincessShootClipsEventsDriveTheAttackController()
	{
		PlayLevel(2);
		QuietLevel();
		BaseEnemy mob = Spawn("Armored2", 40, MobDirection.Left);
		Engine.Run(0.5f);

		AttackController.runtime.Shoot(GunType.Revolver);
		Engine.Run(0.2f);
		Assert.Equal("Gun_Revolver", AttackController.runtime.curWeapon.name);
		Assert.Equal(16f, mob.GetComponent<Life>().hitPoint);
		Engine.Run(0.25f);
		Assert.Equal(16 - UpgradeController.GunItem[0].damage[0], mob.GetComponent<Life>().hitPoint, 3);
		Engine.Run(1f);
		Assert.True(AttackController.runtime.curWeapon == null);
		Assert.True(AttackController.runtime.reloadTime[(int)GunType.Revolver] > 0);
	}

	[Fact]
	public void TheTouchControllerRaisesEventsForATap()
	{
		Player player = PlayLevel(2);
		List<string> seen = new List<string>();
		SingleTouchController.runtime.event_touchBegin += (sender, e) => seen.Add("begin " + e.curTouchPos);
		SingleTouchController.runtime.event_touchEnded += (sender, e) => seen.Add("end " + e.beginTouchPos);

		player.Touch(300, 200);

		Assert.Equal(new[] { "begin (300.0, 200.0)", "end (300.0, 200.0)" }, seen);
	}
}
