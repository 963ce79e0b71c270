/*
 * Hit points for the tower and for wall pieces, kept in a Life component added in Awake. Damage
 * applies only to an object named exactly Tower or one whose parent is named Wall. When life runs
 * out, the tower restarts the level and refills, and a wall piece destroys its parent.
 */
using UnityEngine;

public class BaseTower : BaseObject 
{
	
	#region локальные переменные
	private float deltaTimeKickSound;
	#endregion

	
	#region  публичные переменные


	public int hitPoint;
	#endregion

	
	#region приватные переменные
	private Life _life;
	#endregion

	
	#region Ресольверы
	public Transform healthbar;
	public static Transform tower;
	#endregion
	
	#region  Start, Update
	/// <summary>
	/// Awake this instance.
	/// </summary>
	private void Awake()
	{
		_life = gameObject.AddComponent<Life>();
		// Any object whose name contains Tower becomes the static tower.
		if(name.Contains("Tower")) tower = transform;
		Init();
	}

	public void Init()
	{
		_life.hitPoint = hitPoint;
		_life.maxHitPoint = hitPoint;
		_life.isLife = true;
	}


	private void Update()
	{
		if (name == "Tower" && deltaTimeKickSound > 0) deltaTimeKickSound -= Time.deltaTime;
	}
	#endregion
	#region публичные методы
	public void Damage(int damage)
	{
		if (name == "Tower") {
			_life.SetDamage (damage);
			int i = Random.Range(1, 4); 
			// The kick sound is rate-limited: after it plays, 10 to 20 seconds, counted down in
			// Update, must pass before it plays again.
			if (deltaTimeKickSound <= 0) {
				SoundController.SoundPlay("Kick");
				deltaTimeKickSound = Random.Range(10.0f, 20.0f);
			}
				}
		
		if (transform.parent != null && transform.parent.name == "Wall") {
			_life.SetDamage (damage);
		}
		
		if (!_life.isLife && name == "Tower") 
			Death ();
		
		if(!_life.isLife && transform.parent.name == "Wall")
			DeathWall();
	}
	
	public void Damage(float damage)
	{
		if(name == "Tower") _life.SetDamage(damage);
		if(transform.parent != null && transform.parent.name == "Wall") 
			_life.SetDamage(damage);
		if(!_life.isLife && name == "Tower") Death();
		if(!_life.isLife && transform.parent.name == "Wall") DeathWall();
	}
	
	private void DeathWall()
	{
		SoundController.SoundPlay("WallCrash");
		Destroy (transform.parent.gameObject);
	}
	
	private void Death()
	{
		SpawnController.runtime.Restart ();
		Init ();
	}
	#endregion

}
