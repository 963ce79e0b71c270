/*
 * Dragon companion that waits, flies between random points and charges an attack on a timer. While
 * idle, Update counts to a randomized move delay; StartMove then heads for another point of the
 * list for the camera side, and StopMoving ends the leg near it. The attack timer runs separately
 * and, while standing still, starts the "blow" charge that tints the model toward finalColor. The
 * other attack methods spawn the breath bullet, damage enemies and reset state. Debuff blinds the
 * pet for 5 seconds. Pause freezes all of it except the smoke cleanup.
 */
using UnityEngine;
using System.Collections.Generic;

public class BasePet : BaseObject
{
	public static BasePet	runtime;

	public CameraDirection dir;
	[HideInInspector]
	public List<Vector3> curentPositionPoints;

	public DragonAim	aim;

	public Dragons type;

	[HideInInspector]
	public bool	isTouched;
	[HideInInspector]
	public bool	canAttack;

	public float	attackDelay = 7f;
	public float 	moveDelay = 4f;
	public float 	moveSpeed = 5f;

	public int		maxAffectedEnemies = 3;
	public float	damage = 10f;

	public Transform bulletStartPos;
	public float 	colliderActiveTime = 0.2f;

	public Transform blindEffect;
	private float 	blindTime = 5f;

	public Transform model;
	public UISpriteAnimation smoke1;
	public UISpriteAnimation smoke2;

	private float curMoveDelay;
	private float curAttackDelay;
	private float changeDirSpeed;
	private float curSpeed;

	private float curColliderActive;
	private float curAttackDelayCount;
	private float curMoveDelayCount;
	private float curBlindTime;

	private bool isAttacking;
	private bool isBlow;
	private bool isBlinded;
	private bool isMoving = false;
	private bool isPaused;
	private int 	curPoint;

	private Vector3 normalizedMoveVector;
	private Color deltaColor;
	public Color finalColor;
	private Vector3 endPos;

	private List<BaseEnemy> enemiesUnderAttack = new List<BaseEnemy>();
	
	
	private void Awake()
	{
		// A second pet destroys its own object at once, so runtime keeps the first.
		if(runtime != null)
		{
			DestroyImmediate(gameObject);
			return;
		}
		
		runtime = this;
	}

	private void Start()
	{
		RandomizeMove();
		RandomizeAttack();


		// Legs after a camera side change run four times faster until StopMoving restores
		// moveSpeed.
		changeDirSpeed = moveSpeed * 4;

		animation["fly"].speed *= 3;
		animation["attack"].speed *= 2;
		animation.Play("fly");

		curSpeed = moveSpeed;

		// Reload time comes from this dragon type's upgrade entry at its saved level, and a
		// negative level reads as level 0.
		attackDelay = UpgradeController.DragonItem[(int)type].reloadTime[UpgradeController.UpgradeStatus[type.ToString()] >= 0 ? UpgradeController.UpgradeStatus[type.ToString()] : 0];

		ChangeDirection(CameraController.runtime.Direction);
	}

	public void Debuff()
	{
		Debug.Log("Debuf");
		// A debuff while already blinded does not restart the timer.
		if(isBlinded) return;
		curBlindTime = 0;
		isBlinded = true;
		collider.enabled = false;
		blindEffect.GetComponent<DragonDebuffEffect>().Enable();
		blindEffect.gameObject.SetActive(true);
		ChangeDirection(CameraController.runtime.Direction);
	}

	public void Play()
	{
		collider.enabled = true;
		isBlinded = false;
		isBlow = false;
		blindEffect.gameObject.SetActive(false);
		animation.Play("fly");

		curBlindTime = 0;
		curAttackDelayCount = 0;
		isPaused = false;

        model.renderer.material.color = Color.white;

		smoke1.gameObject.SetActive(false);
		smoke2.gameObject.SetActive(false);
	}
	public void Pause()
	{
		animation.Stop();
		isPaused = true;
	}


	private void RandomizeAttack()
	{
		// Each wait is the base delay ±1 second, so attackDelay 7 gives 6 to 8.
		curAttackDelay = attackDelay + Random.Range(-1f, 1f);
	}

	private void RandomizeMove()
	{
		curMoveDelay = moveDelay + Random.Range(-1f, 1f);
	}
	private void Update()
	{
        if (!smoke1.enabled || !smoke1.isPlaying)
        {
            if (smoke1.gameObject.activeSelf) smoke1.gameObject.SetActive(false);
        }
        if (!smoke2.enabled || !smoke2.isPlaying)
        {
            if (smoke2.gameObject.activeSelf) smoke2.gameObject.SetActive(false);
        }

		if(isPaused) return;
		if(isBlinded)
		{
			curBlindTime += Time.deltaTime;
			if(curBlindTime >= blindTime)
			{
				collider.enabled = true;
				isBlinded = false;
				blindEffect.gameObject.SetActive(false);
			}
			return;
		}

		
		if(!isBlow)
		{
			curAttackDelayCount += Time.deltaTime;

			// The attack timer keeps counting during a move, but the charge starts only while
			// standing still.
			if(curAttackDelayCount >= curAttackDelay && !isMoving)
			{
                smoke1.Reset();
				smoke1.gameObject.SetActive(true);
                smoke1.enabled = true;
                animation.Play("blow");
				
				// The tint spreads over about as many frames as the blow clip lasts at the current
				// frame time. A 1 s clip at 0.02 s frames gives 50 steps, and a finalColor red of
				// 0.5 gives −0.01 red per frame from white. Stepping continues until every channel
				// is at or below finalColor.
				int steps = (int)(animation["blow"].length / Time.deltaTime);
				deltaColor = new Color((finalColor.r - 1) / steps, (finalColor.g - 1) / steps, (finalColor.b - 1) / steps, 1);

				isBlow = true;
			}
		}
		else
		{
			if(model.renderer.material.color.r > finalColor.r || model.renderer.material.color.g > finalColor.g || model.renderer.material.color.b > finalColor.b) model.renderer.material.color += deltaColor;
		}

		if(!isMoving)
		{
			curMoveDelayCount += Time.deltaTime;
			
			if(curMoveDelayCount >= curMoveDelay)
			{
				StartMove();
			}
		}
		else
		{
			// Movement halts during an attack, and the leg resumes once AttackStopped clears
			// isAttacking.
			if(!isAttacking)
			{
				transform.position += normalizedMoveVector * curSpeed * Time.deltaTime;
				// A leg ends within √2 units of the point, which is a squared distance of 2.
				if((transform.position - curentPositionPoints[curPoint]).sqrMagnitude <= 2)
				{
					StopMoving();
				}
			}
		}
	}

	private void FlyBlow()
	{
		// During the dragon tutorial step the game freezes with timeScale 0 and the tutorial
		// window opens.
		if(GlobalDataKeeper.TutorialProgress == Tutorial.TutorialProgress.DragonUsing)
		{
			Time.timeScale = 0f;
			MenuController.runtime.OpenInfo(InfoWindows.TutorialGame);
		}

        smoke2.Reset();
		smoke2.enabled = true;
		smoke2.gameObject.SetActive(true);

		animation.Stop();
		animation.Play("flyblow");

        model.renderer.material.color = finalColor;

		canAttack = true;
	}

	private void StartMove()
	{
		isMoving = true;
		
		int lastPoint = curPoint;
		
		// A point other than the current one is drawn. The model then faces −90 or 90 degrees on Y
		// by the sign of the point's x.
		curPoint = Random.Range(0, curentPositionPoints.Count);
		while(curPoint == lastPoint)
		{
			curPoint = Random.Range(0, curentPositionPoints.Count);
		}
		
		normalizedMoveVector = curentPositionPoints[curPoint] - transform.position;
		normalizedMoveVector.Normalize();

		if(curentPositionPoints[curPoint].x < 0)
		{
			transform.rotation = Quaternion.Euler(0, -90, 0);
		}
		else
		{
			transform.rotation = Quaternion.Euler(0, 90, 0);
		}
	}

	private void StopMoving()
	{
		RandomizeMove();
		isMoving = false;
		curMoveDelayCount = 0;
		curSpeed = moveSpeed;
	}


	public void StartAttack(Vector3 target)
	{
		endPos = target;
		isAttacking = true;
		animation.CrossFade("attack", 0.2f);
		enemiesUnderAttack.Clear();
	}

	private void EnableCollider()
	{
		SoundController.SoundPlay("Breath");
		// The bullet prefab loads by a path built from the dragon type. It flies from
		// bulletStartPos to the target given to StartAttack.
		GameObject newBullet = Instantiate(Resources.Load("Prefabs/Items/Dragons/Dragon" + type.ToString() + "_bullet")) as GameObject;
		DragonBullet bullet = newBullet.GetComponent<DragonBullet>();
		bullet.startPos = bulletStartPos.position;
		bullet.endPos = endPos;
	}

	private void AttackStopped()
	{
		RandomizeAttack();
		curAttackDelayCount = 0;
        model.renderer.material.color = Color.white;
		animation.CrossFade("fly", 0.2f);
		isAttacking = false;
		isBlow = false;
	}

	private void DoDamage()
	{
		int curAffectedEnemies = 0;

		foreach(BaseEnemy enemy in enemiesUnderAttack)
		{
			// Null entries are skipped and not counted. At most maxAffectedEnemies are hit,
			// stopped and play HitV.
			if(enemy != null && curAffectedEnemies < maxAffectedEnemies)
			{
				enemy.Damage(damage, true, false, true);
				enemy.IsCanMove = false;
				enemy.ChoseAnimation(ZombieAnimations.HitV);

				curAffectedEnemies++;
			}
		}
	}

	public void ChangeDirection(CameraDirection changeDir)
	{
		if(dir != changeDir)
		{
			dir = changeDir;
			
			switch(dir)
			{
				case CameraDirection.Left:
					curentPositionPoints = PetPointStorage.runtime.leftPositionPoints;
					break;
				case CameraDirection.Right:
					curentPositionPoints = PetPointStorage.runtime.rightPositionPoints;
					break;
				case CameraDirection.Center:
					curentPositionPoints = PetPointStorage.runtime.centerPositionPoints;
					break;
			}
			
			// curPoint still indexes the old list, so StartMove avoids that index in the new one.
			curSpeed = changeDirSpeed;
			StartMove();
		}
	}
	
}
