/*
 * Starts a timer on an object's first update while enabled. Once maxTime seconds have passed, it
 * returns the object or its parent to SpawnController, or, for a vampire, swaps it for the sibling
 * "rip". OnDisable clears the flag so a reused object restarts its timer.
 */
using UnityEngine;

public class DeleteAfterAnimation : BaseObject {
	private float time;
	public float maxTime = 2f;
	public bool		isVampire;
	private bool	isInitialized;

	private void	Initialize()
	{
		time = Time.time;
		isInitialized = true;
	}

	// Update is called once per frame
	private void Update () {

		if (! isInitialized){
			Initialize ();
		}


		if (Time.time - time >= maxTime) {
			if (! isVampire) {
				// A root object is removed itself and decrements the count only if it has a
				// BaseDeath, while a child removes its parent and always decrements it.
				if (transform.parent == null) {
					if (GetComponent<BaseDeath> () != null) {
						SpawnController.runtime.DecreaseQuantity ();
					}
					SpawnController.runtime.Remove (gameObject);
				} else {
					SpawnController.runtime.Remove (transform.parent.gameObject);
					SpawnController.runtime.DecreaseQuantity ();
				}
			} else {
				// Deactivating this object stops its Update, so the rip swap runs only once.
				gameObject.SetActive(false);

				Transform ripSprite = transform.parent.FindChild("rip");
				ripSprite.gameObject.SetActive(true);
				ripSprite.parent.rotation = Quaternion.Euler(new Vector3(0,180,0));
				Vector3	pos = ripSprite.parent.position;
				pos.z = -23;
				ripSprite.parent.position = pos;
			}
		}
	}

	private void	OnDisable()
	{
		isInitialized = false;
	}
}
