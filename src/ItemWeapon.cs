using UnityEngine;

/// <summary>
/// A weapon in the difficulty window's list: the lock and the level that unlocks it.
/// </summary>
public class ItemWeapon : MonoBehaviour
{
	public UILabel lvlLbl;
	public UILabel lvlLbl_lvl;
	public GameObject spritelock;
}
