/*
 * A grave the player taps to finish off. After tapNumber taps, Kill awards a star when flagged and
 * reports a mob death. If the timer runs out first, Resurrect spawns a Vampire or Vampire2 mob,
 * and the next Update tears the grave down.
 */
using UnityEngine;

public class Grave : MonoBehaviour 
{
	public int tapNumber = 3;
	public bool isGold;
	public bool isSW = false;
	public float timeToResurrect = 5;

	private bool isResurrected;
	private bool isClicked;

	public int framesToReturnScale = 2;
	private int curFramesToReturnScale;

	void Start()
	{
		// Freezing the parent's body keeps the grave in place.
		transform.parent.rigidbody.isKinematic = true;
		transform.parent.rigidbody.useGravity = false;

		curFramesToReturnScale = framesToReturnScale;
	}

	public void OnClick()
	{
		SoundController.SoundPlay("mogilka");
		tapNumber--;
		
		// Tap feedback: the grave grows 10% and shrinks back after framesToReturnScale frames. A
		// repeat tap before then only restarts the count.
		if(!isClicked) transform.localScale *= 1.1f;
		isClicked = true;
		curFramesToReturnScale = framesToReturnScale;
		
		// Only the tap that brings the count to exactly 0 kills.
		if(tapNumber == 0) Kill();
	}

	private void Kill()
	{
		if(isGold)
		{
			SpawnController.runtime.AddStar(transform.position + new Vector3(0, 10, 0));
		}
		else if(isSW) SpawnController.runtime.AddStar(transform.position + new Vector3(0, 10, 0), true);

		SpawnController.runtime.MobDeath(false);
		Destroy(transform.parent.gameObject);
		SpawnController.runtime.DecreaseQuantity();
	}

	void Update()
	{
		if(isClicked)
		{
			curFramesToReturnScale--;
			if(curFramesToReturnScale == 0)
			{
				transform.localScale /= 1.1f;
				isClicked = false;
			}
		}

		// This cleanup runs the frame after Resurrect: the grave hides, the vampireDead child
		// shows, the parent is destroyed and the count drops.
		if(isResurrected)
		{
			gameObject.SetActive(false);
            transform.parent.FindChild("vampireDead").gameObject.SetActive(true);
			Destroy(transform.parent.gameObject);
			SpawnController.runtime.DecreaseQuantity();
		}
		else
		{
			timeToResurrect -= Time.deltaTime;
			if(timeToResurrect <= 0) Resurrect();
		}
	}

	private void Resurrect()
	{
		// The mob gets direction Left when the grave is right of the princess, and Right
		// otherwise.
		SpawnController.runtime.Add(transform.parent.name.Contains("Vampire2") ? "Vampire2" : "Vampire", transform.parent, 1, transform.position.x > BasePrincess.runtime.transform.position.x ? MobDirection.Left : MobDirection.Right, true);
        isResurrected = true;
	}
}
