using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The player's data shared by every scene. Load reads what was saved in PlayerPrefs, with a new
/// player's values where nothing is saved; Save writes back all that must outlive the session.
/// Values only used while the game runs (editor mode, the chosen difficulty...) stay static and are
/// left alone by Load.
/// </summary>
public class GlobalDataKeeper
{
	const int levelCount = 36;

	/// <summary>
	/// Which build this is: the paid build uses its own keys and store products.
	/// </summary>
	public static bool isPaid;
	public static bool isBillingSupported;
	public static bool isFullBought;

	public static int currentLevel = 1;
	public static int openLevel = 1;
	public static int goldAmount;
	public static int kills;
	// Throw force comes from the level editor's file, not from the save; tempPos is the editor's
	// scroll height.
	public static int force = 30;
	public static float tempPos;

	// Stars paid once for posting to Facebook or Twitter, and the super-weapon buttons in a level.
	public static int fbCots = 10;
	public static int twCots = 10;
	public static int swCount = 2;

	public static bool isFacebooked;
	public static bool isTwitted;
	public static bool isFirstTimeLaunched = true;
	public static bool isAllWeaponBought;
	public static bool isUltimateWeaponBought;
	public static bool isEditorMode;
	public static bool isFromPackEditor;
	public static bool isNewDragon;
	public static bool isWeaponSelectionHide = true;
	public static bool isWeaponButtonsHide = true;
	public static bool isSuperWeaponButtonsHide = true;
	public static bool music = true;
	public static bool sound = true;
	public static bool wasRated;

	public static ComplexityLevel complexity = ComplexityLevel.Normal;
	public static string levelPet = "None";

	public static string[] paidSKUs = { "100g", "220g", "400g", "800g", "1200g", "2000g" };
	public static string[] freeSKUs = { "100g_l", "220g_l", "400g_l", "800g_l", "1200g_l", "2000g_l" };

	public static List<string> LangList = new List<string> { "En", "Ru", "De", "Fr" };
	public static Dictionary<string, string> langDict = new Dictionary<string, string> {
		{"En", "English"}, {"Ru", "Russian"}, {"De", "German"}, {"Fr", "French"}
	};

	/// <summary>
	/// Stars won per level, from level 1 at index 0: -1 not played yet, else 0 to 3.
	/// </summary>
	public static int[] levelProgress = NewProgress();
	/// <summary>
	/// The two weapon slots: "blank" or a GunType name.
	/// </summary>
	public static string[] levelWeapons = { "Revolver", "blank" };
	public static List<SpawnController> levels = new List<SpawnController>();

	public static List<string> newStuff = new List<string>();
	public static List<string> tempStuff = new List<string>();
	public static List<string> newMob = new List<string>();
	public static List<string> newPet = new List<string>();

	static Tutorial.TutorialProgress _tutorialProgress = Tutorial.TutorialProgress.TowerDamage;

	public static Tutorial.TutorialProgress TutorialProgress
	{
		get { return _tutorialProgress; }
		set { _tutorialProgress = value; }
	}

	static string _language;

	/// <summary>
	/// Language code such as "En"; null until one is chosen. Changing it re-localises the labels.
	/// </summary>
	public static string language
	{
		get { return _language; }
		set
		{
			_language = value;
			foreach (UILocalize label in Object.FindObjectsOfType(typeof(UILocalize)))
			{
				label.Localize();
			}
		}
	}

	static int[] NewProgress()
	{
		int[] progress = new int[levelCount];
		for (int i = 0; i < progress.Length; i++)
		{
			progress[i] = -1;
		}
		return progress;
	}

	public static void Load()
	{
		currentLevel = PlayerPrefs.GetInt("currentLevel", 1);
		openLevel = PlayerPrefs.GetInt("openLevel", 1);
		goldAmount = PlayerPrefs.GetInt("gold", 0);
		kills = PlayerPrefs.GetInt("kills", 0);
		levelPet = PlayerPrefs.GetString("levelPet", "None");
		_tutorialProgress = (Tutorial.TutorialProgress)PlayerPrefs.GetInt("tutorial", 0);

		string lang = PlayerPrefs.GetString("lang", "");
		_language = lang == "" ? null : lang;

		sound = PlayerPrefsX.GetBool("sound", true);
		music = PlayerPrefsX.GetBool("music", true);
		isFacebooked = PlayerPrefsX.GetBool("Fb", false);
		isTwitted = PlayerPrefsX.GetBool("Tw", false);
		isAllWeaponBought = PlayerPrefsX.GetBool("isAllWeaponBought", false);
		isUltimateWeaponBought = PlayerPrefsX.GetBool("isUltimateWeaponBought", false);
		isFullBought = PlayerPrefsX.GetBool("isFullBought", false);
		isFirstTimeLaunched = PlayerPrefsX.GetBool("isFirstTimeLaunched", true);
		isNewDragon = PlayerPrefsX.GetBool("isNewDragon", false);
		isWeaponSelectionHide = PlayerPrefsX.GetBool("isWeaponSelectionHide", true);
		isWeaponButtonsHide = PlayerPrefsX.GetBool("isWeaponButtonsHide", true);
		isSuperWeaponButtonsHide = PlayerPrefsX.GetBool("isSuperWeaponButtonsHide", true);
		wasRated = PlayerPrefsX.GetBool("wasRated", false);

		levelProgress = NewProgress();
		string[] stars = Split(PlayerPrefs.GetString("levelProgress", ""));
		for (int i = 0; i < stars.Length && i < levelProgress.Length; i++)
		{
			levelProgress[i] = int.Parse(stars[i]);
		}
		string[] weapons = Split(PlayerPrefs.GetString("levelWeapons", ""));
		levelWeapons = weapons.Length == 2 ? weapons : new string[] { "Revolver", "blank" };

		newStuff = new List<string>(Split(PlayerPrefs.GetString("newStuff", "")));
		newMob = new List<string>(Split(PlayerPrefs.GetString("newMob", "")));
		newPet = new List<string>(Split(PlayerPrefs.GetString("newPet", "")));

		// A new player starts from the base levels; saved levels override them item by item.
		UpgradeController.UpgradeStatus = new Dictionary<string, int>(UpgradeController.UpgradeStatusBase);
		foreach (string key in UpgradeController.UpgradeStatusBase.Keys)
		{
			UpgradeController.UpgradeStatus[key] = PlayerPrefs.GetInt("upgrade_" + key, UpgradeController.UpgradeStatusBase[key]);
		}

		if (AchivmentsController.runtime != null)
		{
			foreach (Achievment ach in AchivmentsController.runtime.AchStatus)
			{
				string[] state = Split(PlayerPrefs.GetString("ach_" + ach.achID, ""));
				ach.currentCount = state.Length == 3 ? int.Parse(state[0]) : 0;
				ach.achComplete = state.Length == 3 && state[1] == "1";
				ach.achCollect = state.Length == 3 && state[2] == "1";
			}
		}
	}

	public static void Save()
	{
		PlayerPrefs.SetInt("currentLevel", currentLevel);
		PlayerPrefs.SetInt("openLevel", openLevel);
		PlayerPrefs.SetInt("gold", goldAmount);
		PlayerPrefs.SetInt("kills", kills);
		PlayerPrefs.SetString("levelPet", levelPet);
		PlayerPrefs.SetInt("tutorial", (int)_tutorialProgress);
		PlayerPrefs.SetString("lang", language ?? "");

		PlayerPrefsX.SetBool("sound", sound);
		PlayerPrefsX.SetBool("music", music);
		PlayerPrefsX.SetBool("Fb", isFacebooked);
		PlayerPrefsX.SetBool("Tw", isTwitted);
		PlayerPrefsX.SetBool("isAllWeaponBought", isAllWeaponBought);
		PlayerPrefsX.SetBool("isUltimateWeaponBought", isUltimateWeaponBought);
		PlayerPrefsX.SetBool("isFullBought", isFullBought);
		PlayerPrefsX.SetBool("isFirstTimeLaunched", isFirstTimeLaunched);
		PlayerPrefsX.SetBool("isNewDragon", isNewDragon);
		PlayerPrefsX.SetBool("isWeaponSelectionHide", isWeaponSelectionHide);
		PlayerPrefsX.SetBool("isWeaponButtonsHide", isWeaponButtonsHide);
		PlayerPrefsX.SetBool("isSuperWeaponButtonsHide", isSuperWeaponButtonsHide);
		PlayerPrefsX.SetBool("wasRated", wasRated);

		PlayerPrefs.SetString("levelProgress", string.Join(",", System.Array.ConvertAll(levelProgress, p => p.ToString())));
		PlayerPrefs.SetString("levelWeapons", string.Join(",", levelWeapons));
		PlayerPrefs.SetString("newStuff", string.Join(",", newStuff.ToArray()));
		PlayerPrefs.SetString("newMob", string.Join(",", newMob.ToArray()));
		PlayerPrefs.SetString("newPet", string.Join(",", newPet.ToArray()));

		if (UpgradeController.UpgradeStatus != null)
		{
			foreach (KeyValuePair<string, int> upgrade in UpgradeController.UpgradeStatus)
			{
				PlayerPrefs.SetInt("upgrade_" + upgrade.Key, upgrade.Value);
			}
		}

		if (AchivmentsController.runtime != null)
		{
			foreach (Achievment ach in AchivmentsController.runtime.AchStatus)
			{
				PlayerPrefs.SetString("ach_" + ach.achID, ach.currentCount + "," + (ach.achComplete ? 1 : 0) + "," + (ach.achCollect ? 1 : 0));
			}
		}
		PlayerPrefs.Save();
	}

	static string[] Split(string saved)
	{
		return saved == "" ? new string[0] : saved.Split(',');
	}
}
