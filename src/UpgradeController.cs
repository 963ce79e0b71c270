/*
 * Keeps the game's upgrade catalog as static data: one BaseUpgrade per tool, gun and dragon, three
 * lists that group them, and a table of starting int values keyed by upgrade name. The BaseUpgrade
 * fields and the group lists are created when the class is first used. Their names, prices and
 * per-level stats are filled in only when a component instance runs Start, so code that reads
 * those values must run after that. Per-level stats are parallel lists read at the same index, and
 * each price list holds -1 at index 0. Because everything is static, a second instance's Start
 * reassigns the same fields with identical values.
 */
using UnityEngine;
using System.Collections.Generic;

public class UpgradeController : MonoBehaviour {

	/// <summary>
	/// These static fields are shared by every UpgradeController. They keep whatever BaseUpgrade's
	/// constructor gives them until Start assigns their names and stats.
	/// </summary>
	static BaseUpgrade Airstrike = new BaseUpgrade();
	static BaseUpgrade Cobble = new BaseUpgrade();
	static BaseUpgrade Freeze = new BaseUpgrade();
	static BaseUpgrade Mine = new BaseUpgrade();
	static BaseUpgrade Repair = new BaseUpgrade();
	static BaseUpgrade Lightning = new BaseUpgrade();
	static BaseUpgrade Slow = new BaseUpgrade();
	static BaseUpgrade Dummy = new BaseUpgrade();
	static BaseUpgrade Wall = new BaseUpgrade();

	static BaseUpgrade Revolver = new BaseUpgrade();
	static BaseUpgrade Uzi = new BaseUpgrade();
	static BaseUpgrade Bazooka = new BaseUpgrade();
	static BaseUpgrade TommyGun = new BaseUpgrade();
	static BaseUpgrade Shotgun = new BaseUpgrade();
	static BaseUpgrade Grenade = new BaseUpgrade();
	static BaseUpgrade Bow = new BaseUpgrade();
	static BaseUpgrade Slingshot = new BaseUpgrade();
	static BaseUpgrade M60 = new BaseUpgrade();
	static BaseUpgrade GrenadeLauncher = new BaseUpgrade();

	static BaseUpgrade Bazooka4 = new BaseUpgrade();
	static BaseUpgrade Boomerang = new BaseUpgrade();

	static BaseUpgrade Fire = new BaseUpgrade();
	static BaseUpgrade Ice = new BaseUpgrade();
	static BaseUpgrade Poison = new BaseUpgrade();

	/// <summary>
	/// Nothing in this class assigns UpgradeStatus, so it stays null until other code sets it.
	/// </summary>
	public static Dictionary<string, int> UpgradeStatus;
	/// <summary>
	/// Both flags start true and are public static, so one value lasts for the whole run. Nothing
	/// in this class changes them.
	/// </summary>
	public static bool isViewed = true;
	public static bool dragonsIsViewed = true;

	/// <summary>
	/// Holds one starting int per upgrade, keyed by the strings Start writes into nameUp. Every
	/// entry starts at 0 except Bazooka4, which starts at 5. That is the last index of its
	/// six-entry damage and reloadTime lists, where the values are 3.0 and 20. The key
	/// "Fortification" has no BaseUpgrade field in this class. Dictionary keys compare
	/// case-sensitively, and reading a missing key through the indexer throws KeyNotFoundException.
	/// </summary>
	public static Dictionary<string, int> UpgradeStatusBase = new Dictionary<string, int>{
		{"Airstrike", 0},
		{"Cobble", 0},
		{"Freeze", 0},
		{"Mine", 0},
		{"Repair", 0},
		{"Lightning", 0},
		{"Slow", 0},
		{"Wall", 0},

		{"Revolver", 0},
		{"Uzi", 0},
		{"Bazooka", 0},
		{"Bazooka4", 5},
		{"TommyGun", 0},
		{"Shotgun", 0},
		{"Grenade", 0},
		{"Bow", 0},
		{"M60", 0},
		{"GrenadeLauncher", 0},

		{"Fortification", 0},

		{"Fire", 0},
		{"Ice", 0},
		{"Poison", 0}
	};

	/// <summary>
	/// The lists come after the fields they name because static initializers run in textual order.
	/// Declared above those fields, they would read them before the fields were assigned. Each list
	/// has its own order: here Grenade is second, although it is declared later.
	/// </summary>
	public static List<BaseUpgrade> GunItem = new List<BaseUpgrade>{Revolver, Grenade, Uzi, Bazooka, Shotgun, TommyGun, GrenadeLauncher, M60, Bazooka4};

	/// <summary>
	/// Groups the eight tool upgrades. Their order differs from both their declaration order and
	/// the order Start fills them in.
	/// </summary>
	public static List<BaseUpgrade> SWItem = new List<BaseUpgrade>{Cobble, Mine, Lightning, Airstrike, Slow, Freeze, Wall, Repair};

	/// <summary>
	/// Lists the dragons as Fire, Poison, Ice, while UpgradeStatusBase lists them as Fire, Ice,
	/// Poison.
	/// </summary>
	public static List<BaseUpgrade> DragonItem = new List<BaseUpgrade>{Fire, Poison, Ice};

	// Use this for initialization
	void Start () {
		//Wall
		Wall.nameUp = "Wall";
		// Unity calls Start once per component instance before its first Update. Each block sets
		// nameUp, which matches the UpgradeStatusBase key, and nameLabel, which can differ:
		// GrenadeLauncher gets "Grenade Launcher" and Fire gets "Red Dragon". Each block also sets
		// the per-level lists, an unlock level and a sprite name.
		Wall.nameLabel = "Wall";
		// Tool upgrades use four-entry lists, so their indexes run 0 to 3. Wall's damage goes 15,
		// 25, 35, 50.
		Wall.damage = new List<float>{ 15, 25, 35, 50};
		// Paid amounts start at index 1, after the -1 at index 0. For Wall, index 2 holds 60.
		Wall.price = new List<int>{ -1, 45, 60, 80};
		Wall.description = new List<string>{"You shall not pass.","You shall not pass.","You shall not pass.","You shall not pass."};
		// availableLevel is one int per upgrade. Wall uses 5, Revolver and Bow use 1, and Bazooka4
		// uses 100.
		Wall.availableLevel = 5;
		Wall.spriteName = "Wall";

		//Slow
		Slow.nameUp = "Slow";
		Slow.nameLabel = "Slow mode";
		// Slow sets duration rather than damage, so its damage keeps whatever BaseUpgrade starts
		// with. Freeze does the same.
		Slow.duration = new List<float>{ 5, 7, 9, 12};
		Slow.price = new List<int>{ -1, 30, 40, 50};
		Slow.description = new List<string>{"Cccomme tttooo mmmee","Cccomme tttooo mmmee","Cccomme tttooo mmmee","Cccomme tttooo mmmee"};
		Slow.availableLevel = 9;
		Slow.spriteName = "Slow";

		//Lightning
		Lightning.nameUp = "Lightning";
		Lightning.nameLabel = "Lightning";
		Lightning.damage = new List<float>{ 1, 2, 3, 6};
		Lightning.price = new List<int>{ -1, 50, 75, 115};
		Lightning.description = new List<string>{"Strikes twice in the same place. It's verified.","Strikes twice in the same place. It's verified.","Strikes twice in the same place. It's verified.","Strikes twice in the same place. It's verified."};
		Lightning.availableLevel = 15;
		Lightning.spriteName = "Lightning";

		//Repair
		Repair.nameUp = "Repair";
		Repair.nameLabel = "Repair";
		// Repair sets both damage and duration. At index 3 damage jumps to 100 and duration drops
		// to 0.
		Repair.damage = new List<float>{ 20, 30, 40, 100};
		Repair.duration = new List<float>{ 7, 5, 5, 0};
		Repair.price = new List<int>{ -1, 45, 60, 90};
		Repair.description = new List<string>{"Fixes things better than your neighbour","Fixes things better than your neighbour","Fixes things better than your neighbour","Fixes things better than your neighbour"};
		Repair.availableLevel = 12;
		Repair.spriteName = "Repair";

		//Mine
		Mine.nameUp = "Mine";
		Mine.nameLabel = "Mine";
		// Mine's damage rises only once, staying at 1 for indexes 0–1 and at 3 for indexes 2–3.
		Mine.damage = new List<float>{ 1, 1, 3, 3};
		Mine.price = new List<int>{ -1, 35, 40, 60};
		Mine.description = new List<string>{"Zombie is here, and there, and everywhere","Zombie is here, and there, and everywhere","Zombie is here, and there, and everywhere","Zombie is here, and there, and everywhere"};
		Mine.availableLevel = 13;
		Mine.spriteName = "Mine";

		//Freeze
		Freeze.nameUp = "Freeze";
		Freeze.nameLabel = "Freeze";
		Freeze.duration = new List<float>{ 5, 7, 9, 12};
		Freeze.price = new List<int>{ -1, 50, 70, 90};
		Freeze.description = new List<string>{"Winter is comming","Winter is comming","Winter is comming","Winter is comming"};
		Freeze.availableLevel = 20;
		Freeze.spriteName = "Freeze";

		//Cobble
		Cobble.nameUp = "Cobble";
		Cobble.nameLabel = "Cobble";
		Cobble.damage = new List<float>{ 1, 2, 3, 5};
		Cobble.price = new List<int>{ -1, 15, 20, 40};
		Cobble.description = new List<string>{"Stones and stones will break your bones","Stones and stones will break your bones","Stones and stones will break your bones","Stones and stones will break your bones"};
		Cobble.availableLevel = 3;
		Cobble.spriteName = "Cobble";

		//Airstrike
		Airstrike.nameUp = "Airstrike";
		Airstrike.nameLabel = "Airstrike";
		Airstrike.damage = new List<float>{ 1, 2, 3, 5};
		Airstrike.price = new List<int>{ -1, 70, 120, 150};
		Airstrike.description = new List<string>{"The death you wouldn't wish on my worst enemy","The death you wouldn't wish on my worst enemy","The death you wouldn't wish on my worst enemy","The death you wouldn't wish on my worst enemy"};
		Airstrike.availableLevel = 18;
		Airstrike.spriteName = "Airstrike";

		//Dummy
		Dummy.nameUp = "Dummy";
		Dummy.nameLabel = "Dummy";
		// Dummy's damage is 0 at index 0, while its paid prices run 6, 8, 44.
		Dummy.damage = new List<float>{ 0, 1, 2, 3};
		Dummy.price = new List<int>{ -1, 6, 8, 44};
		Dummy.description = new List<string>{"Description","Description","Description","Description"};
		Dummy.availableLevel = 4;
		Dummy.spriteName = "Dummy";

		//Revolver
		Revolver.nameUp = "Revolver";
		Revolver.nameLabel = "Revolver";
		// Gun lists hold six entries, indexes 0 to 5. For Revolver at index 2 they give damage
		// 1.5, reloadTime 18 and price 22. reloadTime drops by exactly 1 per index.
		Revolver.damage = new List<float>{ 0.5f, 1.0f, 1.5f, 2.0f, 2.5f, 3.0f};
		Revolver.reloadTime = new List<float>{ 20.0f, 19.0f, 18.0f, 17.0f, 16.0f, 15.0f};
		Revolver.price = new List<int>{ -1, 12, 22, 32, 42, 52};
		Revolver.description = new List<string>{"For Russian roulette's fans","For Russian roulette's fans","For Russian roulette's fans","For Russian roulette's fans","For Russian roulette's fans","For Russian roulette's fans"};
		Revolver.availableLevel = 1;
		Revolver.spriteName = "Revolver";

		//Uzi
		Uzi.nameUp = "Uzi";
		Uzi.nameLabel = "Uzi";
		Uzi.damage = new List<float>{ 0.5f, 1.0f, 1.5f, 2.0f, 2.5f, 3.0f};
		Uzi.reloadTime = new List<float>{ 25.0f, 24.0f, 23.0f, 22.0f, 21.0f, 20.0f};
		Uzi.price = new List<int>{ -1, 17, 32, 47, 62, 77};
		Uzi.description = new List<string>{"Maximum Death with Minimum Size","Maximum Death with Minimum Size","Maximum Death with Minimum Size","Maximum Death with Minimum Size","Maximum Death with Minimum Size","Maximum Death with Minimum Size"};
		Uzi.availableLevel = 6;
		// buyPrice is assigned only for some upgrades: Uzi here, plus Bazooka, TommyGun, Shotgun,
		// M60, GrenadeLauncher, Bazooka4, Ice and Poison. Revolver, Grenade and Fire keep
		// BaseUpgrade's default.
		Uzi.buyPrice = 250;
		Uzi.spriteName = "Uzi";

		//Bazooka
		Bazooka.nameUp = "Bazooka";
		Bazooka.nameLabel = "Bazooka";
		Bazooka.damage = new List<float>{ 2.0f, 2.5f, 3.0f, 3.5f, 4.0f, 4.5f};
		Bazooka.reloadTime = new List<float>{ 35.0f, 34.0f, 33.0f, 32.0f, 31.0f, 30.0f};
		// Bazooka's prices rise by 17 per index after index 1: 18, 35, 52, 69, 86.
		Bazooka.price = new List<int>{ -1, 18, 35, 52, 69, 86};
		Bazooka.description = new List<string>{"Quick Death","Quick Death","Quick Death","Quick Death","Quick Death","Quick Death"};
		Bazooka.availableLevel = 11;
		Bazooka.buyPrice = 290;
		Bazooka.spriteName = "Bazooka";

		//TommyGun
		TommyGun.nameUp = "TommyGun";
		TommyGun.nameLabel = "TommyGun";
		TommyGun.damage = new List<float>{ 0.5f, 1.0f, 1.5f, 2.0f, 2.5f, 3.0f};
		TommyGun.reloadTime = new List<float>{ 45.0f, 44.0f, 43.0f, 42.0f, 41.0f, 40.0f};
		TommyGun.price = new List<int>{ -1, 30, 50, 70, 90, 110};
		TommyGun.description = new List<string>{"Run for your lives","Run for your lives","Run for your lives","Run for your lives","Run for your lives","Run for your lives"};
		TommyGun.availableLevel = 21;
		TommyGun.buyPrice = 340;
		TommyGun.spriteName = "TommyGun";

		//Shotgun
		Shotgun.nameUp = "Shotgun";
		Shotgun.nameLabel = "Shotgun";
		Shotgun.damage = new List<float>{ 2.0f, 2.5f, 3.0f, 3.5f, 4.0f, 4.5f};
		Shotgun.reloadTime = new List<float>{ 40.0f, 39.0f, 38.0f, 37.0f, 36.0f, 35.0f};
		Shotgun.price = new List<int>{ -1, 20, 37, 54, 71, 88};
		Shotgun.description = new List<string>{"Kills even dead","Kills even dead","Kills even dead","Kills even dead","Kills even dead","Kills even dead"};
		Shotgun.availableLevel = 16;
		Shotgun.buyPrice = 380;
		Shotgun.spriteName = "Shotgun";

		//Grenade
		Grenade.nameUp = "Grenade";
		Grenade.nameLabel = "Grenade";
		// Grenade's damage rises by 0.5 per index from 1.0 to 3.5, and its reloadTime falls from
		// 40 to 35.
		Grenade.damage = new List<float>{ 1.0f, 1.5f, 2.0f, 2.5f, 3.0f, 3.5f};
		Grenade.reloadTime = new List<float>{ 40.0f, 39.0f, 38.0f, 37.0f, 36.0f, 35.0f};
		Grenade.price = new List<int>{ -1, 17, 27, 37, 47, 57};
		Grenade.description = new List<string>{"Ka-Boom!","Ka-Boom!","Ka-Boom!","Ka-Boom!","Ka-Boom!","Ka-Boom!"};
		Grenade.availableLevel = 3;
		Grenade.spriteName = "Grenade";

		//Bow
		Bow.nameUp = "Bow";
		Bow.nameLabel = "Bow";
		// Bow uses four-entry lists like the tools, and its reloadTime steps 5, 4, 4, 3.
		Bow.damage = new List<float>{ 1.0f, 1.0f, 1.5f, 1.5f};
		Bow.reloadTime = new List<float>{ 5.0f, 4.0f, 4.0f, 3.0f};
		Bow.price = new List<int>{ -1, 10, 25, 50};
		Bow.description = new List<string>{"Description","Description","Description","Description"};
		Bow.availableLevel = 1;
		Bow.spriteName = "Bow";

		//Slingshot
		Slingshot.nameUp = "Slingshot";
		Slingshot.nameLabel = "Slingshot";
		// Slingshot sets damage and price but no reloadTime.
		Slingshot.damage = new List<float>{ 1.0f, 2.0f, 3.0f, 4.0f};
		Slingshot.price = new List<int>{ -1, 100, 200, 300};
		Slingshot.description = new List<string>{"Description","Description","Description","Description"};
		Slingshot.availableLevel = 1;
		Slingshot.spriteName = "Slingshot";

		//M60
		M60.nameUp = "M60";
		M60.nameLabel = "M60";
		M60.damage = new List<float>{ 0.5f, 1.0f, 1.5f, 2.0f, 2.5f, 3.0f};
		M60.reloadTime = new List<float>{ 60.0f, 59.0f, 58.0f, 57.0f, 56.0f, 55.0f};
		M60.price = new List<int>{ -1, 30, 55, 80, 105, 130};
		M60.description = new List<string>{"You shall not pass","You shall not pass","You shall not pass","You shall not pass","You shall not pass","You shall not pass"};
		// M60 unlocks at availableLevel 30, the highest among the guns except Bazooka4's 100.
		M60.availableLevel = 30;
		M60.buyPrice = 450;
		M60.spriteName = "M60";

		//GrenadeLauncher
		GrenadeLauncher.nameUp = "GrenadeLauncher";
		GrenadeLauncher.nameLabel = "Grenade Launcher";
		GrenadeLauncher.damage = new List<float>{ 1.0f, 1.5f, 2.0f, 2.5f, 3.0f, 3.5f};
		GrenadeLauncher.reloadTime = new List<float>{ 50.0f, 49.0f, 48.0f, 47.0f, 46.0f, 45.0f};
		GrenadeLauncher.price = new List<int>{ -1, 40, 62, 84, 106, 128};
		GrenadeLauncher.description = new List<string>{"Flame wall","Flame wall","Flame wall","Flame wall","Flame wall","Flame wall"};
		GrenadeLauncher.availableLevel = 26;
		GrenadeLauncher.buyPrice = 400;
		GrenadeLauncher.spriteName = "GrenadeLauncher";

		//Bazooka4
		Bazooka4.nameUp = "Bazooka4";
		Bazooka4.nameLabel = "Multicharged bazooka";
		Bazooka4.damage = new List<float>{ 1.0f, 2.0f, 3.0f, 3.0f, 3.0f, 3.0f};
		// Bazooka4's reloadTime is 20 at every index, and its damage stops rising after index 2.
		// So the 3.0 at its starting index 5 matches indexes 2 through 4.
		Bazooka4.reloadTime = new List<float>{ 20.0f, 20.0f, 20.0f, 20.0f, 20.0f, 20.0f};
		Bazooka4.price = new List<int>{ -1, 0, 0, 0, 0, 0, 0};
		Bazooka4.description = new List<string>{"True Death","True Death","True Death","True Death","True Death","True Death"};
		Bazooka4.availableLevel = 100;
		Bazooka4.buyPrice = 750;
		Bazooka4.spriteName = "Bazooka4";

		//Boomerang
		Boomerang.nameUp = "Boomerang";
		Boomerang.nameLabel = "Boomerang";
		// Boomerang's damage rises in pairs, 4.0, 4.0, 5.5, 5.5, while its reloadTime goes 40, 35,
		// 35, 30.
		Boomerang.damage = new List<float>{ 4.0f, 4.0f, 5.5f, 5.5f};
		Boomerang.reloadTime = new List<float>{ 40.0f, 35.0f, 35.0f, 30.0f};
		Boomerang.price = new List<int>{ -1, 80, 150, 150};
		Boomerang.description = new List<string>{"Description","Description","Description","Description"};
		Boomerang.availableLevel = 1;
		Boomerang.spriteName = "Fire";

		//Fire
		Fire.nameUp = "Fire";
		Fire.nameLabel = "Red Dragon";
		// Dragon lists hold six entries. Fire's reloadTime falls by 1 per index from 10 to 5, and
		// its price rises by 20 per index after index 1.
		Fire.damage = new List<float>{ 0.5f, 1.0f, 1.5f, 2.0f, 2.5f, 3.0f};
		Fire.reloadTime = new List<float>{ 10.0f, 9.0f, 8.0f, 7.0f, 6.0f, 5.0f};
		Fire.price = new List<int>{ -1, 20, 40, 60, 80, 100};
		Fire.description = new List<string>{"Best friend against troublesome fans","Best friend against troublesome fans","Best friend against troublesome fans","Best friend against troublesome fans","Best friend against troublesome fans","Best friend against troublesome fans"};
		Fire.availableLevel = 2;
		Fire.spriteName = "Fire";

		//Ice
		Ice.nameUp = "Ice";
		Ice.nameLabel = "Blue Dragon";
		Ice.damage = new List<float>{ 1.0f, 1.5f, 2.0f, 2.5f, 3.0f, 3.5f};
		Ice.reloadTime = new List<float>{ 8.0f, 7.0f, 6.0f, 5.0f, 4.0f, 3.0f};
		// Ice's price rises by 35 per index after index 1: 40, 75, 110, 145, 180.
		Ice.price = new List<int>{ -1, 40, 75, 110, 145, 180};
		Ice.description = new List<string>{"Chill of fear. Turns enemies into ice-cubes","Chill of fear. Turns enemies into ice-cubes","Chill of fear. Turns enemies into ice-cubes","Chill of fear. Turns enemies into ice-cubes","Chill of fear. Turns enemies into ice-cubes","Chill of fear. Turns enemies into ice-cubes"};
		Ice.availableLevel = 13;
		Ice.buyPrice = 500;
		Ice.spriteName = "Ice";

		//Poison
		Poison.nameUp = "Poison";
		Poison.nameLabel = "Green Dragon";
		Poison.damage = new List<float>{ 2.0f, 2.5f, 3.0f, 3.5f, 4.0f, 4.5f};
		Poison.reloadTime = new List<float>{ 8.0f, 7.0f, 6.0f, 5.0f, 4.0f, 3.0f};
		// Poison's price rises by 45 per index after index 1: 50, 95, 140, 185, 230.
		Poison.price = new List<int>{ -1, 50, 95, 140, 185, 230};
		Poison.description = new List<string>{"Nightmare. The last thing you see before you're dead.","Nightmare. The last thing you see before you're dead.","Nightmare. The last thing you see before you're dead.","Nightmare. The last thing you see before you're dead.","Nightmare. The last thing you see before you're dead.","Nightmare. The last thing you see before you're dead."};
		Poison.availableLevel = 23;
		// At 700, Poison's buyPrice is above Ice's 500, and Fire sets none.
		Poison.buyPrice = 700;
		Poison.spriteName = "Poison";
	}
}
