/*
 * Base touchable object: a serialized target, a kind set by subclasses, and a touch handler that
 * accepts every touch by default.
 */
using UnityEngine;

public class TouchableObject : BaseObject, ITouchableObject {
	[SerializeField] private Transform _target;

    #region ITouchableObject implementation

    public TouchableObjectType touchObjectType { get; protected set; }


	public Transform target {
		get { return _target; }
	}
	
	public virtual bool handleTouch(TouchPhase touchPhase) {
		return true;
	}

    #endregion
}
