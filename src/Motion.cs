/*
 * Moves an enemy toward the tower each frame and drives its burrowing cycle. Update works as a
 * state machine: a digging enemy travels underground leaving ditches, periodically surfaces,
 * waits, then sinks again, and near the tower it rises and walks normally. Nothing moves until
 * isCanMove is set true, which also turns the enemy to face the tower.
 */
using UnityEngine;

public class Motion : BaseObject {
	private bool _isCanMove;
	private float _speed;
	/// <summary>
	/// Tower position, captured in Awake; its y and z are overwritten with the enemy's own when
	/// movement is enabled, so only x differs.
	/// </summary>
	private Vector3 _targetPosition;
	public bool isUpping;
	private float curDistance;
	private float distance;
	public bool isUndigging;
	public bool isDigging;
	public bool isWaiting;
	private float curTimeWaited;	
	public bool isShow;
	BaseEnemy enemy;
	
	
	void Awake() {
		_targetPosition = GameObject.Find("Tower").transform.position;
		enemy = GetComponent<BaseEnemy>();
	}

	void Update() {
		// Movement pauses entirely while a jumping enemy is mid-jump.
		if(!_isCanMove || (enemy.isJumping && enemy.jumps)) return;
		// Clears any leftover burrow phase once the enemy stops digging, so those phases cannot
		// resume.
		if(!enemy.isDiggering) {
			if(isUndigging) isUndigging = false;
			if(isWaiting) isWaiting = false;
			if(isDigging) isDigging = false;
		}
		if(isUndigging) {
			if(transform.position.y < -14f) {
				transform.Translate(Vector3.up * 10 * Time.deltaTime);
			} else {
				isUndigging = false;
				isWaiting = true;
			}
			return;
		}
		if(isWaiting) {
			curTimeWaited += Time.deltaTime;
			if(curTimeWaited >= 1f) {
				curTimeWaited = 0;
				isWaiting = false;
				isDigging = true;
			}
			return;
		}
		if(isDigging) {
			if(transform.position.y > -25f) {
				transform.Translate(Vector3.up * -10f * Time.deltaTime);
			} else {
				// Below y = -25 the collider stays off until the next surfacing, and the child
				// animation resumes.
				collider.isTrigger = false;
				collider.enabled  = false;
				isDigging = false;
				GetComponentInChildren<Animation>().Play();
			}
			return;
		}
		if(isShow) {		
			// Rises until above y = -7, then ends digging for good and re-enables the body and
			// towerTrigger colliders.
			if(transform.position.y <= -7f) {
				transform.Translate(Vector3.up * 10 * Time.deltaTime);
			} else {
				isShow = false;
				enemy.isDiggering = false;
				collider.enabled  = true;
				collider.isTrigger = false;
				transform.FindChild("towerTrigger").collider.enabled  = true;
			}				
			return;	
		}
		if(isUpping) {
			if(transform.position.y < 10f) {
				transform.Translate(Vector3.up * 20 * Time.deltaTime);
			}
		}
		// Clamps height to 10 so a rise from isUpping cannot overshoot.
		if(transform.position.y > 10) {
			transform.Translate(new Vector3(0, 10 - transform.position.y, 0));
		}
		transform.Translate(Vector3.forward * _speed * Time.deltaTime);
		if(enemy.isDiggering ) {
			// Within 35 units of the tower along x, a hole marks the exit point and the rise
			// begins on the next frame.
			if(Mathf.Abs(transform.position.x - BaseTower.tower.position.x) < 35f) {
				Transform hole = Instantiate(enemy.holePrefab) as Transform;
				hole.position = new Vector3(transform.position.x, -6.5f, transform.position.z);
				Destroy(hole.gameObject, 3f);
				isShow = true;
			} else {
				curDistance += _speed * Time.deltaTime;
				distance += _speed * Time.deltaTime;
				// Example at speed 10: a ditch every 0.6 s (6 units) and a surfacing hole every 3
				// s (30 units).
				if(curDistance >= 6f) {
					curDistance = 0;
					Transform ditch = Instantiate(enemy.ditchPrefab) as Transform;
					ditch.position = new Vector3(transform.position.x, -6.5f, transform.position.z);
					Destroy(ditch.gameObject, 3f);
				}
				if(distance >= 30f) {
					distance = 0;
					Transform hole = Instantiate(enemy.holePrefab) as Transform;
					hole.position = new Vector3(transform.position.x, -6.5f, transform.position.z);
					Destroy(hole.gameObject, 3f);
					isUndigging = true;
					collider.isTrigger = true;
					collider.enabled = true;
					GetComponentInChildren<Animation>().Stop();
				}
			}
		}
	}

	
	public bool isCanMove {
		get {
			return _isCanMove;
		}
		set {
			_isCanMove = value;
			if(!_isCanMove) return;
			_targetPosition.z = transform.position.z;
			_targetPosition.y = transform.position.y;
			// A Lerp factor of 100 is clamped to 1, so the enemy snaps to face the target at once.
			transform.rotation = Quaternion.Lerp(transform.rotation, Quaternion.LookRotation(_targetPosition - transform.position), 100f);
		}
	}
	
	public float speed {
		get {
			return _speed;
		}
		set {
			_speed = value;
		}
	}
	
	public float distanse {
		get {
			return Vector3.Distance(_targetPosition, transform.position);
		}
	}
}
