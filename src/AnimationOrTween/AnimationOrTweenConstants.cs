/*
 * Enumerations for tween and animation playback: which input event triggers it, which direction it
 * runs, and whether the object is disabled or enabled around playing.
 */
using UnityEngine;
namespace AnimationOrTween{
	public enum Trigger
	{
		OnClick,
		OnHover,
		OnPress,
		OnHoverTrue,
		OnHoverFalse,
		OnPressTrue,
		OnPressFalse,
		OnActivate,
		OnActivateTrue,
		OnActivateFalse,
		OnDoubleClick,
		OnSelect,
		OnSelectTrue,
		OnSelectFalse,
	}

	public enum Direction
	{
		Reverse = -1,
		Toggle = 0,
		Forward = 1,
	}
	
	public enum DisableCondition 
	{
		DisableAfterReverse = -1,
		DoNotDisable = 0,
		DisableAfterForward = 1,
	}
	
	public enum EnableCondition 
	{
		DoNothing = 0,
		EnableThenPlay = 1,
	}
}
