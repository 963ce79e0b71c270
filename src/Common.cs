/*
 * Holds static lookup tables filled by init: the threshold at which each super weapon and gun
 * becomes available, and sprite names for each mob death type. The tables stay null until init
 * runs, and each call replaces them with fresh dictionaries.
 */
using UnityEngine;
using System.Collections.Generic;

public class Common {

	public static Dictionary<MobDeath, string[]>			mobDeaths;
	public static Dictionary<GunType, int>					weaponAvailableAfter;
	public static Dictionary<SuperWeapons, int>				swAvailableAfter;

	public static void	init ()
	{

		swAvailableAfter = new Dictionary<SuperWeapons, int> ();

		// Entries are not listed in threshold order, for example Repair (12) follows Mine (13), so
		// sort by value if order matters.
		swAvailableAfter [SuperWeapons.Cobble] = 3; 
		swAvailableAfter [SuperWeapons.Slow] = 9; 
		swAvailableAfter [SuperWeapons.Mine] = 13; 
		swAvailableAfter [SuperWeapons.Airstrike] = 18; 
		swAvailableAfter [SuperWeapons.Freeze] = 20; 
		swAvailableAfter [SuperWeapons.Repair] = 12; 
		swAvailableAfter [SuperWeapons.Wall] = 5; 
		swAvailableAfter [SuperWeapons.Lightning] = 15;

		weaponAvailableAfter = new Dictionary<GunType, int> ();
				
		weaponAvailableAfter [GunType.Revolver] = 1;
		weaponAvailableAfter [GunType.Grenade] = 3;
		weaponAvailableAfter [GunType.Uzi] = 6;
		weaponAvailableAfter [GunType.Bazooka] = 11;
		weaponAvailableAfter [GunType.Shotgun] = 16;
		weaponAvailableAfter [GunType.TommyGun] = 21;
		weaponAvailableAfter [GunType.GrenadeLauncher] = 26;
		weaponAvailableAfter [GunType.M60] = 30;

		mobDeaths = new Dictionary<MobDeath, string[]>();
		// Add throws on a duplicate key, which cannot happen here because the dictionary was just
		// created.
		mobDeaths.Add(MobDeath.ZombiWOHips, new string[]{"zombieHip1","zombieHip2"});
	}
}
