using UnityEngine;

/// <summary> This script manage the child of ZombieMob which manage animations events. Those
/// function are only meant to be use with animations in order to call others functions. 
/// </summary>
public class ZombieAnimEventController : BaseObject
{
	private BaseEnemy mob;

	/// <summary>
	/// Runs at Start, so an animation event fired before then finds mob still null.
	/// </summary>
	private void Start()
	{
		// Requires this object to sit directly under the enemy; with no parent or no BaseEnemy
		// there, every relay below throws.
		mob = transform.parent.GetComponent<BaseEnemy>();
	}

	/// <summary> Function meant to be use by Animation Events.</summary>
	private void Hold()
	{
		mob.ChoseAnimation(ZombieAnimations.Hold);
	}
	/// <summary> Function meant to be use by Animation Events.</summary>
	private void Up()
	{
		mob.Up();
	}
	/// <summary> Function meant to be use by Animation Events.</summary>
	private void Jump()
	{
		mob.Jump();
	}
	/// <summary> Function meant to be use by Animation Events.</summary>
	private void Debuff()
	{
		// Goes to the shared pet instance rather than this enemy, so it needs BasePet.runtime set
		// when the event fires.
		BasePet.runtime.Debuff();
	}
	/// <summary> Function meant to be use by Animation Events.</summary>
	private void DebuffEnded()
	{
		mob.DebuffEnded(true);
	}
	/// <summary> Function meant to be use by Animation Events.</summary>
	private void Land()
	{
		mob.Land();
	}
	/// <summary> Function meant to be use by Animation Events.</summary>
	private void StartJumping()
	{
		mob.StartJumping();
	}
	/// <summary> Function meant to be use by Animation Events.</summary>
	private void Go()
	{
		mob.Go();
	}
	/// <summary> Function meant to be use by Animation Events.</summary>
	private void Kick()
	{
		// Looks up Attack twice; enemies without one ignore the kick instead of throwing.
		if(mob.GetComponent<Attack>() != null)
			mob.GetComponent<Attack>().Kick();
	}
}
