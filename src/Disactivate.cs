/*
 * When called on a tween in group 1, hides the tween's parent. If the menu's current object is one
 * of four named screens, it first moves the parent's "Background" child under that screen with its
 * collider off.
 */
using UnityEngine;

public class Disactivate : MonoBehaviour {

	public void	Disactive ()
	{
		// Tweens in any other group leave the parent active.
		if (GetComponent<TweenPosition>().tweenGroup == 1) {
			if (MenuController.runtime.currentObject.name == "Upgrades" || 
			    MenuController.runtime.currentObject.name == "Achivments" ||
			    MenuController.runtime.currentObject.name == "LevelSelect" ||
			    MenuController.runtime.currentObject.name == "UpgradesDragon"){
				Transform	bg = transform.parent.FindChild ("Background");
				if (bg != null) {
					bg.parent = MenuController.runtime.currentObject;
					bg.collider.enabled = false;
				}
			}
			transform.parent.gameObject.SetActive (false);
		}
	}
}
