using UnityEngine;

/// <summary>
/// Plays the princess's idle clip after she has stood still for idleDelay seconds, showing her idle
/// props while it plays. DeleteStuff hides the props when she has to walk or shoot.
/// </summary>
public class IdleAnimationController : BaseObject
{
	public static IdleAnimationController runtime;

	public GameObject[] stuff;
	const string idleClip = "Idle_Hair";
	const float idleDelay = 8f;

	private float idleTime;
	private bool isIdle;

	void Awake()
	{
		runtime = this;
	}

	void Update()
	{
		if (isIdle)
		{
			if (!animation.IsPlaying(idleClip))
			{
				DeleteStuff();
			}
			return;
		}
		if (!BasePrincess.runtime.hasArrived || AttackController.runtime.isShooting || animation.isPlaying)
		{
			idleTime = 0;
			return;
		}
		idleTime += Time.deltaTime;
		if (idleTime >= idleDelay && animation.Play(idleClip))
		{
			isIdle = true;
			foreach (GameObject item in stuff)
			{
				item.SetActive(true);
			}
		}
	}

	public void DeleteStuff()
	{
		isIdle = false;
		idleTime = 0;
		foreach (GameObject item in stuff)
		{
			item.SetActive(false);
		}
	}
}
