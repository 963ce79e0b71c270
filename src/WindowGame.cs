/*
 * Builds the in-game HUD and the level objects it depends on, and tears them down again. Open
 * instantiates the LevelInfo for GlobalDataKeeper.currentLevel and each prefab in _prefabNames. It
 * then points SpawnController.runtime at the tower colliders and the level info, subscribes to
 * tower-life, star and mob events, and resets the star, mob and tower-bar displays before starting
 * spawning and music. Weapon and super-weapon buttons live in static fields, so EnableButton,
 * DisableButton and ChangeStar fall back to InitSWButtons when a slot is still null. Close
 * unsubscribes ChangeHP and destroys the prefab instances.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using Object = UnityEngine.Object;


public class WindowGame : WindowMenu
{
	/// <summary>
	/// Reassigned on each Open so other code reaches the live game window.
	/// </summary>
	public static WindowGame runtime;
	/// <summary>
	/// Order matters: Open reads the tower's Life from index 1. The wave-controller entry keeps a
	/// trailing space so the level number can be appended, e.g. level 3 loads
	/// "Levels/WaveController 3".
	/// </summary>
	protected string[] _prefabNames = {"DefaultObject", "Tower", "Controllers/SWController","Levels/WaveController "};
	/// <summary>
	/// Parallel to _prefabNames: slot i holds the instance created from name i.
	/// </summary>
	protected GameObject[] _prefabObjects;
	protected Life _towerLife;
	protected UILabel _starsCount;
	protected UILabel _mobsCount;
	protected UILabel _score;
	protected UISlider _towerBar;
	public SuperWeaponController swController;
	/// <summary>
	/// Static, so it outlives a window instance; InitWeaponButtons clears and refills it on every
	/// Open.
	/// </summary>
	private static List<BaseButton> weaponButtons = new List<BaseButton>();
	/// <summary>
	/// Sized to GlobalDataKeeper.swCount by InitSWButtons; slots after the first missing
	/// WeaponBtn_N scene object stay null.
	/// </summary>
	private static BaseButton[] swButtons;

	public override void Open()
	{
		base.Open();
		runtime = this;
		_prefabObjects = new GameObject[_prefabNames.Length];
		// The path gets the current level number appended; the instance is handed to
		// SpawnController.runtime.info further down.
		LevelInfo levelInfo = (Object.Instantiate(Resources.Load("Prefabs/Items/Levels/LevelInfo/LevelInfo " + GlobalDataKeeper.currentLevel.ToString())) as GameObject).GetComponent<LevelInfo>();
		for (int i = 0; i < _prefabNames.Length; i++)
		{
			bool isWaveController = false;
			if (_prefabNames[i] == "Levels/WaveController ")
			{
				// The suffix is removed again after instantiation, so the next Open finds the base
				// name and does not append twice.
				_prefabNames[i] += GlobalDataKeeper.currentLevel.ToString();
				isWaveController = true;
			}
			var prefab = Resources.Load("Prefabs/Items/" + _prefabNames[i]);
			// A level without its own wave-controller prefab falls back to the generic one.
			if (isWaveController && prefab == null)
			{
				prefab = Resources.Load("Prefabs/Items/Levels/WaveController");
			}
			_prefabObjects[i] = Object.Instantiate(prefab) as GameObject;
			// Named with the level-suffixed string, because the base name is restored only after
			// this line.
			_prefabObjects[i].name = _prefabNames[i];
			if (isWaveController)
			{
				_prefabNames[i] = "Levels/WaveController ";
				// In editor mode the waves come from the level picked in the editor, and
				// SpawnController.runtime is pointed at this instance explicitly.
				if (GlobalDataKeeper.isEditorMode)
				{
					_prefabObjects[i].GetComponent<SpawnController>().waves = GlobalDataKeeper.levels[WindowEditorGame.level].waves;
					SpawnController.runtime = _prefabObjects[i].GetComponent<SpawnController>();
				}
			}

			if (_prefabNames[i] == "WaveController")
			{
				if (GlobalDataKeeper.levels.Count <= GlobalDataKeeper.currentLevel)
				{
					continue;
				}
				_prefabObjects[i].GetComponent<SpawnController>().waves = GlobalDataKeeper.levels[GlobalDataKeeper.currentLevel].waves;
			}
			if(_prefabNames[i] == "Controllers/SWController")
			{
				swController = _prefabObjects[i].GetComponent<SuperWeaponController>();
			}
		}

		// Runs after the loop, so objects the prefabs add to the scene exist when the colliders
		// are looked up by name.
		SpawnController.runtime.towerColliderLeft = GameObject.Find("ColliderLeft");
		SpawnController.runtime.towerColliderRight = GameObject.Find("ColliderRight");
		SpawnController.runtime.towerColliderCenter = GameObject.Find("ColliderCenter");
		
		// Index 1 is "Tower"; reordering _prefabNames breaks this lookup.
		_towerLife = _prefabObjects[1].GetComponent<Life>();
		_towerLife.event_change += ChangeHP;
		LevelDataKeeper.isThrowed = false;
		SpawnController.runtime.event_starCollect += ChangeStar;
		SpawnController.runtime.event_mobDie += ChangeMob;
		_starsCount = controller.currentObject.FindChild("Menu").FindChild("Labels").FindChild("Stars").FindChild("HP").GetComponent<UILabel>();
		LevelDataKeeper.StarCount = 0;
		_starsCount.text = LevelDataKeeper.StarCount.ToString();
		_mobsCount = controller.currentObject.FindChild("Menu").FindChild("Labels").FindChild("Mobs").FindChild("HP").GetComponent<UILabel>();
		LevelDataKeeper.MobCount = 0;
		_mobsCount.text = LevelDataKeeper.MobCount.ToString();
		_towerBar = controller.currentObject.FindChild("Menu").FindChild("Labels").FindChild("TowerHP").FindChild("HPBar").GetComponent<UISlider>();
		_towerBar.sliderValue = 1.0f;

		SpawnController.runtime.info = levelInfo;
		if (GlobalDataKeeper.isEditorMode)
		{
			// Editor mode starts from the wave chosen in the editor.
			SpawnController.runtime.LevelStart(WindowEditorGame.wave);
		}
		SpawnController.runtime.isSpawn = true;
		SoundController.MusicStop(SoundController.musicName.menuTheme);
		SoundController.MusicPlay(SoundController.musicName.mainTheme);

		InitSWButtons();
		InitWeaponButtons();

		// Makes the next level-select Open scroll to the page of the furthest open level.
		WindowLevelSelect.isNeedScrollToLast = true;
		MenuController.runtime.isInGame = true;

		if (controller.splashScreen != null)
			controller.splashScreen.SetActive(false);

		if (BasePet.runtime != null)
		{
			BasePet.runtime.Play();
		}
		// At this tutorial step the game is frozen with timeScale 0 while the tutorial info window
		// shows.
		if(GlobalDataKeeper.TutorialProgress == Tutorial.TutorialProgress.TowerDamage)
		{
			Time.timeScale = 0;
			MenuController.runtime.OpenInfo(InfoWindows.TutorialGame,false);
		}
	}

	public void InitMobLabel()
	{
		// Clamps a negative remaining count to 0 before it is displayed.
		if (SpawnController.runtime.mobQuantityAll < 0)
		{
			SpawnController.runtime.mobQuantityAll = 0;
		}
		_mobsCount.text = SpawnController.runtime.mobQuantityAll.ToString();
	}

	/// <summary>
	/// Initialize weapon buttons.
	/// </summary>
	private void InitWeaponButtons()
	{
		// The list is static, so without clearing, each Open would add two more entries.
		weaponButtons.Clear();
		// Two fixed slots, matching GlobalDataKeeper.levelWeapons[0..1] and
		// GameContainer.runtime.weaponBtn[0..1].
		for (int i = 0; i < 2; i++)
		{
			BaseButton button = GameContainer.runtime.weaponBtn[i].GetComponent<BaseButton>();
			// weaponButtons holds this window's two buttons.
			weaponButtons.Add(button);
			UIFilledSprite fillSprite = button.transform.Find("filledSprite").GetComponent<UIFilledSprite>();
			fillSprite.fillAmount = 1;
			button.enabled = true;
			button.pictureSprite.gameObject.SetActive(true);
			button.pictureSprite.spriteName = GlobalDataKeeper.levelWeapons[i];
			// Scale is reset to 1 because Click shrinks the parent to 0.9 when a weapon fires.
			button.transform.parent.localScale = new Vector3(1, 1, 1);

			// "blank" marks an empty slot: the button is disabled and its fill and picture are
			// hidden.
			if (GlobalDataKeeper.levelWeapons[i] == "blank")
			{
				button.enabled = false;
				fillSprite.gameObject.SetActive(false);
				button.pictureSprite.gameObject.SetActive(false);
			}
			else
			{
				// The sprite name is parsed to a GunType, and its value indexes AttackController's
				// button and fill arrays. Enum.Parse throws ArgumentException for a name that is
				// not a GunType member.
				AttackController.runtime.gunButtons[(int) Enum.Parse(typeof(GunType), GlobalDataKeeper.levelWeapons[i])] =
					button;
				AttackController.runtime.filledSprite[(int) Enum.Parse(typeof(GunType), GlobalDataKeeper.levelWeapons[i])] =
					fillSprite;
				// A gun that is still reloading, or is the current gun, starts disabled with an
				// empty fill.
				if (AttackController.runtime.reloadTime[(int) Enum.Parse(typeof(GunType), GlobalDataKeeper.levelWeapons[i])] > 0 ||
				    AttackController.runtime.curGunType == (GunType) Enum.Parse(typeof(GunType), GlobalDataKeeper.levelWeapons[i]))
				{
					button.enabled = false;
					fillSprite.fillAmount = 0;
				}
			}
			if (GlobalDataKeeper.isWeaponButtonsHide)
			{
				button.gameObject.SetActive(false);
			}
		}
	}

	/// <summary>
	/// Looks up WeaponBtn_1 … WeaponBtn_N, disables each one and hides its picture. The first
	/// missing object ends the loop, leaving later slots null.
	/// </summary>
	public static void InitSWButtons()
	{
		swButtons = new BaseButton[GlobalDataKeeper.swCount];
		for (int i = 0; i < GlobalDataKeeper.swCount; i++)
		{
			GameObject buttonObject = GameObject.Find("WeaponBtn_" + (i + 1).ToString());
			if (buttonObject == null)
			{
				return;
			}
			swButtons[i] = GameObject.Find("WeaponBtn_"+ (i+1).ToString()).GetComponent<BaseButton>();
			swButtons[i].enabled = false;
			swButtons[i].transform.FindChild("Picture").gameObject.SetActive(false);
			if (GlobalDataKeeper.isSuperWeaponButtonsHide)
			{
				swButtons[i].gameObject.SetActive(false);
			}
		}
	}

	/// <summary>
	/// Shows both weapon buttons and clears the flag, so later InitWeaponButtons calls no longer
	/// hide them.
	/// </summary>
	public static void EnableWeapon()
	{
		for (int i = 0; i < 2; i++)
		{
			GameContainer.runtime.weaponBtn[i].gameObject.SetActive(true);
		}
		GlobalDataKeeper.isWeaponButtonsHide = false;
	}

	/// <summary>
	/// Same as EnableWeapon for the super-weapon buttons, but driven by swCount.
	/// </summary>
	public static void EnableSuperWeapon()
	{
		for (int i = 0; i < GlobalDataKeeper.swCount; i++)
		{
			swButtons[i].gameObject.SetActive(true);
		}
		GlobalDataKeeper.isSuperWeaponButtonsHide = false;
	}

	/// <summary>
	/// Enables the button.
	/// </summary>
	/// <param name="swNum">button number</param>
	public static void EnableButton(int swNum)
	{
		// A null slot triggers a fresh scene lookup before the button is touched.
		if (swButtons[swNum] == null)
		{
			InitSWButtons();
		}
		swButtons[swNum].enabled = true;
		swButtons[swNum].transform.FindChild("Picture").gameObject.SetActive(true);
	}

	/// <summary>
	/// Disables the button.
	/// </summary>
	/// <param name="swNum">button number</param>
	public static void DisableButton(int swNum)
	{
		if (swButtons[swNum] == null)
		{
			InitSWButtons();
		}
		swButtons[swNum].enabled = false;
		swButtons[swNum].transform.FindChild("Picture").gameObject.SetActive(false);
	}

	protected override void Click(string btnName, BaseButton button)
	{
		// Weapon buttons carry "WWeapon" in their name. A sprite name without "_" means ready;
		// firing appends "_grayscale", so taps are ignored until the name loses the underscore.
		if (btnName.Contains("WWeapon") && !button.pictureSprite.spriteName.Contains("_"))
		{
			// Fires only when no shot is in progress and the princess has arrived.
			if (!AttackController.runtime.isShooting && BasePrincess.runtime.hasArrived)
			{
				// Parsed before the next line appends "_grayscale", which would no longer parse as
				// a GunType.
				GunType curGun = (GunType)Enum.Parse(typeof(GunType), button.pictureSprite.spriteName);
				button.pictureSprite.spriteName = button.pictureSprite.spriteName + "_grayscale";
				button.transform.parent.animation.Stop();
				button.transform.parent.localScale = new Vector3(0.9f, 0.9f, 1);
				AttackController.runtime.Shoot(curGun);
			}
		}
		else
		{
			switch (btnName)
			{
				case "Menu_btn":
					DragController.runtime.TargetNull(true);
					controller.OpenMenu(WindowType.Popup, (int)GameWindows.Pause,false);
					break;
				// Each button takes its super-weapon name from the sprite a pickup gave it; a button
				// is disabled only when LaunchSW reports success.
				case "WeaponBtn_1":
					if (swController.LaunchSW(
						(SuperWeapons) Enum.Parse(typeof (SuperWeapons), swButtons[0].pictureSprite.spriteName)))
					{
						DisableButton(0);
					}
					break;
				case "WeaponBtn_2":
					if (swController.LaunchSW(
						(SuperWeapons) Enum.Parse(typeof (SuperWeapons), swButtons[1].pictureSprite.spriteName)))
					{
						DisableButton(1);
					}
					break;
				case "WeaponBtn_3":
					if (swController.LaunchSW(
						(SuperWeapons) Enum.Parse(typeof (SuperWeapons), swButtons[2].pictureSprite.spriteName)))
					{
						DisableButton(2);
					}
					break;
				case "WeaponBtn_4":
					if (swController.LaunchSW(
						(SuperWeapons) Enum.Parse(typeof (SuperWeapons), swButtons[3].pictureSprite.spriteName)))
					{
						DisableButton(3);
					}
					break;
				case "WeaponBtn_5":
					if (swController.LaunchSW(
						(SuperWeapons) Enum.Parse(typeof (SuperWeapons), swButtons[4].pictureSprite.spriteName)))
					{
						DisableButton(4);
					}
					break;

			}
		}
	}

	/// <summary>
	/// _towerLife is nulled after unsubscribing, so a second Close skips this block.
	/// </summary>
	public override void Close()
	{
		base.Close();
		if (_towerLife != null)
		{
			_towerLife.event_change -= ChangeHP;
			_towerLife = null;
		}
		for (int i = 0; i < _prefabNames.Length; i++)
		{

			if (_prefabNames[i] == "WaveController")
			{
				_prefabObjects[i].GetComponent<SpawnController>().Restart();
			}
			// Destroys the instance in every slot of _prefabObjects.
			Object.Destroy(_prefabObjects[i]);
		}
	}

	protected virtual void ChangeHP()
	{
		// The bar shows the tower's current hit points as a fraction of BaseTower's hitPoint,
		// falling from the 1.0 set in Open.
		_towerBar.sliderValue = _towerLife.hitPoint / _towerLife.GetComponent<BaseTower>().hitPoint;
		if (!_towerLife.isLife)
		{
			// Time scale goes back to 1 before the Loss popup, so a tutorial freeze does not carry
			// into it.
			Time.timeScale = 1;
			controller.OpenMenu(WindowType.Popup, (int)GameWindows.Loss,false);
		}
	}

	/// <summary>
	/// Handler for SpawnController's star-collect event. It returns true when the pickup is used.
	/// Objects named "Star" add to the star count; any other object is a super-weapon pickup placed
	/// in the first free slot.
	/// </summary>
	protected bool ChangeStar(GameObject star)
	{
		if (star.name == "Star")
		{
		    SoundController.SoundPlay("monetka", false);
            // achi collect stars
		    AchivmentsController.runtime.RiseAchievmentProgress(AchivmentsController.AchievmentNames.Collect_stars_100);
		    AchivmentsController.runtime.RiseAchievmentProgress(AchivmentsController.AchievmentNames.Collect_stars_1000);
            LevelDataKeeper.StarCount++;
			_starsCount.text = LevelDataKeeper.StarCount.ToString();
			return true;
		}
		else
		{
			// The first super-weapon pickup while those buttons are hidden reveals them, freezes
			// time and shows the tutorial.
			if(GlobalDataKeeper.isSuperWeaponButtonsHide)
			{
				GlobalDataKeeper.isWeaponSelectionHide = false;
				EnableSuperWeapon();
				Time.timeScale = 0;
				MenuController.runtime.OpenInfo(InfoWindows.TutorialGame,false);
			}

			if (swButtons[0] == null)
			{
				InitSWButtons();
			}
			// The first disabled slot takes the pickup's sprite name, which Click later parses as
			// a SuperWeapons value.
			for (int i = 0; i < swButtons.Length; i++)
			{
				if (!swButtons[i].enabled)
				{
					swButtons[i].enabled = true;
					swButtons[i].pictureSprite.gameObject.SetActive(true);
					swButtons[i].pictureSprite.spriteName = star.GetComponent<Star>().picture.spriteName;
					return true;
				}
			}
		}
		// Reached when every slot already holds a super weapon.
		return false;
	}

	/// <summary>
	/// A suicide does not count as a kill but still lowers the remaining count. The count is
	/// clamped at 0, e.g. 0 minus 1 shows "0".
	/// </summary>
	protected virtual void ChangeMob(bool isSuicide)
	{
		if (!isSuicide)
		{
			LevelDataKeeper.MobCount++;
		}
		SpawnController.runtime.mobQuantityAll--;
		if (SpawnController.runtime.mobQuantityAll < 0)
		{
			SpawnController.runtime.mobQuantityAll = 0;
		}
		_mobsCount.text = SpawnController.runtime.mobQuantityAll.ToString();
	}
}
