using UnityEngine;

/// <summary>
/// On the pause popup's panel: once isCanDisable is set, it waits for the panel's closing tween to
/// end, then closes the popup and lets time run again.
/// </summary>
public class PauseOff : MonoBehaviour
{
	public bool isCanDisable;

	void Update()
	{
		if (isCanDisable && !GetComponent<TweenPosition>().enabled)
		{
			isCanDisable = false;
			Time.timeScale = 1.0f;
			MenuController.runtime.ClosePopup(false);
		}
	}
}
