/*
 * Runs the player's weapon cycle. Shoot takes a ready gun, picks a "Close" or "Away" stance and a
 * left or right side from the nearest living tracked enemy, and starts an animation named from the
 * gun and the stance. GetWeapon spawns the gun with its upgraded stats, DoShot fires it, and
 * HideWeapon destroys it, starts that gun's reload and re-enables ready buttons. Update counts
 * reloads down and refills each button's sprite. targetList is kept current by TriggerEnter and
 * TriggerExit, and GunType.Last stands for "no gun" in every gun-type field.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class AttackController : BaseObject
{
	
	/// <summary>
	/// Set by Shoot by comparing the chosen enemy's x with this object's x.
	/// </summary>
	public enum AttackDirection
	{
		Left,
		Right,
	}
	
	/// <summary>
	/// Assigned in Awake, so it points at the most recently awakened instance.
	/// </summary>
	public static AttackController runtime;
	
	public GunType curGunType;
	/// <summary>
	/// Only used inside HideWeapon, which sets it and then resets it to GunType.Last.
	/// </summary>
	private GunType shouldReloadType;
	/// <summary>
	/// GunType.Last means nothing is queued; when another type is set, HideWeapon fires it through
	/// Shoot.
	/// </summary>
	private GunType nextGunType;
	
	public BaseGun curWeapon;
	public Transform weaponPoint;
	public Transform bowstringPoint;
	/// <summary>
	/// Enemy objects grouped by each enemy's own direction value; TriggerEnter skips duplicates and
	/// SortTargetList prunes and orders each list.
	/// </summary>
	public Dictionary<MobDirection, List<GameObject>> targetList = new Dictionary<MobDirection, List<GameObject>>();
	private AnimationController animationController;
	public int animVar;
	

	/// <summary>
	/// Seconds left per gun, indexed by (int)GunType; zero means ready. All per-gun arrays are
	/// sized GunType.Last, so GunType values used as indices must stay below it.
	/// </summary>
	public float[] reloadTime;
	/// <summary>
	/// Full reload length per gun, kept as the denominator for the fill fraction in Update.
	/// </summary>
	public float[] baseReloadTime;
	
	public BaseButton[] gunButtons;
	public UIFilledSprite[] filledSprite;
	private int hideAnimDelta;
	public AttackDirection direction;
	public MobDirection curDirection = MobDirection.Last;
	
	public bool isAnimPlaying;
	public bool isShooting;
	/// <summary>
	/// Either "Close" or "Away"; it becomes part of the animation names built in Shoot and Hide, so
	/// Hide reuses the value chosen by the last Shoot.
	/// </summary>
	private string distance;
	
	private void Awake()
	{
		distance = "Away";
		hideAnimDelta = 9;
		gunButtons = new BaseButton[(int)GunType.Last];
		filledSprite = new UIFilledSprite[(int)GunType.Last];
		animVar = 0;
		reloadTime = new float[(int)GunType.Last];
		baseReloadTime = new float[(int)GunType.Last];
		
		for(int i = 0; i < reloadTime.Length; i++)
			reloadTime[i] = 0;
		runtime = this;
		// Starting at GunType.Last lets Shoot's first check pass for any real gun.
		curGunType = GunType.Last;
		nextGunType = GunType.Last;
		shouldReloadType = GunType.Last;
		animationController = GetComponent<AnimationController>();
	}
	
	/// <summary>
	/// Does nothing unless the requested gun differs from the one in hand, its reload is exactly
	/// zero (Update clamps it to 0), no weapon exists and the princess has arrived.
	/// </summary>
	public void Shoot(GunType gunType)
	{
		if(curGunType != gunType
		   && reloadTime[(int)gunType] == 0 
		   && curWeapon == null
			&& BasePrincess.runtime.hasArrived)
        {
            isShooting = true;

            if (animation.isPlaying)
            {
                animation.Stop();
            }

            IdleAnimationController.runtime.DeleteStuff();
			
			// Every gun button is disabled while the shot plays; HideWeapon re-enables only those
			// whose reload is zero.
			foreach(var button in gunButtons)
				if(button != null)
					button.enabled = false;
			
	        // An empty fill shows the gun as spent until Update refills it during reload.
	        filledSprite[(int)gunType].fillAmount = 0;
			curGunType = gunType;
			
			// Sorting first puts the smallest-|x| enemy at the front of each list, so the first
			// living one found is the nearest.
			SortTargetList();
			// The break leaves only the inner list, so each direction key is still visited and the
			// last key visited that holds a living enemy sets distance and direction.
			foreach(var dirKey in targetList.Keys)
			{
				for(int i = 0; i < targetList[dirKey].Count; i++)
			    {
	                if(targetList[dirKey][i].GetComponent<BaseEnemy>() != null
	                    && !targetList[dirKey][i].GetComponent<BaseEnemy>().isDeath)
	                {
						// Example: enemy at x 130 and this object at x 100 gives a gap of 30,
						// under 50, so "Close", and 130 > 100 gives Right.
						if(Mathf.Abs(targetList[dirKey][i].transform.position.x - transform.position.x) < 50)
	                        distance = "Close";
	                    else
	                        distance = "Away";
						if(targetList[dirKey][i].transform.position.x > transform.position.x)
							direction = AttackDirection.Right;
						else
							direction = AttackDirection.Left;
			            break;
	                }
				}
			}
			
			// Concatenation uses the enum name, so a Bazooka fired from afar starts the clip
			// "BazookaAwayShoot".
			animationController.StartAnimation(curGunType + distance + "Shoot", 1);
			
	        isAnimPlaying = true;
	        gunButtons[(int)gunType].enabled = false;
	    }
	}
	
	/// <summary>
	/// Bazooka and M60 map to fixed clip names; any other gun plays the clip named after its type.
	/// </summary>
	public void PlaySound()
	{
		string clipName;
		if(curGunType == GunType.Bazooka)
			clipName = "Bazooka";
		else
			if(curGunType == GunType.M60)
				clipName = "Uzi";
			else
				clipName = curGunType.ToString();
		SoundController.SoundPlay(clipName,false);
	}
	public void DoShot()
	{
		curWeapon.DoShot();
	}


    /// <summary>
    /// The prefab is loaded by the gun's type name, parented to weaponPoint with no rotation and
    /// unit scale, and renamed "Gun_" plus that type.
    /// </summary>
    public void GetWeapon()
    {
        var res = Resources.Load("Prefabs/Items/Gun/" + curGunType);
        var weaponObj = (GameObject)Instantiate(res);
        weaponObj.transform.parent = weaponPoint;
        weaponObj.transform.position = weaponPoint.position;
        weaponObj.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 0));
        weaponObj.transform.localScale = new Vector3(1, 1, 1);
        weaponObj.name = "Gun_" + curGunType;
        curWeapon = weaponObj.GetComponent<BaseGun>();
     
	   
		// Stats are indexed by the gun's upgrade level, and a negative level is clamped to 0, so
		// level -1 reads the first entry and level 2 the third.
		foreach(var gun in UpgradeController.GunItem.Where(upgrade => upgrade.nameUp == curGunType.ToString()))
		{
	        curWeapon.damage = gun.damage[UpgradeController.UpgradeStatus[curGunType.ToString()] < 0 ? 0 :UpgradeController.UpgradeStatus[curGunType.ToString()]];
			curWeapon.reloadTime = gun.reloadTime[UpgradeController.UpgradeStatus[curGunType.ToString()] < 0 ? 0 :UpgradeController.UpgradeStatus[curGunType.ToString()]];
	    }
	    // Bowstring guns also need bowstringPoint as the parent for their string.
	    if(curWeapon is BowstringGun)
        {
            ((BowstringGun)curWeapon).bowstringParent = bowstringPoint;
        }
    }
	
	/// <summary>
	/// Copies the weapon's reload time into both per-gun arrays, so Update starts this gun's
	/// countdown from a full span.
	/// </summary>
	public void HideWeapon()
	{
		shouldReloadType = curGunType;
		
		reloadTime[(int)shouldReloadType] = curWeapon.reloadTime;
		baseReloadTime[(int)shouldReloadType] = curWeapon.reloadTime;
		
		shouldReloadType = GunType.Last;
		
		if(curWeapon != null)
			Destroy(curWeapon.gameObject);
		
		curGunType = GunType.Last;
		
	    curWeapon = null;
		
		isShooting = false;
		
		// The gun just hidden has a nonzero reload whenever its weapon's reloadTime is positive,
		// so its button stays off until Update finishes the countdown.
		for(int i = 0; i < (int)GunType.Last; i++)
			if(reloadTime[i] == 0 && gunButtons[i] != null)
				gunButtons[i].enabled = true;
		
		// A queued gun is fired at once, which keeps isAnimPlaying true; otherwise the flag is
		// cleared.
		if(nextGunType != GunType.Last)
		{
			Shoot(nextGunType);
			nextGunType = GunType.Last;
		}
		else
			isAnimPlaying = false;
	}

    public void Hide()
    {
        animationController.StartAnimation(curGunType.ToString() + distance + "Hide", 1);
    }

    /// <summary>
    /// The cast requires the current weapon to be a BowstringGun, and GetArrow below has the same
    /// requirement.
    /// </summary>
    public void BindBowstring()
    {
        ((BowstringGun)curWeapon).isBowstringActive = true;
    }
	
	public void GetArrow()
	{
		((BowstringGun)curWeapon).GetArrow();
	}
	
	/// <summary>
	/// A hit on a "towertrigger" child is redirected to its parent's collider, so each enemy is
	/// tracked by its body once; names containing "Death" are ignored and duplicates are skipped.
	/// </summary>
	public void TriggerEnter(Collider other)
	{
		if(other.name.ToLower() == "towertrigger")
			other = other.transform.parent.collider;
		
		if(other.transform.tag == "Mob")
		{
			if(!other.name.Contains("Death"))
			{
                if (!targetList.ContainsKey(other.GetComponent<BaseEnemy>().direction))
                {
                    targetList[other.GetComponent<BaseEnemy>().direction] = new List<GameObject>();
                }
                if (!targetList[other.GetComponent<BaseEnemy>().direction].Contains(other.gameObject))
                {
                    targetList[other.GetComponent<BaseEnemy>().direction].Add(other.gameObject);
                }
			}
		}
	}

	public void DestroyPin()
	{
		// The cast requires the current weapon to be a Bazooka.
		Destroy(((Bazooka) curWeapon).pin.gameObject);
	}
	
	/// <summary>
	/// Uses the same towertrigger redirect as TriggerEnter and removes the object from the list
	/// under the enemy's current direction.
	/// </summary>
	public void TriggerExit(Collider other)
	{
		if(other.name.Contains("Death"))
			return;
		if(other.name.ToLower() == "towertrigger")
			other = other.transform.parent.collider;
		if(other.GetComponent<BaseEnemy>() != null)
            targetList[other.GetComponent<BaseEnemy>().direction].Remove(other.gameObject);
	}
	
	/// <summary>
	/// Each nonzero timer drops by frame time and the fill shows the elapsed fraction: with a base
	/// of 4 and 3 left, (4 - 3) / 4 = 0.25. Timers are clamped to exactly 0 so Shoot's equality
	/// test passes.
	/// </summary>
	private void Update()
	{
		for(int i = 0; i < reloadTime.Length; i++)
		{
			if(reloadTime[i] != 0)
			{
				reloadTime[i] -= Time.deltaTime;
		        filledSprite[i].fillAmount = (baseReloadTime[i] - reloadTime[i]) / baseReloadTime[i];
		        if(reloadTime[i] <= 0)
			    {
			        reloadTime[i] = 0;
					
					// A sprite name holding "_" is cut before its first "_" ("abc_def" becomes
					// "abc"), the parent animation restarts, the button is enabled and the "pere"
					// clip plays.
					if(gunButtons[i] != null && gunButtons[i].pictureSprite.spriteName.Contains("_"))
					{
			            gunButtons[i].pictureSprite.spriteName = gunButtons[i].pictureSprite.spriteName.Substring(0, gunButtons[i].pictureSprite.spriteName.IndexOf("_"));
			            gunButtons[i].transform.parent.animation.Stop();
			            
			            gunButtons[i].transform.parent.animation.Play();
			            
			            gunButtons[i].enabled = true;
                        SoundController.SoundPlay("pere", false);
					}
                }
			}
		}
	}
	
	/// <summary>
	/// Compares absolute x values and truncates the difference to int, so |x| values of 10.7 and
	/// 10.2 differ by 0.5 and compare as equal.
	/// </summary>
	private static int CompareByPosX(GameObject x, GameObject y) 
    {
		float difference = Mathf.Abs(x.transform.position.x) - Mathf.Abs(y.transform.position.x);
		return (int)difference;
    }

	/// <summary>
	/// Removes null or inactive entries in place, stepping i back after each removal so the next
	/// element is not skipped, then sorts each list by ascending |x|.
	/// </summary>
	public void SortTargetList()
	{
		foreach(var dirKey in targetList.Keys)
		{
			for(int i = 0; i < targetList[dirKey].Count; i++)
			{
				if(targetList[dirKey][i].gameObject == null || !targetList[dirKey][i].gameObject.activeSelf)
				{
					targetList[dirKey].RemoveAt(i);
					i--;
				}
			}
			targetList[dirKey].Sort(CompareByPosX);
		}
  	}
}
