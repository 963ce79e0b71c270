/*
 * Drives a dragon pet through level 3 on the test engine. The Dragon helper owns and selects a pet
 * type, starts the level and clears its first wave, so only mobs a test spawns are in play. Tests
 * then run engine time to watch the pet charge, aim it by a drag from its screen position or call
 * StartAttack directly, and read the effects off the mob's Life, flags and children.
 */
using UnityEngine;
using Xunit;

/// <summary>The dragon pet: roaming, charging, aimed breath, its tutorial and blinding.</summary>
public class DragonTests : GameTest
{
	/// <summary>
	/// Adding the type to newStuff makes it owned, and openLevel 3 lets PlayLevel pick level 3 from
	/// the map.
	/// </summary>
	static BasePet Dragon(string type)
	{
		GlobalDataKeeper.newStuff.Add(type);
		GlobalDataKeeper.openLevel = 3;
		PlayLevel(3, type);
		QuietLevel();
		return BasePet.runtime;
	}

	[Fact]
	public void TheDragonRoamsItsSidesPointsAndChargesUp()
	{
		BasePet pet = Dragon("Fire");
		Assert.Equal(PetPointStorage.runtime.centerPositionPoints, pet.curentPositionPoints);
		bool arrived = false;
		// Allows up to 300 frames for the pet to come within sqrt(2) of a center point, which
		// sqrMagnitude <= 2 tests without a square root.
		for (int i = 0; i < 300 && !arrived; i++)
		{
			Engine.Frame();
			arrived = PetPointStorage.runtime.centerPositionPoints.Exists(p => (p - pet.transform.position).sqrMagnitude <= 2);
		}
		Assert.True(arrived);
		Assert.False(pet.canAttack);
		Engine.Run(6f);
		Assert.True(pet.canAttack);
		Assert.True(pet.animation.IsPlaying("flyblow"));

		CameraController.runtime.Direction = CameraDirection.Left;
		Assert.Equal(PetPointStorage.runtime.leftPositionPoints, pet.curentPositionPoints);
		// It flies to the new side at four times its speed.
		Vector3 at = pet.transform.position;
		Engine.Frame();
		// The last argument is decimal precision, so the step only has to match to two places.
		Assert.Equal(4 * pet.moveSpeed * Time.deltaTime, (pet.transform.position - at).magnitude, 2);
	}

	[Fact]
	public void AimingTheChargedDragonByTouchSendsItsBreathOnTheMob()
	{
		BasePet pet = Dragon("Fire");
		Player player = new Player(System.IO.TextWriter.Null);
		BaseEnemy mob = Spawn("Armored2", -50, MobDirection.Right);
		Engine.Run(11f);
		Assert.True(pet.canAttack);

		Vector3 from = Camera.main.WorldToScreenPoint(pet.transform.position);
		// The breath goes half as far again as the finger from the dragon.
		float x = pet.transform.position.x + (mob.transform.position.x - pet.transform.position.x) / 1.5f;
		Vector3 to = Camera.main.WorldToScreenPoint(new Vector3(x, mob.transform.position.y, -10));
		player.Drag(from.x, from.y, to.x, to.y);
		Assert.False(pet.canAttack);
		Assert.Equal(mob.transform.position.x, pet.aim.targetPoint.x, 0);
		Engine.Run(1f);

		Assert.True(mob.GetComponent<Life>().hitPoint <= 16 - UpgradeController.DragonItem[0].damage[0]);
		Assert.True(mob.isAfterExplode);
	}

	[Fact]
	public void TheIceDragonsBreathFreezesTheMobsItHits()
	{
		BasePet pet = Dragon("Ice");
		BaseEnemy mob = Spawn("Armored2", -50, MobDirection.Right);
		// Here StartAttack is called directly after 1.6 s, with no touch aim.
		Engine.Run(1.6f);
		pet.StartAttack(mob.transform.position);
		Engine.Run(1f);
		Assert.True(mob.isFreezed);
		Assert.NotNull(mob.transform.Find("Freeze"));
	}

	[Fact]
	public void ThePoisonDragonsBreathPoisonsTheMobsItHits()
	{
		BasePet pet = Dragon("Poison");
		BaseEnemy mob = Spawn("Armored2", -50, MobDirection.Right);
		Engine.Run(1.6f);
		pet.StartAttack(mob.transform.position);
		Engine.Run(1f);
		Assert.True(mob.isPoisoned);
		float hp = mob.GetComponent<Life>().hitPoint;
		Engine.Run(2f);
		Assert.True(mob.GetComponent<Life>().hitPoint < hp);
	}

	[Fact]
	public void TheDragonTutorialPopsUpWhenItFirstChargesAndBlindingPassesAfterAWhile()
	{
		BasePet pet = Dragon("Fire");
		GlobalDataKeeper.TutorialProgress = Tutorial.TutorialProgress.DragonUsing;
		Engine.Run(11f);
		Assert.Equal(0f, Time.timeScale);
		Assert.NotNull(GameObject.Find("TutorialGame/DragonUsing"));
		Engine.Run(1.2f);
		new Player(System.IO.TextWriter.Null).Click("Close_btn");
		Assert.Equal(Tutorial.TutorialProgress.WeaponSelection, GlobalDataKeeper.TutorialProgress);

		// Debuff blinds the pet: its collider goes off and the blind effect shows, and both are
		// back to normal 5.5 s later.
		pet.Debuff();
		Assert.False(pet.collider.enabled);
		Assert.True(pet.blindEffect.gameObject.activeSelf);
		Engine.Run(5.5f);
		Assert.True(pet.collider.enabled);
		Assert.False(pet.blindEffect.gameObject.activeSelf);
	}
}
