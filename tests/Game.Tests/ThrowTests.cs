/*
 * Each test starts a level or the main menu, spawns mobs, then steps the game frame by frame
 * through Engine or Player while feeding touches, and finally asserts on mob state, physics,
 * counters and spawned objects. WalkingZombie is the shared setup for the drag tests, and OnScreen
 * turns a mob into a screen point for touches. When touches are set by hand, a touch must begin on
 * the mob before it moves or ends, and Engine.Frame must run after each change.
 */
using UnityEngine;
using Xunit;

/// <summary>Dragging and throwing mobs, the special mobs, and the main menu's walking mobs.</summary>
public class ThrowTests : GameTest
{
	static Vector3 OnScreen(BaseEnemy mob)
	{
		// The point sits 7 units above the mob's pivot, on its body; the ceiling test uses 15 for
		// the head.
		return Camera.main.WorldToScreenPoint(mob.transform.position + new Vector3(0, 7, 0));
	}

	/// <summary>Level 2 with only a zombie walking right from x, and an armored mob far off that keeps the level going.</summary>
	static BaseEnemy WalkingZombie(float x, out Player player)
	{
		player = PlayLevel(2);
		QuietLevel();
		Spawn("Armored2", 100, MobDirection.Left);
		BaseEnemy mob = Spawn("Zombie", x, MobDirection.Right);
		// The 1.6 seconds let the spawned mobs walk before any touch, so positions are read after
		// this.
		Engine.Run(1.6f);
		return mob;
	}

	[Fact]
	public void ADraggedMobIsLiftedThrownBouncesOffTheWallAndLandsHurt()
	{
		Player player;
		BaseEnemy mob = WalkingZombie(-40, out player);
		Vector3 at = OnScreen(mob);

		// fingerId defaults to 0, the same finger that later throws the mob.
		Engine.SetTouches(new Touch { position = at, phase = TouchPhase.Began });
		Engine.Frame();
		Assert.True(mob.isDraging && mob.rigidbody.isKinematic);
		Assert.Equal(ZombieAnimations.Drag, mob.GetAnimationState());
		Engine.SetTouches(new Touch { position = at, phase = TouchPhase.Stationary });
		Engine.Frame();
		Assert.Equal(ZombieAnimations.Hold, mob.GetAnimationState());

		// A second finger on the held mob takes nothing: its move and release leave the mob held.
		Touch held = new Touch { position = at, phase = TouchPhase.Stationary };
		Engine.SetTouches(held, new Touch { fingerId = 1, position = at, phase = TouchPhase.Began });
		Engine.Frame();
		Engine.SetTouches(held, new Touch { fingerId = 1, position = at + new Vector3(100, 0, 0), deltaPosition = new Vector2(100, 0), phase = TouchPhase.Moved });
		Engine.Frame();
		Engine.SetTouches(held, new Touch { fingerId = 1, position = at + new Vector3(100, 0, 0), phase = TouchPhase.Ended });
		Engine.Frame();
		Assert.True(mob.isDraging);
		// With 0 decimals of precision, the mob's screen x must round to where it was grabbed, so
		// the second finger's 100-pixel move did not carry it.
		Assert.Equal(at.x, OnScreen(mob).x, 0);

		// The holding finger goes on to throw it.
		for (int i = 1; i <= 10; i++)
		{
			// Ten steps of (-15, 20) end at (-150, 200), the same point where the release below
			// happens.
			Engine.SetTouches(new Touch { position = at + new Vector3(-15 * i, 20 * i, 0), deltaPosition = new Vector2(-15, 20), phase = TouchPhase.Moved });
			Engine.Frame();
		}
		Engine.SetTouches(new Touch { position = at + new Vector3(-150, 200, 0), phase = TouchPhase.Ended });
		Engine.Frame();
		// Two frames pass after the release before the thrown state, animation and velocity are
		// checked.
		Engine.Frame();
		Assert.True(LevelDataKeeper.isThrowed);
		Assert.Equal(1, mob.dropCount);
		Assert.Equal(ZombieAnimations.Fly, mob.GetAnimationState());
		Assert.True(mob.rigidbody.velocity.y > 0);
		float hp = mob.GetComponent<Life>().hitPoint;

		bool bounced = false;
		// The loop stops once vertical velocity reaches zero, meaning the mob has landed, or after
		// 90 frames. Any frame with a positive x velocity counts as the bounce.
		for (int i = 0; i < 90 && mob.rigidbody.velocity.y != 0; i++)
		{
			Engine.Frame();
			bounced |= mob.rigidbody.velocity.x > 0;
		}
		Assert.True(bounced, "the mob bounced off the right wall");
		Assert.True(mob.transform.position.x > BorderChange.runtime.rightWall.position.x);
		Assert.True(mob.GetComponent<Life>().hitPoint < hp);
		// dropCount was 1 during the flight and is back to 0 after landing.
		Assert.Equal(0, mob.dropCount);
	}

	[Fact]
	public void AMobLetGoAtTheTopEdgeOfTheScreenFallsBackBelowTheCeiling()
	{
		Player player;
		BaseEnemy mob = WalkingZombie(-40, out player);
		// The front row, where the top edge is lowest; held by the head, the zombie's middle comes
		// nearest the ceiling.
		mob.transform.position = new Vector3(mob.transform.position.x, mob.transform.position.y, -22);
		Vector3 head = Camera.main.WorldToScreenPoint(mob.transform.position + new Vector3(0, 15, 0));

		player.Drag(head.x, head.y, head.x, Screen.height);
		Engine.Run(3f);
		Assert.True(mob.collider.bounds.max.y < BorderChange.runtime.upWall.collider.bounds.min.y);
		// The y position is compared to 0 decimals, so it must round to -7. That is the ground
		// height the jumper test also lands in (-7.5 to -6).
		Assert.Equal(-7f, mob.transform.position.y, 0);
		Assert.Equal(-22f, mob.transform.position.z);
	}

	[Fact]
	public void AMobDraggedIntoTheTowerIsDroppedWithoutAFling()
	{
		Player player;
		BaseEnemy mob = WalkingZombie(-40, out player);
		Vector3 at = OnScreen(mob);

		// The drag ends at the screen x of the world origin.
		player.Drag(at.x, at.y, Camera.main.WorldToScreenPoint(Vector3.zero).x, at.y + 30);
		Assert.False(mob.isDraging);
		Assert.True(mob.transform.position.x < -14);
		Assert.Equal(0f, mob.rigidbody.velocity.x, 1);
	}

	[Fact]
	public void ThrowingOneMobFiveTimesInTheAirCountsTheDrops()
	{
		Player player;
		BaseEnemy mob = WalkingZombie(-20, out player);

		for (int i = 0; i < 5; i++)
		{
			Vector3 at = OnScreen(mob);
			// The mob's screen position is read again before every throw. Throw 0 goes 180 pixels
			// left, throw 1 goes right, and so on.
			player.Drag(at.x, at.y, at.x + (i % 2 == 0 ? -180 : 180), at.y + 40);
		}

		Assert.Equal(5, mob.dropCount);
		Assert.True(AchivmentsController.runtime.achByName["Drop_one_5"].achComplete);
		// Five drops of one mob still give a juggleCount of 1.
		Assert.Equal(1, DragController.runtime.juggleCount);
	}

	[Fact]
	public void FlyersKeepAboveTheGroundDiggersDigAndSurfaceJumpersJumpAndLand()
	{
		PlayLevel(2);
		QuietLevel();
		BaseEnemy flyer = Spawn("Fast2", 70, MobDirection.Left);
		BaseEnemy digger = Spawn("Armored", -75, MobDirection.Right);
		BaseEnemy jumper = Spawn("Fatty2", 115, MobDirection.Left);
		// Both values start as sentinels. landed only tracks after the jumper has been above y 0,
		// so it holds the lowest point after the jump.
		float highest = -100, landed = 100;
		for (int i = 0; i < 120; i++)
		{
			Engine.Frame();
			highest = System.Math.Max(highest, jumper.transform.position.y);
			if (highest > 0) landed = System.Math.Min(landed, jumper.transform.position.y);
		}

		Assert.Equal(10f, flyer.transform.position.y, 1);
		Assert.True(digger.transform.position.y < -10);
		Assert.NotNull(GameObject.Find("Ditch(Clone)"));
		Assert.True(highest > 0, "the jumper jumped");
		Assert.InRange(landed, -7.5f, -6f);
		Assert.True(jumper.transform.position.x < 75);

		// Twelve more seconds let the digger finish and come back up with its collider on.
		Engine.Run(12f);
		Assert.False(digger.isDiggering);
		Assert.InRange(digger.transform.position.y, -8f, -6f);
		Assert.True(digger.collider.enabled);
	}

	[Fact]
	public void AVampiresGraveDiesToThreeTapsOrRaisesTheVampireWhoseRoarBlindsTheDragon()
	{
		GlobalDataKeeper.newStuff.Add("Fire");
		GlobalDataKeeper.openLevel = 3;
		Player player = PlayLevel(3, "Fire");
		QuietLevel();
		Spawn("Armored2", 100, MobDirection.Left);
		BaseEnemy vampire = Spawn("Vampire", -30, MobDirection.Right);
		Engine.Run(0.5f);
		// This damage turns the vampire into the grave named "rip" that is looked up 2.5 seconds
		// later.
		vampire.Damage(100, true, true, false);
		Engine.Run(2.5f);
		Grave grave = GameObject.Find("rip").GetComponent<Grave>();
		Vector3 at = Camera.main.WorldToScreenPoint(grave.transform.position);
		// The count is read before the taps, so destroying the grave must lower it by exactly one.
		int quantity = SpawnController.runtime.quantityActive;
		for (int i = 0; i < 3; i++) player.Touch(at.x, at.y);
		// Unity's overloaded equality makes a destroyed object compare equal to null.
		Assert.True(grave == null);
		Assert.Equal(quantity - 1, SpawnController.runtime.quantityActive);

		BasePet pet = BasePet.runtime;
		vampire = Spawn("Vampire", -70, MobDirection.Right);
		Engine.Run(2.5f);
		vampire.Damage(100, true, true, false);
		Engine.Run(2.2f);
		grave = GameObject.Find("rip").GetComponent<Grave>();
		Engine.Run(4.5f);
		// The pet is moved onto the grave's x so that the risen vampire acts on it within 0.6
		// seconds.
		pet.transform.position = new Vector3(grave.transform.position.x, pet.transform.position.y, pet.transform.position.z);
		Engine.Run(0.6f);
		Assert.True(vampire.gameObject.activeSelf && !vampire.isDeath);
		Assert.False(pet.collider.enabled);
		Assert.True(pet.blindEffect.gameObject.activeSelf);
		Assert.NotNull(GameObject.Find("VampireDebuff(Clone)"));
	}

	[Fact]
	public void TheMainMenusMobsWalkAcrossAndSendUpHearts()
	{
		StartGame();
		Engine.Run(3f);
		Transform mobs = GameObject.Find("MenuMobs").transform;
		Assert.True(mobs.childCount > 0);
		Transform first = mobs.GetChild(0);
		float x = first.localPosition.x;
		Engine.Run(1f);
		Assert.True(first.localPosition.x < x);

		// The loop polls for up to 60 seconds, one second at a time, and stops as soon as a heart
		// exists.
		for (int i = 0; i < 60 && GameObject.Find("Heart(Clone)") == null; i++) Engine.Run(1f);
		Assert.NotNull(GameObject.Find("Heart(Clone)"));
	}
}
