/*
 * Caches transform, game object, animation, rigidbody and collider in private fields in Awake, for
 * this class's own use.
 */
using UnityEngine;

public class BaseObject : MonoBehaviour
{
	#region резольверы
	private new Transform transform;
	private new GameObject gameObject;
	private new Animation animation;
	private new Rigidbody rigidbody;
	private new Collider collider;
	#endregion
	
	#region  Start, Update
	
	private void Awake()
	{
		transform = base.transform;
		gameObject = base.gameObject;
		animation = base.animation;
		rigidbody = base.rigidbody;
		collider = base.collider;
	}
	#endregion
}
