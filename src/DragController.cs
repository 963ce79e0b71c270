/*
 * Lets up to five touches, one slot per touch id, grab and throw enemies or aim a pet. Start
 * subscribes to SingleTouchController's touch events and the camera's move event. handleObject
 * picks a target when a touch begins, handleMoved drags it or moves the pet's aim, and handleEnded
 * releases it with a fling force from the last move's screen velocity, counting drops toward
 * achievements. Update releases any held body once no touches remain, and pausing releases every
 * slot.
 */
using UnityEngine;

public class DragController : MonoBehaviour
{
	public static DragController runtime;
	
	public Camera camera;
	
	private Vector3 curForce = Vector3.zero;
	/// <summary>
	/// The per-touch arrays below are allocated in Start with 5 slots, so touch ids must be below
	/// 5.
	/// </summary>
	private Transform[] _target;
	private Rigidbody[] _rigidbody;

	private Vector3[] oldPosition;
	private Vector3[] curentPosition;
	
	/// <summary>
	/// Multiplier applied to the fling velocity.
	/// </summary>
	private int _force;
	private float[] _time;
	private Vector3[] curDelta;
	private Vector3[] deltaTapPosition;
	private bool[] isHorizontal;
	/// <summary>
	/// Upper limit on the upward part of a fling force.
	/// </summary>
	private float maxYForce = 20000.0f;
	private bool isWall;
	/// <summary>
	/// Allows one star pickup until every touch lifts; Update clears it.
	/// </summary>
	private bool isStarGot;

    public int juggleCount;
	/// <summary>
	/// Marks touches that stopped moving, used to switch the held enemy between the Hold and Drag
	/// animations.
	/// </summary>
	private bool[] wasStationary;

	/// <summary>
	/// A last move of (3, 2, 0) has a squared length of 13, above 10, so it counts as a drop.
	/// </summary>
	private int minSqrSpeedForDropCount = 10;

	private void Awake()
	{
		runtime = this;
		_force = GlobalDataKeeper.force;
	}
	
	// Use this for initialization
	private void Start () 
	{
		isHorizontal = new bool[5];
		wasStationary = new bool[5];
		deltaTapPosition = new Vector3[5];
		curDelta = new Vector3[5];
		_time = new float[5];
		curentPosition = new Vector3[5];
		oldPosition = new Vector3[5];
		_target = new Transform[5];
		_rigidbody = new Rigidbody[5];
		// SingleTouchController.runtime and CameraController.runtime must already be set when
		// Start runs.
		SingleTouchController.runtime.event_objectTouch += handleObject;
		SingleTouchController.runtime.event_touchMoved += handleMoved;
		SingleTouchController.runtime.event_touchEnded += handleEnded;
		SingleTouchController.runtime.event_touchStationary += handleStationary;
		CameraController.runtime.event_moved += handleCameraMoved;
	}

    /// <summary>
    /// Reacts only to Began. Touched objects are scanned in order: stars, pets and dead vampires
    /// end the scan, while null, dragged or dead enemies skip to the next object.
    /// </summary>
    private void handleObject(SingleTouchController sender, ITouchableObject[] objs, TouchPhase touchPhase, int id)
    {
        if (touchPhase == TouchPhase.Began && objs != null && objs.Length != 0)
        {
            foreach(var obj in objs)
			{
				if(obj == null)
		            continue;
				_target[id] = (obj as TouchableObject).target;
				if(_target[id] == null)
		            continue;
				if (_target[id].tag == "Star")
                {
					if(!isStarGot)
					{
						SpawnController.runtime.RemoveStar(_target[id].gameObject);
						isStarGot = true;
					}
					_target[id] = null;
					break;
                }
                if (_target[id].CompareTag("Dragon"))
                {
                    var pet = _target[id].GetComponent<BasePet>();
	                // A pet is rejected if another touch already holds it or it cannot attack yet.
	                if (pet == null || pet.isTouched || !pet.canAttack)
	                {
                        _target[id] = null;
                        break;
	                }
			        pet.aim.gameObject.SetActive(true);
			        pet.isTouched = true;
                    SetPoints(sender, id);
                    break;
                }
				if(_target[id].name.Contains("Vampire") && _target[id].name.Contains("Death"))
				{
					if(_target[id].GetComponentInChildren<Grave>() != null)
						_target[id].GetComponentInChildren<Grave>().OnClick();
					_target[id] = null;
					break;
				}
		        var enemy = _target[id].GetComponent<BaseEnemy>();
		        if(enemy == null || enemy.isDraging)
		        {
		            _target[id] = null;
		            continue;
		        }
                if (enemy.isDeath)
                {
                    _target[id] = null;
					continue;
                }
                // An enemy whose collider is a trigger gets a solid collider back, its
                // towerTrigger child enabled and isDiggering cleared.
                if (enemy.collider.isTrigger)
                {
                    enemy.collider.isTrigger = false;
                    enemy.transform.FindChild("towerTrigger").collider.enabled = true;
                    enemy.isDiggering = false;
                }
				if(enemy.isDummied)
				{
					enemy.isDummied = false;
                    // The effect is looked up at the enemy's index in Dummy's list before either
                    // entry is removed, since the two lists share indices.
                    var effect = Dummy.runtime.effects[Dummy.runtime.enemies.IndexOf(enemy)];
                    Destroy(effect.gameObject);
                    Dummy.runtime.effects.Remove(effect);
                    Dummy.runtime.enemies.Remove(enemy);
				}
		        enemy.isDraging = true;
		        enemy.rigidbody.isKinematic = false;
		        _rigidbody[id] = _target[id].rigidbody; 
		        // The body is held kinematic so physics does not act on it while the finger moves
		        // it.
		        _rigidbody[id].isKinematic = true;
		        enemy.RagDoll();
				
				curentPosition[id].x = oldPosition[id].x = sender.curTouchPos[id].x;
				curentPosition[id].y = oldPosition[id].y = sender.curTouchPos[id].y;
			
				// Maps the touch to world space at the target's depth, negates it, adds 118 to y
				// and shifts x by twice the camera x, minus 2 on the left half and plus 2 on the
				// right. The stored offset keeps the grab point under the finger, and handleMoved
				// repeats the same mapping.
				Vector3 tap = -camera.ScreenToWorldPoint(new Vector3(curentPosition[id].x, curentPosition[id].y, camera.transform.position.z - _target[id].position.z));
				tap.z = _target[id].position.z;
				tap.y += 118;
				if(sender.curTouchPos[id].x < Screen.width/2)
					tap.x += 2f * camera.transform.position.x - 2f;
				else
					tap.x += 2f * camera.transform.position.x + 2f;
				deltaTapPosition[id] = _target[id].position - tap;
				break;
			}
        }
    }
	
	/// <summary>
	/// Aims the pet at the touch projected at depth 172 with y negated and x pushed half again away
	/// from the pet: pet x 10 and tap x 30 give 40.
	/// </summary>
	private void SetPoints(SingleTouchController sender, int id)
	{
		curentPosition[id].x = sender.curTouchPos[id].x;
        curentPosition[id].y = sender.curTouchPos[id].y;
		Vector3 tap = camera.ScreenToWorldPoint(new Vector3(curentPosition[id].x, -curentPosition[id].y, 172));
		tap.x += (tap.x - _target[id].position.x) * 0.5f;
		BasePet pet = _target[id].GetComponent<BasePet>();
		pet.aim.SetPoints(pet.bulletStartPos.position, tap);
	}
	
    private void handleMoved(SingleTouchController sender, SingleTouchEventArgs e)
    {
        if (_target[e.id] == null)
        {
            return;
        }
        if (_target[e.id].GetComponent<BasePet>() != null)
        {
            SetPoints(sender, e.id);
            return;
        }
        // Once movement resumes after a pause, the Drag animation is chosen unless the current
        // clip is a Hold clip.
        if (wasStationary[e.id])
        {
            wasStationary[e.id] = false;
            if (!_rigidbody[e.id].transform.FindChild("body").GetComponent<AnimationController>().curClipName.Contains("Hold"))
            {
                _rigidbody[e.id].GetComponent<BaseEnemy>().ChoseAnimation(ZombieAnimations.Drag);
            }
        }
        oldPosition[e.id] = curentPosition[e.id];
		curentPosition[e.id].x = sender.curTouchPos[e.id].x;
        curentPosition[e.id].y = sender.curTouchPos[e.id].y;
		// An unchanged touch position between two events counts as holding still.
		if(oldPosition[e.id] == curentPosition[e.id] && !wasStationary[e.id])
		{
			_rigidbody[e.id].GetComponent<BaseEnemy>().ChoseAnimation(ZombieAnimations.Hold);
			wasStationary[e.id] = true;
		}
		Vector3 curTapPosition = -camera.ScreenToWorldPoint(new Vector3(curentPosition[e.id].x, curentPosition[e.id].y, camera.transform.position.z - _target[e.id].position.z));
		curTapPosition.z = _target[e.id].position.z;
		curTapPosition.y += 118;
		if(sender.curTouchPos[e.id].x < Screen.width/2)
			curTapPosition.x += 2f * camera.transform.position.x - 2f;
		else
			curTapPosition.x += 2f * camera.transform.position.x + 2f;
		// Adding the grab offset keeps the enemy where it was picked up relative to the finger.
		curTapPosition += deltaTapPosition[e.id];
		// The ray starts at the box edge facing the move and spans the move plus half the box
		// width; any hit outside layers 8 and 9 not named towerTrigger releases the enemy without
		// a fling.
		Vector3 checkRay = curTapPosition - _target[e.id].position;
		float checkRayMagnitude = checkRay.magnitude + (_target[e.id].collider as BoxCollider).size.x / 2;
		
		RaycastHit[] hitInfo = Physics.RaycastAll(
					      _target[e.id].position + new Vector3((checkRay.x > 0 ? 1 : -1)* (_target[e.id].collider as BoxCollider).size.x / 2, 0,0),
					      checkRay, 
					      checkRayMagnitude);
		foreach(var hit in hitInfo)
		{
			if(hit.collider.gameObject.layer != 9 && hit.collider.gameObject.layer != 8 && hit.collider.name != "towerTrigger")
			{
				curDelta[e.id].z = 0;
				isHorizontal[e.id] = true;
				// With isHorizontal set, handleEnded takes its no-fling branch.
				handleEnded(e.id, false);
				return;
			}
		}
		curDelta[e.id] = curTapPosition - _target[e.id].position;
		_target[e.id].position = curTapPosition;
		// Clamps y to the floor line at downWall's y plus half of upWall's y scale.
		if(_target[e.id].position.y < (BorderChange.runtime.downWall.position.y + BorderChange.runtime.upWall.localScale.y/2f))
		{
			var pos = _target[e.id].position;
			pos.y = BorderChange.runtime.downWall.position.y + BorderChange.runtime.upWall.localScale.y/2f;
			_target[e.id].position = pos;
		}
		// Time of the last move, used as the start of the fling velocity window.
		_time[e.id] = Time.time;
	}
	
	private void handleStationary(SingleTouchController sender, SingleTouchEventArgs e)
	{
		if(_target[e.id] != null && !wasStationary[e.id])
		    if (_rigidbody[e.id] != null)
            {
		        _rigidbody[e.id].GetComponent<BaseEnemy>().ChoseAnimation(ZombieAnimations.Hold);
		        wasStationary[e.id] = true;
            }
	}
	
	/// <summary>
	/// Moves dragged enemies along with the camera so they stay under the finger; pets stay put.
	/// </summary>
	private void handleCameraMoved(Vector3 delta)
	{
		for(int i = 0; i < 5; i++)
		{
			if(_target[i] != null && _target[i].GetComponent<BasePet>() == null)
				_target[i].Translate(delta, Space.World);
		}
	}

    /// <summary>
    /// A finger lift clears isHorizontal so the normal fling branch can run.
    /// </summary>
    private void handleEnded(SingleTouchController sender, SingleTouchEventArgs e)
    {
        isHorizontal[e.id] = false;
        handleEnded(e.id);
    }

    /// <summary>
    /// Releases touch id; canFling false cancels any fling force.
    /// </summary>
    private void handleEnded(int id, bool canFling = true)
    {
        // Empty slots return at once, which lets Update and TargetNull call this for every slot.
        if (_target[id] == null || _target[id].tag == "Star")
        {
            return;
        }

        // Releasing a pet hides its aim, attacks the aimed point and blocks further attacks.
        var pet = _target[id].GetComponent<BasePet>();
        if (pet != null)
        {
            pet.isTouched = false;
            pet.aim.gameObject.SetActive(false);
            pet.StartAttack(pet.aim.targetPoint);
			pet.canAttack = false;
            _target[id] = null;
            return;
        }
        if (!LevelDataKeeper.isThrowed)
        {
            LevelDataKeeper.isThrowed = true;
        }
        bool canAddForce = true;
		if(!isHorizontal[id])
		{
		    // The last move delta is applied once more before the position is fitted to the view.
		    _target[id].position += curDelta[id];
		}
	    // CoordsToScreenView returns the adjusted position and reports through canAddForce whether
	    // a fling may follow.
	    _target[id].position = _target[id].GetComponent<BaseEnemy>().CoordsToScreenView(_target[id].position, out canAddForce);
        if (!canFling)
            canAddForce = false;

        bool isDropCounted = false;
        if (curDelta[id].sqrMagnitude > minSqrSpeedForDropCount)
        {
            SoundController.SoundPlay("Flip", false);
            _rigidbody[id].GetComponent<BaseEnemy>().dropCount++;
            isDropCounted = true;
        }

        if(canAddForce && !isHorizontal[id])
		{
			targetNulling(id);
			// Velocity in screen pixels per second times _force: a 20 px move over 0.05 s at force
			// 100 gives 40000, and a y part that large is capped at 20000.
			curForce = (curentPosition[id] - oldPosition[id]) / (Time.time - _time[id]) * _force;
			if (curForce.y > maxYForce)
			{
				curForce.y = maxYForce;
			}
			_rigidbody[id].AddForce(curForce, ForceMode.Force);

			// Achievements fire only when a counted drop brings the total to exactly 5, 10 or 30.
			if (_rigidbody[id].GetComponent<BaseEnemy>().dropCount > 1 && isDropCounted)
			{
				if(_rigidbody[id].GetComponent<BaseEnemy>().dropCount == 5)
					AchivmentsController.runtime.RiseAchievmentProgress(AchivmentsController.AchievmentNames.Drop_one_5);
				if(_rigidbody[id].GetComponent<BaseEnemy>().dropCount == 10)
					AchivmentsController.runtime.RiseAchievmentProgress(AchivmentsController.AchievmentNames.Drop_one_10);
                if(_rigidbody[id].GetComponent<BaseEnemy>().dropCount == 30)
					AchivmentsController.runtime.RiseAchievmentProgress(AchivmentsController.AchievmentNames.Drop_one_30);
			}
		}
		else
		{
			// The enemy is read before targetNulling clears the slot.
			var enemy = _target[id].GetComponent<BaseEnemy>();
			targetNulling(id);
			if(canAddForce)
			{
			    curForce = (curentPosition[id] - oldPosition[id]) / (Time.time - _time[id]) * _force;
			    if (curForce.y > maxYForce)
			    {
				    curForce.y = maxYForce;
			    }
			    _rigidbody[id].AddForce(curForce, ForceMode.Force);
			}
			if(enemy.isTakeDamageFromFalling)
			{
				// A low (y at most 1), mostly horizontal release deals 1 + (dropCount - 1) *
				// dropModifier: 3 drops with modifier 2 deal 5. The count then resets.
				if(enemy.transform.position.y <= 1 && Mathf.Abs(curDelta[id].x) > Mathf.Abs(curDelta[id].y))
				{
				    enemy.Damage(1 + (enemy.dropCount - 1) * enemy.dropModifier, MobDeath.None);
				}
			}
			enemy.dropCount = 0;
		}
		// _rigidbody survives targetNulling, so it is still usable here and is cleared last.
		_rigidbody[id].GetComponent<BaseEnemy>().isDraging = false;
		_rigidbody[id].GetComponent<BaseEnemy>().ChoseAnimation(ZombieAnimations.Fly);
		_rigidbody[id] = null;
	}
	
	/// <summary>
	/// Restores gravity and physics and wakes the body; the target slot is cleared only when a body
	/// is held.
	/// </summary>
	private void targetNulling(int id)
	{
       if (_rigidbody[id] != null)
       {
	        if(!_rigidbody[id].useGravity)
	        {
	            _rigidbody[id].useGravity = true;
	        }
		    _rigidbody[id].isKinematic = false;
		    _rigidbody[id].WakeUp();
		    _target[id] = null;
       }
	}
	
	/// <summary>
	/// Pausing releases every slot, with fling allowed.
	/// </summary>
	private void OnApplicationPause(bool paused)
	{
		TargetNull();
	}
	
	public void TargetNull(bool canFling = true)
	{
		for(int i = 0; i < 5; i++)
		{
			handleEnded(i, canFling);
		}
	}
	private void OnGUI()
	{
    }
	
	/// <summary>
	/// Any body still held when no touches remain is released, and the star lock resets.
	/// </summary>
	private void Update()
	{
		for(int i = 0; i < _rigidbody.Length; i++)
		{
			if(_rigidbody[i] != null 
			   && Input.touchCount == 0)
			{
				handleEnded(i);
			}
		}
		if(Input.touchCount == 0 && isStarGot)
			isStarGot = false;
	}
}
