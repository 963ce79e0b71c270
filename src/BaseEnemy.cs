/*
 * Runs one pooled enemy from spawn to death. OnEnable resets its flags, reuses or adds the Motion,
 * Life and Attack components and calls Init to copy the inspector stats into them. Start derives
 * the play-area bounds from the BorderChange walls. Each frame Update releases movement, runs the
 * debuff timer, starts the delayed walk and, once the enemy is inside the walls, clamps it there.
 * Contact with a Tower-tagged object switches to Kick and an aggressive Attack. The Damage
 * overloads drain Life and call the Death overloads, which report to SpawnController and
 * achievements, place a pooled or new corpse and hand the object back through Remove.
 */
using UnityEngine;

public class BaseEnemy : BaseObject
{


	public float timeUp;
	/// <summary>
	/// Init copies these into Motion, Life and Attack on every enable; hitPoint is doubled when
	/// complexity is not Normal.
	/// </summary>
	public float speed;
	public int hitPoint;
	public int damage;
	public float attackDelay;


	/// <summary>
	/// OnEnable passes these two to the Attack component before Init runs.
	/// </summary>
	public Attack.AttackType attackType;
	public Transform bulletPrefab;

	private AnimationController _ac;
	public AnimationController ac { get { return _ac; } }


	/// <summary>
	/// Last animation type that ChoseAnimation accepted. It is None after OnEnable until the
	/// delayed walk starts, and the IsCanMove setter, WakeUp, Update and the isDummied setter
	/// branch on it.
	/// </summary>
	public ZombieAnimations _curType;

	/// <summary>
	/// Init scales _distanseDefault by depth: _distanseCurrent = 12 × (z + 10) / 9, so z = -1 gives
	/// 12 and z = 8 gives 24.
	/// </summary>
	private float _distanseDefault = 12.0f;
	private float _defaultPosition = 9.0f;

	private float _timeGo = 0.5f;
	private float _timeDeath = 2.0f;
	private float _distanseCurrent;

	/// <summary>
	/// Random yaw added to the body when Fly or Drag starts from Kick or None; entering None resets
	/// it to 0.
	/// </summary>
	private float _deltaRotation;

	/// <summary>
	/// Set by both Death overloads and cleared by Init. WakeUp does nothing once it is set.
	/// </summary>
	private bool _isDeath = false;

	private Motion _motion;
	private Life _life;
	private Attack _attack;

	/// <summary>
	/// WakeUp returns early while _delayUp is non-null.
	/// </summary>
	private Delay _delayUp;
	private Delay _delayGo;
	private Delay _delayDeath;

	/// <summary>
	/// False until Update finds the enemy strictly between both walls. At that point the layer
	/// changes from 8 to 9 and Update starts clamping the position every frame.
	/// </summary>
	public bool isInGameView = false;
	public bool isDraging = false;
	public bool isAfterExplode = false;
	public bool isTakeDamageFromFalling = true;


	public float walkSpeed = 1.0f;
	public MobDirection direction;


	public Transform shootPoint;

	public Transform body;

	/// <summary>
	/// Computed once in Start from the BoxCollider and the BorderChange walls. maxDownPosition is
	/// the floor that Update and CoordsToScreenView clamp y to.
	/// </summary>
	private float maxUpPosition; 
	private float maxDownPosition;
	private float maxLeftPosition; 
	private float maxRightPosition;

	
	/// <summary>
	/// delayAnim is a random 0–1.5 s. Once that much time has passed since starttime, Update
	/// enables the AnimationController and starts Walk, so enemies enabled together begin walking
	/// at different moments.
	/// </summary>
	private float delayAnim;
	private float starttime;

	/// <summary>
	/// Suffix for clip names, e.g. "Walk1". It is reset to 1 on enable, and ChoseAnimation rerolls
	/// it to 1 or 2 (the int Random.Range excludes the upper bound).
	/// </summary>
	private int animNum;

	public float dropModifier = 0.5f;

	/// <summary>
	/// _isDummyRotated records the 180° turn and speed reversal made by the isDummied setter, so
	/// clearing the dummy undoes them exactly once.
	/// </summary>
	private bool _isDummied = false;
	private bool _isDummyRotated = false;

	private bool _isFreezed;
 
	private bool _isPoisoned;

	public MobDetectionCollider mobsDetectionCollider;

	private int _dropCount;

	public GameObject multyplierGO;

	/// <summary>
	/// Reaching exactly dropCountJuggle (5) adds one to the shared juggleCount, and falling below
	/// it from 5 or more removes one. For example 4→5 adds, 5→6 leaves it alone and 6→0 removes. A
	/// juggleCount of 2 or 3 raises the matching achievement.
	/// </summary>
	public int dropCount {
		get {
			return _dropCount;
		}
		set {
			if(value < dropCountJuggle && _dropCount >= dropCountJuggle) {
				DragController.runtime.juggleCount--;
			}

			if(value == dropCountJuggle) {
				DragController.runtime.juggleCount++;

				if(DragController.runtime.juggleCount == 2) AchivmentsController.runtime.RiseAchievmentProgress(AchivmentsController.AchievmentNames.Juggle_2);
				if(DragController.runtime.juggleCount == 3) AchivmentsController.runtime.RiseAchievmentProgress(AchivmentsController.AchievmentNames.Juggle_3);

			}
			_dropCount = value;		
		}
	}

	/// <summary>
	/// Static, so every enemy uses the same juggle threshold.
	/// </summary>
	public static int dropCountJuggle = 5;

	public bool isResurrected;

	/// <summary>
	/// When set, Remove force-ends these effects before the object goes back to SpawnController.
	/// </summary>
	public Freeze freeze;

	public Poison poison;

	/// <summary>
	/// isJumping marks a jumping unit type and turns on gravity in OnEnable. jumps follows whether
	/// the last started clip was "Jump".
	/// </summary>
	public bool isJumping = false;

	public bool jumps = false;


	/// <summary>
	/// Non-null marks a kamikaze unit. On Tower contact it fires Attack.Kick at once instead of
	/// stopping to play Kick, and Explode instantiates this prefab.
	/// </summary>
	public Transform kamikadzeExplosion;

	public bool isFlying;


	public bool isShooting = false;

	public Transform bulletPos;

	private void OnEnable ()
	{	
		_isDummied = false;
		_isDummyRotated = false;


		animNum = 1;

		// Layer 8 holds until Update sees the enemy in view and switches it to 9.
		gameObject.layer = 8;
		rigidbody.useGravity = false;
		if(isJumping) {

			jumps = true;
			rigidbody.useGravity = true;

		}

		if(isFlying) {
			// Flying units start 20 units higher. Diggers start 15 units lower with the collider
			// off, and isDiggering exempts them from the floor clamp.
			transform.position += new Vector3(0, 20, 0);
			rigidbody.useGravity = false;

		}

		if(isDigger) {
			transform.position -= new Vector3(0, 15, 0);
			rigidbody.useGravity = false;
			isDiggering = true;
			collider.enabled = false;
		}
		rigidbody.velocity = new Vector3(0, 0, 0);

		isInGameView = false;
		isDraging = false;
		isAfterExplode = false;

		body.localRotation = Quaternion.Euler(new Vector3(0, 0, 0));

		// Reuses components that survive from an earlier pool use and adds each one only when it
		// is missing.
		_motion = GetComponent<Motion>() == null ? gameObject.AddComponent<Motion>() : GetComponent<Motion>();
		_life = GetComponent<Life>() == null ? gameObject.AddComponent<Life>() : GetComponent<Life>();
		_attack = GetComponent<Attack>() == null ? gameObject.AddComponent<Attack>() : GetComponent<Attack>();

		_attack.bulletPrefab = bulletPrefab;
		_attack.attackType = attackType;
		
		_life.InitHPLabel ();

		// The controller stays disabled until Update's delayAnim check starts the walk.
		_ac = body.GetComponent<AnimationController> ();
		_ac.enabled = false;
		_curType = ZombieAnimations.None;


		delayAnim = Random.Range (0f, 1.5f);

		starttime = Time.timeSinceLevelLoad;

		// Init has to follow the component lookups above because it writes into _motion, _life and
		// _attack.
		Init ();
	}

	public bool isDebuffer;

	public float debuffDelay = 10f;

	/// <summary>
	/// Start runs once per object, unlike OnEnable, which runs on each reuse. The extra height and
	/// depth offsets, the trigger shrink and the 1.2 scale below are therefore applied only on the
	/// first activation.
	/// </summary>
	void Start ()
	{

		if(isFlying) {

			transform.position += new Vector3(0, 20, 0);
			
		}

		if(isDigger) {
			transform.position += new Vector3(0, -15, 0);
		}

		if(isShooting) {
			// Shooting units shrink their towerTrigger child to a random 35–40% of its size.
			transform.FindChild("towerTrigger").localScale *= Random.Range(0.35f, 0.4f);
		}

		transform.localScale *= 1.2f;
		maxUpPosition = BorderChange.runtime.upWall.position.y - (collider as BoxCollider).size.y - BorderChange.runtime.upWall.localScale.y / 2 - (collider as BoxCollider).center.y * 2;
		maxDownPosition = BorderChange.runtime.downWall.position.y + (collider as BoxCollider).size.y + BorderChange.runtime.upWall.localScale.y / 2 - (collider as BoxCollider).center.y * 2 - 1;
		// For example, a right wall at x = -50 with z-scale 2 and a collider depth of 4 gives
		// maxLeftPosition = 2 - 50 + 1 = -47.
		maxLeftPosition = (collider as BoxCollider).size.z / 2 + BorderChange.runtime.rightWall.position.x + BorderChange.runtime.rightWall.localScale.z / 2;
		maxRightPosition = BorderChange.runtime.leftWall.position.x - (collider as BoxCollider).size.z / 2 - BorderChange.runtime.leftWall.localScale.z / 2;
	}

	/// <summary>
	/// Reacts only while the enemy can move. A non-kamikaze enemy stops and sets its target, and
	/// the Kick it starts keeps isCanMove false, so OnCollisionStay does not retrigger it every
	/// frame.
	/// </summary>
	void OnCollisionEnter (Collision collision)
	{
		if(collision.transform.tag == "Tower" && _motion.isCanMove) {

			if(kamikadzeExplosion != null && _motion.isCanMove) {
				_attack.target = collision.gameObject;
				_attack.isAggressive = true;
				_attack.Kick();
				

			} else {

				ChoseAnimation(ZombieAnimations.Kick);
				_motion.isCanMove = false;
				_attack.isAggressive = true;
				_attack.target = collision.gameObject;
			}
		}
	}
	
	/// <summary>
	/// Same rules as OnCollisionEnter. This catches a tower contact that began while the enemy
	/// could not move, once movement is allowed again.
	/// </summary>
	void OnCollisionStay (Collision collision)
	{		
		if(collision.transform.tag == "Tower" && _motion.isCanMove) {
			if(kamikadzeExplosion != null && _motion.isCanMove) {
				_attack.target = collision.gameObject;
				_attack.isAggressive = true;
				_attack.Kick();
				

			} else {

				ChoseAnimation(ZombieAnimations.Kick);
				_motion.isCanMove = false;
				_attack.isAggressive = true;
				_attack.target = collision.gameObject;
			}
		}
	}

	/// <summary>
	/// Sets isAttacking so that Go resumes kicking instead of walking. A kamikaze fires Attack.Kick
	/// at once; other enemies switch to Kick only while they can move.
	/// </summary>
	public void Kick(Transform target = null) {
		isAttacking = true;
		if(target != null) {
			
			_attack.target = target.gameObject;			
		}

		_attack.isAggressive = true;
		if(kamikadzeExplosion != null && _motion.isCanMove) {
			_attack.Kick();

		} else {
			if(_motion.isCanMove) ChoseAnimation(ZombieAnimations.Kick);
		}
	}

	/// <summary>
	/// Clears isAttacking so the next Go call walks.
	/// </summary>
	public void UnKick() {
		isAttacking = false;

	}

	/// <summary>
	/// Frees the enemy only if it was attacking, so leaving a tower it never attacked does not
	/// re-enable movement that a freeze or drag turned off.
	/// </summary>
	void OnCollisionExit (Collision collision)
	{		
		if(collision.transform.tag == "Tower" && _attack.isAggressive) {
			_motion.isCanMove = true;
			_attack.isAggressive = false;
		}
	}

	/// <summary>
	/// Applies the collision rules to trigger colliders tagged Tower.
	/// </summary>
	void OnTriggerEnter(Collider other) {
		if(other.transform.tag == "Tower" && _motion.isCanMove) {
			if(kamikadzeExplosion != null && _motion.isCanMove) {
				_attack.target = other.gameObject;
				_attack.isAggressive = true;
				_attack.Kick();
				
				
			} else {
				
				ChoseAnimation(ZombieAnimations.Kick);
				_motion.isCanMove = false;
				_attack.isAggressive = true;
				_attack.target = other.gameObject;
			}
		}
	}

	/// <summary>
	/// Sets debuffDelay to 2 so the first debuff can come 2 s after spawning; Debuff and
	/// DebuffEnded raise it to 20 for later cycles. The event_gameOver subscription made here is
	/// removed again in Remove.
	/// </summary>
	public void Init ()
	{
		debuffDelay = 2f;
		_isDeath = false;
		_motion.speed = speed;
		_motion.isCanMove = true;
		// For example, hitPoint 10 gives 10 on Normal and 20 on any other complexity.
		_life.hitPoint = hitPoint * (GlobalDataKeeper.complexity == ComplexityLevel.Normal ? 1 : 2);
		_life.isLife = true;
		_attack.damage = damage;
		_attack.delay = attackDelay;
		_attack.isAggressive = false;
		SpawnController.runtime.event_gameOver += Remove;

		_distanseCurrent = _distanseDefault * (transform.position.z + 10) / _defaultPosition;
	}

	/// <summary>
	/// Suicides skip every kill achievement. Weapon and super-weapon kills add their own pairs on
	/// top of the four general ones.
	/// </summary>
	void Death (bool isFromWeapon, bool isFromSuperWeapon, bool isSuicide = false)
	{

		if(isSuicide == false) {

			AchivmentsController.runtime.RiseAchievmentProgress(AchivmentsController.AchievmentNames.Kill_10);
			AchivmentsController.runtime.RiseAchievmentProgress(AchivmentsController.AchievmentNames.Kill_100);
			AchivmentsController.runtime.RiseAchievmentProgress(AchivmentsController.AchievmentNames.Kill_3000);
			AchivmentsController.runtime.RiseAchievmentProgress(AchivmentsController.AchievmentNames.Kill_500);

			if(isFromWeapon) {
				AchivmentsController.runtime.RiseAchievmentProgress(AchivmentsController.AchievmentNames.Kill_weapon_100);
				AchivmentsController.runtime.RiseAchievmentProgress(AchivmentsController.AchievmentNames.Kill_weapon_1000);
			}

			if(isFromSuperWeapon) {
				AchivmentsController.runtime.RiseAchievmentProgress(AchivmentsController.AchievmentNames.Kill_superweapon_100);
				AchivmentsController.runtime.RiseAchievmentProgress(AchivmentsController.AchievmentNames.Kill_superweapon_1000);
			}
		}



		_isDeath = true;
		RagDoll ();
		// An enemy whose name contains "Vampire" reports no ordinary kill to SpawnController, but
		// a suicide is reported for every enemy.
		if(isSuicide == false) {
			if(name.Contains("Vampire") == false) {
				SpawnController.runtime.MobDeath (isSuicide);
			}
		} else  SpawnController.runtime.MobDeath (isSuicide);

		// AddDeath returns at once for suicides, so an exploding enemy leaves no corpse and no
		// star.
		AddDeath(isSuicide);
		Remove();		
	}

	/// <summary>
	/// deathType None removes the enemy with only a star drop and lowers the spawn quantity; other
	/// types spawn the matching part prefabs.
	/// </summary>
	void Death (MobDeath deathType)
	{

		AchivmentsController.runtime.RiseAchievmentProgress(AchivmentsController.AchievmentNames.Kill_10);
		AchivmentsController.runtime.RiseAchievmentProgress(AchivmentsController.AchievmentNames.Kill_100);
		AchivmentsController.runtime.RiseAchievmentProgress(AchivmentsController.AchievmentNames.Kill_3000);
		AchivmentsController.runtime.RiseAchievmentProgress(AchivmentsController.AchievmentNames.Kill_500);

		if(deathType == MobDeath.None) {
			_isDeath = true;

			if(name.Contains("Vampire") == false) {
				SpaunStar(transform.position + new Vector3(0, 10, 0));
			}
			SpawnController.runtime.MobDeath(false);
			Remove();
			// No corpse is left to lower the spawn quantity, so it is lowered here, as Explode does.
			SpawnController.runtime.DecreaseQuantity();
		} else {
			_isDeath = true;
			
			RagDoll ();
			if(name.Contains("Vampire") == false) SpawnController.runtime.MobDeath (false);
			AddDeath (deathType, false);
			Remove ();
		}
	}

	/// <summary>
	/// Stops the vampire, plays Debuff and spawns the effect 5 units toward its facing side and 8
	/// up. Facing Left at x = 30, the effect appears at x = 25.
	/// </summary>
	void Debuff() {
		debuffDelay = 20f;
		isDebuffing = true;
		_motion.isCanMove = false;
		GetComponentInChildren<Animation>().Play("Debuff");
		

		Transform debuff = Instantiate(debuffPrefab) as Transform;

		debuff.GetComponent<VampireDebuffEffect>().dir = direction;

		debuff.position = transform.position + new Vector3(direction == MobDirection.Left ? -5 : 5, 8, 0);
	}

	/// <summary>
	/// ChoseAnimation passes false because it is about to start its own clip; only the flag and
	/// timer are reset then.
	/// </summary>
	public void DebuffEnded(bool changeAnim = true) {
		isDebuffing = false;
		if(changeAnim)
		{
			_motion.isCanMove = true;
			GetComponentInChildren<Animation>().Play("Walk1");
		}

		debuffDelay = 20f;		
		curDebufDelay = 0;
	}

	public bool isDigger;
	
	public bool isDiggering;

	public Transform ditchPrefab;

	public Transform holePrefab;

	public Transform debuffPrefab;

	/// <summary>
	/// SpaunStar spawns a gold star when isGold is set, otherwise a super-weapon star when isSW is
	/// set, and no star when neither is set.
	/// </summary>
	public bool isGold;

	public bool isSW;
	

	private float curDebufDelay;

	void Update ()
	{
		if(gameObject == null) return;
		// Falling below y = -100 counts as an ordinary, non-suicide death.
		if(transform.position.y < -100) {
			
			Death(false, false);
		}

		// Once no animation is active, movement is released unless the enemy is frozen.
		if(GetAnimationState() == ZombieAnimations.None && !_motion.isCanMove && !isFreezed) {
			_motion.isCanMove = true;
		}


		// The timer keeps growing past debuffDelay until the enemy is idle (None) and within 20
		// units of the pet in x, so Update retries the debuff every frame until then.
		if(isDebuffer) {
			curDebufDelay += Time.deltaTime;

			if(curDebufDelay >= debuffDelay) {
				if(GetAnimationState() == ZombieAnimations.None) {
					if(Mathf.Abs(transform.position.x - BasePet.runtime.transform.position.x) <= 20) {
						curDebufDelay = 0;
						Debuff();
					}
				}
			}
		}

		// Keeps the rigidbody awake so physics keeps simulating it while it stands still.
		if(rigidbody.IsSleeping()) {
			rigidbody.WakeUp();	
		}

		// Any velocity is zeroed while kicking so the enemy stays planted at the tower.
		if(_curType == ZombieAnimations.Kick) {

			if(rigidbody.velocity.sqrMagnitude != 0) {

				rigidbody.velocity = new Vector3(0, 0, 0);
			}
		}

		if(_ac.enabled == false && Time.timeSinceLevelLoad - starttime > delayAnim) {
			_ac.enabled = true;
			ChoseAnimation(ZombieAnimations.Walk);
		}

		// In view: clamp to the floor (skipped for diggers underground) and to both side walls.
		// Every frame spent above y = 30 or y = 75 raises the height achievements.
		if(isInGameView) {
			if(transform.position.y < maxDownPosition && !isDiggering) {
				Vector3 temp = transform.position;
				
				temp.y = maxDownPosition;

				transform.position = temp;
			}

			if(transform.position.x < (collider as BoxCollider).size.z / 2 + BorderChange.runtime.rightWall.position.x + BorderChange.runtime.rightWall.localScale.z / 2) {
				Vector3 temp = transform.position;

				temp.x = (collider as BoxCollider).size.z / 2 + BorderChange.runtime.rightWall.position.x + BorderChange.runtime.rightWall.localScale.z / 2;
				transform.position = temp;
			}

			if(transform.position.x > BorderChange.runtime.leftWall.position.x - (collider as BoxCollider).size.z / 2 - BorderChange.runtime.leftWall.localScale.z / 2) {
				Vector3 temp = transform.position;
				
				temp.x = BorderChange.runtime.leftWall.position.x - (collider as BoxCollider).size.z / 2 - BorderChange.runtime.leftWall.localScale.z / 2;
				transform.position = temp;
			}

			if(transform.position.y > 30) {
				AchivmentsController.runtime.RiseAchievmentProgress(AchivmentsController.AchievmentNames.Drop_higth_20);

				if(transform.position.y > 75) {
					AchivmentsController.runtime.RiseAchievmentProgress(AchivmentsController.AchievmentNames.Drop_higth_50);
				}

			}
		

		} else {

			// The entry test scales the collider half-depth by localScale.z. The first sighting of
			// a mob name in GlobalDataKeeper.newMob opens the new-mob window.
			if(transform.position.x > (collider as BoxCollider).size.z / 2 * transform.localScale.z + BorderChange.runtime.rightWall.position.x + BorderChange.runtime.rightWall.localScale.z / 2) {

				if(transform.position.x < BorderChange.runtime.leftWall.position.x - (collider as BoxCollider).size.z / 2 * transform.localScale.z - BorderChange.runtime.leftWall.localScale.z / 2) {
					gameObject.layer = 9;
					isInGameView = true;

					if(GlobalDataKeeper.newMob.Contains(name) == false) {

						GlobalDataKeeper.newMob.Add(name);

						LevelDataKeeper.newMobName = name;

						openNewMob();

					}

				}
			}

		}
	}

	private void openNewMob() {
		
		DragController.runtime.TargetNull(false);

		MenuController.runtime.OpenInfo(InfoWindows.NewMob, false);

		// A timeScale of 0 freezes Time.deltaTime, so the debuff timers stop advancing while the
		// window is open.
		Time.timeScale = 0;
	}

	/// <summary>
	/// Clamps a proposed position to the same side walls and floor that Update uses; there is no
	/// upper clamp. canAddForce turns false whenever any axis was clamped, e.g. an x beyond the
	/// leftWall bound comes back on that bound with canAddForce false.
	/// </summary>
	public Vector3 CoordsToScreenView (Vector3 coords, out bool canAddForce)
	{
		canAddForce = true;

		if(coords.x < (collider as BoxCollider).size.z / 2 + BorderChange.runtime.rightWall.position.x + BorderChange.runtime.rightWall.localScale.z / 2) {
			canAddForce = false;
			coords.x = (collider as BoxCollider).size.z / 2 + BorderChange.runtime.rightWall.position.x + BorderChange.runtime.rightWall.localScale.z / 2;
		}

		if(coords.x > BorderChange.runtime.leftWall.position.x - (collider as BoxCollider).size.z / 2 - BorderChange.runtime.leftWall.localScale.z / 2) {
			canAddForce = false;
			coords.x = BorderChange.runtime.leftWall.position.x - (collider as BoxCollider).size.z / 2 - BorderChange.runtime.leftWall.localScale.z / 2; 
		}

		if(coords.y < maxDownPosition) {
			canAddForce = false;
			coords.y = maxDownPosition;
		}


		return coords;
	}

	private void SpaunStar(Vector3 position) {
		if(name.Contains("Vampire") == false) {

			if(isGold) {
				SpawnController.runtime.AddStar(position, false);
			}else
				if(isSW) {
				SpawnController.runtime.AddStar(position, true);
			}
		}
	}

	/// <summary>
	/// Ends any freeze and poison, unsubscribes from game over and returns the object to
	/// SpawnController.Remove.
	/// </summary>
	private void Remove ()
	{
		if(freeze != null) {
			freeze.ForceUnfreeze();
		}
		if(poison != null) {
			poison.ForceCure();
		}
		SpawnController.runtime.event_gameOver -= Remove;
		if(this != null && gameObject != null) SpawnController.runtime.Remove (gameObject);
	}

	/// <summary>
	/// The corpse name is the enemy name plus "_ZombieDeath2". A corpse waiting in
	/// SpawnController._cache is reused; otherwise one is loaded from Resources and scaled by 1.2
	/// to match Start. Either way the corpse inherits the enemy's velocity.
	/// </summary>
	private void AddDeath (bool isSuicide = false)
	{
		if(isSuicide) {
			return;
		}
		GameObject corpse;
		int rnd = Random.Range (0, 2);
		string curDeath = MobDeath.ZombieDeath2.ToString ();
		Vector3 position = transform.position;
		Quaternion rotation = body.rotation;
		
		if(isSuicide == false) {
			SpaunStar(position + new Vector3(0, 10, 0));
		}

		if(!SpawnController.runtime._cache.ContainsKey(name + "_" + curDeath) || SpawnController.runtime._cache [name + "_" + curDeath].Count == 0) {
			corpse = Instantiate (Resources.Load ("Prefabs/Mobs/Death/" + name + "_" + curDeath)) as GameObject;
			corpse.transform.position = position;
			corpse.transform.rotation = rotation;
			corpse.transform.localScale *= 1.2f;
			corpse.rigidbody.velocity = rigidbody.velocity;
			corpse.name = name + "_" + curDeath;
			// Vampire corpses receive the star flags on their Grave child, which is then
			// deactivated.
			if(name.Contains("Vampire")) {
				corpse.GetComponentInChildren<Grave>().isGold = isGold;
				corpse.GetComponentInChildren<Grave>().isSW = isSW;
				corpse.GetComponentInChildren<Grave>().gameObject.SetActive(false);
			}
		} else {
			corpse = SpawnController.runtime._cache[name + "_" + curDeath][0];
			SpawnController.runtime._cache[name + "_" + curDeath].RemoveAt(0);
			corpse.transform.position = transform.position;
			corpse.transform.rotation = rotation;
			corpse.rigidbody.velocity = rigidbody.velocity;
			corpse.SetActive(true);
			if(name.Contains("Vampire")) {
				corpse.GetComponentInChildren<Grave>().isGold = isGold;
				corpse.GetComponentInChildren<Grave>().isSW = isSW;
				corpse.GetComponentInChildren<Grave>().gameObject.SetActive(false);
			}
		}
	}

	/// <summary>
	/// Pushes 13000 in x toward the facing direction and 18000 up. It plays Fly directly, bypassing
	/// ChoseAnimation, so _curType does not change.
	/// </summary>
	public void Jump() {

		rigidbody.AddForce(new Vector3(13000 * (direction == MobDirection.Right ? 1 : -1), 18000, 0));
		GetComponentInChildren<Animation>().Play("Fly");
	}

	public void Land() {
			rigidbody.velocity = Vector3.zero;
			GetComponentInChildren<Animation>().Play("Land");	
	}

	public void StartJumping() {
		ChoseAnimation(ZombieAnimations.Walk);
	}

	/// <summary>
	/// Removes the enemy from AttackController's target list for its direction. The corpse is keyed
	/// by the death type's name, and the part names come from Common.mobDeaths; the pooled branch
	/// takes each part from its own cache list.
	/// </summary>
	private void AddDeath (MobDeath deathType, bool isSuicide = false)
	{
		AttackController.runtime.targetList[direction].Remove(gameObject);
		GameObject corpse;
		GameObject[] parts;
		int rnd = Random.Range (0, 2);
		Debug.Log(deathType.ToString());
		string[] partNames = Common.mobDeaths [deathType];
		parts = new GameObject[partNames.Length];
		Vector3 position = transform.position;
		Quaternion rotation = body.rotation;
		if(isSuicide == false) {
			SpaunStar(position + new Vector3(0, 10, 0));
		}

		if(!SpawnController.runtime._cache.ContainsKey(deathType.ToString()) || SpawnController.runtime._cache [deathType.ToString()].Count == 0) {
			corpse = Instantiate (Resources.Load ("Prefabs/Mobs/Death/Parts/" + deathType.ToString())) as GameObject;
			corpse.transform.position = position;
			corpse.transform.rotation = rotation;
			corpse.rigidbody.velocity = rigidbody.velocity;
			corpse.name = deathType.ToString();
			for(int i = 0; i < partNames.Length; i++) {
				parts[i] = Instantiate (Resources.Load ("Prefabs/Mobs/Death/Parts/" + partNames[i])) as GameObject;
				parts[i].transform.position = position;
				parts[i].transform.rotation = rotation;
				parts[i].name = partNames[i];
				// Each part is pushed with the enemy's velocity mirrored on x and raised by 10 on
				// y, times 100 × a random 1.2–1.9. The force is applied one unit to the part's -x
				// side so it also spins; velocity (4,0,0) at a factor of 1.5 gives (-600,1500,0).
				parts[i].rigidbody.AddForceAtPosition(new Vector3(-rigidbody.velocity.x, rigidbody.velocity.y + 10, rigidbody.velocity.z) * 100.0f * Random.Range(1.2f, 1.9f), parts[i].transform.position - new Vector3(1, 0, 0));
			}
		} else {
			corpse = SpawnController.runtime._cache[deathType.ToString()][0];
			SpawnController.runtime._cache[deathType.ToString()].RemoveAt(0);
			corpse.transform.position = position;
			corpse.transform.rotation = rotation;
			corpse.rigidbody.velocity = rigidbody.velocity;
			corpse.SetActive(true);
			for(int i = 0; i < partNames.Length; i++) {
				parts[i] = SpawnController.runtime._cache[partNames[i]][0];
				SpawnController.runtime._cache[partNames[i]].RemoveAt(0);
				parts[i].transform.position = position;
				parts[i].transform.rotation = rotation;
				parts[i].SetActive(true);
				parts[i].rigidbody.AddForceAtPosition(new Vector3(-rigidbody.velocity.x, rigidbody.velocity.y + 10, rigidbody.velocity.z) * 100.0f * Random.Range(1.2f, 1.9f), parts[i].transform.position - new Vector3(1, 0, 0));
			}
		}
	}

	/// <summary>
	/// Stops attacking and moving in one step, then switches to Drag.
	/// </summary>
	public void RagDoll ()
	{
		_attack.isAggressive = _motion.isCanMove = false;
		ChoseAnimation(ZombieAnimations.Drag);	
	}

	/// <summary>
	/// A jumping unit with no active clip lands instead. Any other enemy plays HitV only when it
	/// comes from Drag, Fly or Hold.
	/// </summary>
	public void WakeUp() {
		if(_isDeath || _delayUp != null)
			return;
		if(isJumping && _curType == ZombieAnimations.None) {
			Land();
			return;
		}
		if(_curType == ZombieAnimations.Drag || _curType == ZombieAnimations.Fly || _curType == ZombieAnimations.Hold)
			ChoseAnimation(ZombieAnimations.HitV);
		else Debug.LogWarning("Are you serious? HitV again? Let him get up!!!");
	}

	public void Up() {
		ChoseAnimation(ZombieAnimations.Up);
	}

	/// <summary>
	/// Called by ChoseAnimation when a flying unit enters HitV. With gravity off, Motion's isUpping
	/// takes over lifting it.
	/// </summary>
	public void FlyUp() {
		rigidbody.useGravity = false;
		_motion.isUpping = true;
	}

	/// <summary>
	/// Resumes kicking if Kick was requested and UnKick has not cleared it; otherwise walks.
	/// </summary>
	public void Go ()
	{
		if(isAttacking) {
			_motion.isCanMove = true;
			Kick();
		} else {

			ChoseAnimation (ZombieAnimations.Walk);
			_motion.isCanMove = true;
		}
	}

	/// <summary>
	/// Shows the label 20 units up. A hit on a frozen enemy ends the freeze instead of dealing
	/// damage, and the isFreezed setter may then kill it through Death(MobDeath.None). If Life is
	/// already out, the damage is skipped but Death still runs when isCanDie is set.
	/// </summary>
	public void Damage (float damage, bool isCanDie)
	{
		if(_life.isLife) {
			SpawnController.runtime.AddDamageLabel(transform.position + new Vector3(0, 20, 0), damage);
			if(isFreezed) {
				isFreezed = false;
				return;
			}

			_life.SetDamage (damage);
		}
		if(!_life.isLife && isCanDie) {
			Death (false, false);
		}
	}

	/// <summary>
	/// Works like the two-argument overload, but hides the princess's aim on weapon hits, puts the
	/// label 13 units up and passes the weapon flags on for achievements.
	/// </summary>
	public void Damage (float damage, bool isCanDie, bool isFromWeapon, bool isFromSuperWeapon)
	{
		if(isFromWeapon) {
			BasePrincess.runtime.aim.Hide();
		}

		if(_life.isLife) {
			SpawnController.runtime.AddDamageLabel(transform.position + new Vector3(0, 13, 0), damage);
			if(isFreezed) {
				isFreezed = false;
				return;
			}
			
			_life.SetDamage (damage);
		}
		if(!_life.isLife && isCanDie) {
			Death (isFromWeapon, isFromSuperWeapon, false);
		}
	}

	/// <summary>
	/// Has no Life check, so damage and the label apply even after Life runs out. A deathType of
	/// None maps to the plain death with a corpse.
	/// </summary>
	public void Damage (float damage, MobDeath deathType, bool isCanDie = true)
	{
		if(isFreezed) {
			isFreezed = false;
			return;
		}
		_life.SetDamage (damage);
		SpawnController.runtime.AddDamageLabel(transform.position + new Vector3(0, 13, 0), damage);

		if(!_life.isLife && isCanDie) {
			if(deathType == MobDeath.None) {
				Death(false, false);
			} else {
				Death (deathType);
			}
		}
	}

	public bool IsCanMove {
		get {
			return _motion.isCanMove;
		}
		set {
			// Movement can only be enabled while walking or with no animation active; disabling
			// always works.
			if(value && (GetAnimationState() == ZombieAnimations.None || GetAnimationState() == ZombieAnimations.Walk)) {
				_motion.isCanMove = value;
			} 
			else if(!value) {
				_motion.isCanMove = value;
			}
		}
	}

	public enum AnimationType
	{
		Kick = 0,
		Drag = 1,
		HitH = 2,
		HitV = 3,
		Up = 4,
		Walk = 5,
		Hold = 6,
		Fly = 7
	}

	private bool isAttacking;
	private bool isDebuffing;

	public void ChoseAnimation (ZombieAnimations type)
	{
		// Any animation change ends a running debuff without restarting Walk.
		if(isDebuffing) {
			DebuffEnded(false);
		}

		// Repeating the current type is ignored, except None for a jumping unit, which may switch
		// between Jump and walking. Fly is also ignored from None or Kick unless isAfterExplode is
		// set.
		if(_curType == type && (_curType != ZombieAnimations.None || !isJumping) || (type == ZombieAnimations.Fly && (_curType == ZombieAnimations.None || _curType == ZombieAnimations.Kick) && !isAfterExplode)) {
			
			return;
		}

		if((type == ZombieAnimations.Fly && _curType != ZombieAnimations.Drag && _curType != ZombieAnimations.Hold) || type == ZombieAnimations.Drag) {
			animNum = Random.Range(1, 3);
		}

		// While frozen, the clip name and _curType are recorded without starting the clip. The
		// isFreezed setter restarts the animation on thaw.
		if(isFreezed) {
			_ac.curClipName = type.ToString() + animNum.ToString();

			if(isJumping && type == ZombieAnimations.None) {
				if(Mathf.Abs(transform.position.x - BaseTower.tower.position.x) > 50) {

					_ac.curClipName = "Jump";
					jumps = true;
				}
				else{
						jumps = false;
				}

			}
			_curType = type;
			return;
		}

		if(type == ZombieAnimations.Fly || type == ZombieAnimations.Drag) {
			if(_curType == ZombieAnimations.Kick || _curType == ZombieAnimations.None)
			{
				_deltaRotation = (Random.Range (0, 360));
				body.Rotate (new Vector3 (0, _deltaRotation, 0));
			}
		}
		if(type == ZombieAnimations.None) {
			body.localRotation = Quaternion.Euler(new Vector3(0, 0, 0));
			_deltaRotation = 0;
		}

		
		// A jumping unit more than 50 units from the tower in x plays "Jump" instead of the walk
		// clip. None plays at walkSpeed and every other type at 1. _curType changes only if
		// StartAnimation succeeds; e.g. Drag with animNum 2 requests "Drag2".
		if(_ac.StartAnimation (isJumping && type == ZombieAnimations.None &&  Mathf.Abs(transform.position.x - BaseTower.tower.position.x) > 50 ? "Jump" : type.ToString () + animNum.ToString () , type == ZombieAnimations.None? walkSpeed : 1)) {
			if(_ac.curClipName != "Jump") {
				jumps = false;
			}
			else {
				jumps = true;
			}

			if(isFlying && type == ZombieAnimations.HitV) {
				FlyUp();
			}
			_curType = type;
		}
	}

	public void StopAnimation() {
		_ac.PauseAnimation();
	}

	public void RestartAnimation() {
		_ac.RestartAnimation();
	}

	public bool isDeath {
		get { 
			return _isDeath; 
		}
	}

	public ZombieAnimations GetAnimationState() {
		return _curType;
	}

	/// <summary>
	/// Setting true is refused while kicking. If the dummy lies behind the enemy's walking
	/// direction, for example a Right-moving enemy already past it, the enemy turns 180° and
	/// reverses speed. Clearing restarts the animation, undoes that turn and re-enables movement.
	/// </summary>
	public bool isDummied {
		get { 
			return _isDummied; 
		} set {
			_isDummied = value;
			if(_isDummied) {

				if(_curType == ZombieAnimations.Kick) {
					_isDummied = false;
					return;
				}
				if(direction == MobDirection.Right) {
					if(transform.position.x > Dummy.runtime.transform.position.x) {
						body.Rotate(new Vector3(0, -180, 0));
						_motion.speed = -_motion.speed;
						_isDummyRotated = true;
						return;
					}
				} 
				else if(direction == MobDirection.Left) {
					if(transform.position.x < Dummy.runtime.transform.position.x) {
						body.Rotate(new Vector3(0, -180, 0));
						_motion.speed = -_motion.speed;
						_isDummyRotated = true;
						return;
					}
				}

			} else {
				RestartAnimation ();

				if(_isDummyRotated) {
					body.Rotate(new Vector3(0, 180, 0));
					_motion.speed = -_motion.speed;
					_isDummyRotated = false;
				}
				if(!_motion.isCanMove) _motion.isCanMove = true;

			}

		}
	}

	/// <summary>
	/// Freezing stops movement and pauses the animation. Thawing with the "Freeze" child marked
	/// destroyed ends it and kills the enemy with a star but no corpse; otherwise a walk clip
	/// resumes movement and an enabled controller restarts.
	/// </summary>
	public bool isFreezed {
		get {
			return _isFreezed;
		}
		set {
			_isFreezed = value;
			
			if(_isFreezed) {
				_motion.isCanMove = false;
				StopAnimation();
			} else {
				if(transform.FindChild("Freeze").GetComponent<Freeze>().isDestroyed) {
					transform.FindChild("Freeze").GetComponent<Freeze>().FreezeEnd();
					Death(MobDeath.None);
				}
				else{
					if(_ac.curClipName.Contains("Walk")) _motion.isCanMove = true;
					if(_ac.enabled) RestartAnimation();
				}
			}
		}
	}
	/// <summary>
	/// The blast is placed at offset (3,4,-5) and yawed -90°. It counts as a suicide with no
	/// achievements or corpse, so the spawn quantity is lowered here.
	/// </summary>
	public void Explode() {
		Transform expl = Instantiate(kamikadzeExplosion) as Transform;
		expl.position = transform.position + new Vector3(3, 4, -5);
		expl.rotation = Quaternion.Euler(new Vector3(0, -90, 0));
		Death(false, false, true);
		SpawnController.runtime.DecreaseQuantity();
	}

	public bool isPoisoned {
		get { 
			return _isPoisoned; 
		}
		set { 
			_isPoisoned = value; 
		}
	}
}
