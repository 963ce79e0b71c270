/*
 * Walks the player character between fixed local x positions and opens the weapon menu at start.
 * Setting Direction to a new side hides the current weapon, starts the walk animation, turns
 * toward the target and clears hasArrived. Update then steps toward that side's coordinate and, on
 * arrival, stops the animation and applies that side's angle.
 */
using UnityEngine;

public class BasePrincess : BaseObject
{
	public static BasePrincess runtime;
	public enum PrincessDirection
	{
		Left,
		Center,
		Right,
		None
	};
	
	public bool isMenuOpened;

	public float[] directionCoords;
	public float[] directionAngles;
	public float speed;

    public BaseAim aim;

	private MenuController controller;
	
	private PrincessDirection _direction;
	public bool hasArrived;
	
	private AnimationController _ac = null;

	// Use this for initialization
	void Start ()
	{
		_ac = GetComponent<AnimationController>();
		_direction = PrincessDirection.None;
		hasArrived = true;
		runtime = this;
		// The menu calls go through this found instance, while the splash check below goes through
		// MenuController.runtime.
		controller = (MenuController)FindObjectOfType(typeof(MenuController));

		OpenMenu();

		if(MenuController.runtime.splashScreen != null) MenuController.runtime.splashScreen.SetActive(false);
	}

	public void OpenMenu()
	{
		controller.OpenGameWindow(GameMenuWindows.WeaponMenu);
		isMenuOpened = true;
	}
	
	public void CloseMenu()
	{
		controller.OpenGameWindow(GameMenuWindows.Off);
		isMenuOpened = false; 
	}
	
	// Update is called once per frame
	void Update ()
	{
		// A direction whose index is not below directionCoords.Length, such as None with three
		// coordinates, is never walked to, and hasArrived stays false.
		if(!this.hasArrived && (int) _direction < directionCoords.Length)
		{
			// Arrival tolerance is 0.1 local units; the last step stops on the target.
			if(Mathf.Abs(directionCoords[(int) _direction] - transform.localPosition.x) < 0.1)
			{
				hasArrived = true;
				_ac.StopAnimation();
				transform.rotation = Quaternion.Euler(new Vector3(0, directionAngles[(int) _direction], 0));
			}
			else
			{
				Vector3 vector = transform.localPosition;
				// The move is speed × deltaTime toward the target, and no further than the target.
				vector.x += Mathf.Clamp(directionCoords[(int) _direction] - transform.localPosition.x, -speed * Time.deltaTime, speed * Time.deltaTime);
				transform.localPosition = vector;
			}
		}
	}

	public PrincessDirection Direction
	{
		get{ return this._direction; }
		set
		{
			if(this._direction == value) return;
			if(this._direction != value)
			{
                if (AttackController.runtime.curWeapon != null && AttackController.runtime.curGunType != GunType.Last)
                {
                    AttackController.runtime.HideWeapon();
                }
				IdleAnimationController.runtime.DeleteStuff();
				_ac.StartAnimation("Walk", 1);
				this._direction = value;
				if((int) _direction < directionCoords.Length)
				{
					
					// When the coordinates are equal, the rotation is left unchanged.
					if(directionCoords[(int) _direction] < transform.localPosition.x)
					{
						transform.rotation = Quaternion.Euler(0, -90, 0);
					}
					else if(directionCoords[(int) _direction] > transform.localPosition.x)
					{
						transform.rotation = Quaternion.Euler(0, 90, 0);
					}
				}
				this.hasArrived = false;
			}
		}
	}
}
