/*
 * Sets up the in-game weapon menu on each open. It looks up the princess, the WeaponMenu object
 * and the camera, moves the menu to its local origin, and configures two weapon buttons from
 * GlobalDataKeeper.levelWeapons.
 */
using UnityEngine;
using System;

public class WindowWeapon : WindowMenu
{
	private BasePrincess princess;
	private GameObject window;
	private Camera camera;
	
	public WindowWeapon() { }
	
	public override void Open()
	{
		base.Open();
		
		princess = (BasePrincess) UnityEngine.Object.FindObjectOfType(typeof(BasePrincess));
		window = GameObject.Find("WeaponMenu");
		camera = ((CameraController) UnityEngine.Object.FindObjectOfType(typeof(CameraController))).GetComponent<Camera>();
		window.transform.localPosition = Vector3.zero;
		InitWeaponButtons();
	}
	
	// PRIVATE METHODS
	
	private void InitWeaponButtons()
	{
		for(int i = 0; i < 2; i++)
		{
			BaseButton button = GameObject.Find("WWeapon" + (i + 1).ToString() + "_btn").GetComponent<BaseButton>();
			button.pictureSprite.spriteName = GlobalDataKeeper.levelWeapons[i];
				
			int reachedLevel = GlobalDataKeeper.isEditorMode ? GlobalDataKeeper.currentLevel 
				: GlobalDataKeeper.openLevel;
				
			// A blank slot, or a weapon unlocking after the reached level, gets a disabled button
			// with no picture. The blank test comes first, so Enum.Parse never sees "blank".
			if (GlobalDataKeeper.levelWeapons[i] == "blank"
				|| Common.weaponAvailableAfter[(GunType) Enum.Parse(typeof(GunType), 
				GlobalDataKeeper.levelWeapons[i])] > reachedLevel)
			{
				button.enabled = false;
				button.transform.FindChild("Picture").gameObject.SetActive(false);
			}
			else 
			{
				// A usable weapon registers its button in AttackController by GunType value; the
				// button stays disabled while that gun reloads or is already in use.
				AttackController.runtime.gunButtons[(int) Enum.Parse(typeof(GunType), 
					GlobalDataKeeper.levelWeapons[i])] = button;
				if (AttackController.runtime.reloadTime[(int) Enum.Parse(typeof(GunType), 
					GlobalDataKeeper.levelWeapons[i])] > 0
					|| AttackController.runtime.curGunType == (GunType) Enum.Parse(typeof(GunType), 
					GlobalDataKeeper.levelWeapons[i]))
					button.enabled = false;
			}
		}
	}
}
