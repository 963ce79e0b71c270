/*
 * Gun firing logic. It picks a target from AttackController's shared targetList, keyed by
 * MobDirection, and from its curDirection. DoShot tries the current side, then the other side, and
 * fires with no target when neither yields a mob. GetTarget walks one side's list, moves mobs
 * facing the other way to the opposite list and fires at the first live mob. Shot with an enemy
 * shows the aim line, spawns the hit effect, deals damage and knocks the mob back. Shot without
 * one only plays the muzzle effects.
 */
using UnityEngine;
using System.Collections.Generic;
public class BaseGun : BaseObject 
{
	public float range;
	public float damage;
	public GameObject bullet;
	public GameObject[] effects;
	public GameObject mobEffect;
	public float delay;
	public float reloadTime;
	public Transform curBullet;

    public bool isSplash;
	public Transform aimPosition;

	private bool hadShot;

    public void DoShot()
	{
		hadShot = false;

		// With neither side in the list there is nothing to aim at, so the shot fires empty and
		// curDirection becomes Last.
		if( AttackController.runtime.targetList.ContainsKey(MobDirection.Left) == false && AttackController.runtime.targetList.ContainsKey(MobDirection.Right) == false )
		{
			AttackController.runtime.curDirection = MobDirection.Last;		
			Shot();
			return;
		}

		// The side named by curDirection is searched first. curDirection moves to the other side
		// before that side is tried, so a hit there makes it the first side next time.
		if(AttackController.runtime.curDirection == MobDirection.Left)
		{
			hadShot = GetTarget(MobDirection.Left);

			if(hadShot) return;


			AttackController.runtime.curDirection = MobDirection.Right;
			hadShot = GetTarget(MobDirection.Right);
			if(hadShot) return;

			Shot();
			AttackController.runtime.curDirection = MobDirection.Last;
			return;
		}
		else if (AttackController.runtime.curDirection == MobDirection.Right)
		{
			hadShot = GetTarget(MobDirection.Right);

			if(hadShot) return;
			
			
			AttackController.runtime.curDirection = MobDirection.Left;
			hadShot = GetTarget(MobDirection.Left);
			if(hadShot) return;
			
			Shot();
			AttackController.runtime.curDirection = MobDirection.Last;
			return;
		}

		
		// This is reached only when curDirection is neither Left nor Right, such as Last after an
		// empty shot. Each key is tried in turn.
		foreach (MobDirection key in AttackController.runtime.targetList.Keys)
		{
			hadShot = GetTarget(key);
			if(hadShot) return;
		}
		
		
		if(!hadShot)
		{
			AttackController.runtime.curDirection = MobDirection.Last;		
			Shot();
		}
	}
	private bool GetTarget(MobDirection direction)
	{
		AttackController.runtime.SortTargetList();
		if(AttackController.runtime.targetList[direction].Count != 0)
		{
			for(int i = 0; i < AttackController.runtime.targetList[direction].Count; i++)
			{
				if(AttackController.runtime.targetList[direction][i].GetComponent<BaseEnemy>().isDiggering) continue;
				if(AttackController.runtime.targetList[direction][i].GetComponent<BaseEnemy>().direction != direction)
				{
					var curMob = AttackController.runtime.targetList[direction][i];
					// Removing from the list being walked shifts the later items down one place,
					// so index i is looked at again, now holding the next mob.
					AttackController.runtime.targetList[direction].Remove(curMob);
					if(direction == MobDirection.Left) AttackController.runtime.targetList[MobDirection.Right].Add(curMob);
					if(direction == MobDirection.Right) AttackController.runtime.targetList[MobDirection.Left].Add(curMob);
					i--;
					continue;
				}

				if(i == AttackController.runtime.targetList[direction].Count) return false;
				
				// The target is the first mob that is not digging, not dead and faces this side.
				// The whole AttackController object turns toward that side before firing.
				if(AttackController.runtime.targetList[direction][i].GetComponent<BaseEnemy>() != null && !AttackController.runtime.targetList[direction][i].GetComponent<BaseEnemy>().isDeath && AttackController.runtime.targetList[direction][i].GetComponent<BaseEnemy>().direction == direction)
				{
					if(direction == MobDirection.Right) AttackController.runtime.transform.rotation = Quaternion.Euler(0, -121, 0);
					else AttackController.runtime.transform.rotation = Quaternion.Euler(0, -242, 0);
					
					Shot(AttackController.runtime.targetList[direction][i].GetComponent<BaseEnemy>());
					return true;
				}
			}
		}
		
		return false;
	}
	public virtual void Shot(BaseEnemy enemy)
	{
        CreateEffect();


		if( enemy != null )
		{
			BasePrincess.runtime.aim.Show( aimPosition.position, enemy.shootPoint.position );

			CreateMobEffect(enemy.shootPoint.position);
            enemy.Damage(damage, true, true, false);
			enemy.rigidbody.isKinematic = false;
			enemy.rigidbody.WakeUp();
			// Flying and digging mobs are damaged and made non-kinematic but get no knockback.
			if(enemy.isFlying || enemy.isDiggering) return;
			if(!enemy.rigidbody.useGravity) enemy.rigidbody.useGravity = true;
			
			// The impulse is 150 sideways, away from the gun, plus 70 upward, so a mob left of the
			// gun is pushed further left.
			enemy.rigidbody.AddForce(new Vector3(150 * (transform.position.x > enemy.transform.position.x ? -1 : 1), 70, 0), ForceMode.Impulse);
				
        }
	}

	public virtual void Shot()
	{
        CreateEffect();
    }

    public void CreateEffect()
    {
        if (effects.Length != 0)
        {
            // Each effect is switched on and its first child's sprite animation is reset, so a
            // repeated shot replays it from the start.
            for (int i = 0; i < effects.Length; i++)
            {
                effects[i].SetActive(true);
                effects[i].transform.GetChild(0).GetComponent<UISpriteAnimation>().Reset();
        }
        }
    }

    public void CreateMobEffect(Vector3 targetPosition)
	{
		if(targetPosition.z != 0)
		{
			GameObject newObject = Instantiate(mobEffect) as GameObject;
			newObject.transform.position = targetPosition;
			// The effect turns about z by the atan of the slope in degrees. A gun at (0, 0) and a
			// target at (10, 10) give 45. Atan keeps the angle between −90 and 90 on either side.
			newObject.transform.rotation = Quaternion.Euler(0,0,Mathf.Atan((transform.position.y - targetPosition.y)/(transform.position.x - targetPosition.x))*180/Mathf.PI);
            if(isSplash) newObject.GetComponent<Splash>().damage = damage / 2;
			// The effect is destroyed after delay seconds unless it or a child has
			// DestroyEffectAfterAnimation.
			if(newObject.GetComponent<DestroyEffectAfterAnimation>() == null && newObject.GetComponentInChildren<DestroyEffectAfterAnimation>() == null) Destroy(newObject, delay);
		}
	}
}
