using UnityEngine;

/// <summary> This currently-unimplemented script would be used to control the weapon spawn.</summary>
public class WeaponController : MonoBehaviour {

    /// <summary>
    /// Static slot for a shared instance; nothing shown here assigns it, so it stays null until
    /// other code sets it.
    /// </summary>
    public static WeaponController runtime;
    public enum Weapon { 
		Bomb,
		Catapult,
		Cobble,
		Collapsar,
		Crusher,
		Dove,
		HighGravity,
		LowGravity,
		Saw,
		Slow,
		Stone,
		Storm		
	};

    /// <summary>This function would be use to add (spawn) weapons.</summary>
    public void Add(Weapon weapon)
	{
		// Every case is empty and there is no default, so any value, including one outside the
		// enum, returns without effect.
		switch(weapon) {
		case Weapon.Bomb:

			break;
		case Weapon.Catapult:

			break;
		case Weapon.Cobble:

			break;
		case Weapon.Collapsar:

			break;
		case Weapon.Crusher:

			break;
		case Weapon.Dove:

			break;
		case Weapon.HighGravity:

			break;
		case Weapon.LowGravity:

			break;
		case Weapon.Saw:

			break;
		case Weapon.Slow:

			break;
		case Weapon.Stone:

			break;
		case Weapon.Storm:

			break;
		}
    }

	/// <summary>This function aim to show where new weapon are going to spawn but it is not actually
	/// use. 
	/// </summary>
	public Vector3[] PriorityPosition(int quantity)
	{
		// Ignores quantity and always returns a single zero vector, even when quantity is zero or
		// negative.
		Vector3[] position = {Vector3.zero};
		return position;
	}
}
