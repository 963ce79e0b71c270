/*
 * Contract for touch-reactive objects: touch handler, target transform and kind.
 */
using UnityEngine;

public interface ITouchableObject
{
	bool handleTouch (TouchPhase touchPhase);

	Transform target {
		get;
	}

	TouchableObjectType touchObjectType {
		get;
	}
}
