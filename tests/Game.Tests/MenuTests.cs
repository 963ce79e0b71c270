/*
 * Tests start the game at the menu scene and exercise its screens: main labels, options and
 * credits, reset, the campaign comic and level map, sharing, Escape handling, a doubled screen and
 * the clear-save button. Each test seeds GlobalDataKeeper and saves it before StartGame, so the
 * menu opens on that data. Results are read from UI labels and objects, from GlobalDataKeeper
 * after Load, and from PlayerPrefs.txt under dataPath.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class MenuTests : GameTest
{
	[Fact]
	public void StartShowsTheMainMenuWithTheSavedKillsAndStars()
	{
		GlobalDataKeeper.kills = 7;
		GlobalDataKeeper.goldAmount = 42;
		GlobalDataKeeper.Save();
		// Zeroed after Save, so the labels can show 7 and 42 only if startup reads the saved data.
		GlobalDataKeeper.kills = GlobalDataKeeper.goldAmount = 0;

		StartGame();

		Assert.Equal("menu", Application.loadedLevelName);
		Assert.Equal("7", Text("Main/Labels/Kills/Label"));
		Assert.Equal("42", Text("Main/Labels/Stars/Label"));
	}

	[Fact]
	public void OptionsSwitchMusicAndSoundAndTheLanguageSwitchesFonts()
	{
		Player player = StartGame();
		player.Click("Options_btn");
		// The menu theme is playing once Options opens.
		AudioSource theme = GameObject.Find("Sound/Music/menuTheme_0").GetComponent<AudioSource>();
		Assert.True(theme.isPlaying);

		// Music_Chbox stops and restarts the theme and labels it Off; Sound_Chbox turns
		// SoundController.SoundSwitch off.
		player.Click("Music_Chbox");
		Assert.False(theme.isPlaying);
		Assert.Equal("Off", Text("CheckMusic"));
		player.Click("Sound_Chbox");
		Assert.False(SoundController.SoundSwitch);
		player.Click("Music_Chbox");
		Assert.True(theme.isPlaying);

		// Two NextLang steps land on De, drawn in arial; one PrewLang step lands on Ru, drawn in
		// vogue like the starting language.
		Assert.Equal("vogue", GameObject.Find("LangName").GetComponent<UILabel>().font.name);
		player.Click("NextLang_btn");
		player.Click("NextLang_btn");
		Assert.Equal("De", GlobalDataKeeper.language);
		Assert.Equal("German", Text("LangName"));
		Assert.Equal("arial", GameObject.Find("LangName").GetComponent<UILabel>().font.name);
		player.Click("PrewLang_btn");
		Assert.Equal("Ru", GlobalDataKeeper.language);
		Assert.Equal("vogue", GameObject.Find("LangName").GetComponent<UILabel>().font.name);

		// Credits closes through BackCr_btn and also through Escape.
		player.Click("Credits_btn");
		Assert.NotNull(GameObject.Find("Credits"));
		player.Click("BackCr_btn");
		Assert.Null(GameObject.Find("Credits"));
		player.Click("Options_btn");
		player.Click("Credits_btn");
		Assert.NotNull(GameObject.Find("Credits"));
		player.Key("Escape");
		Assert.Null(GameObject.Find("Credits"));
	}

	[Fact]
	public void ResetWipesTheProgressButKeepsTheOptions()
	{
		// Progress and the Facebook flag are saved, and the sound option is switched off in
		// Options before the reset.
		GlobalDataKeeper.goldAmount = 500;
		GlobalDataKeeper.openLevel = 9;
		GlobalDataKeeper.isFacebooked = true;
		GlobalDataKeeper.Save();
		Player player = StartGame();
		player.Click("Options_btn");
		player.Click("Sound_Chbox");

		// Reset hides Options for its confirmation; after btnOk, gold is 0 and openLevel 1, while
		// isFacebooked, the sound setting and the En language stay and Options returns.
		player.Click("Reset_btn");
		Assert.Null(GameObject.Find("Options"));
		player.Click("btnOk");

		Assert.Equal(0, GlobalDataKeeper.goldAmount);
		Assert.Equal(1, GlobalDataKeeper.openLevel);
		Assert.True(GlobalDataKeeper.isFacebooked);
		Assert.False(GlobalDataKeeper.sound);
		Assert.Equal("En", GlobalDataKeeper.language);
		Assert.NotNull(GameObject.Find("Options"));
	}

	[Fact]
	public void CampaignPlaysTheComicsOnTheFirstLaunchThenOpensTheLevelMap()
	{
		Player player = StartGame();
		player.Click("Company_btn");
		UISprite page = GameObject.Find("Page").GetComponent<UISprite>();
		// Campaign on a first launch shows the comic's first page.
		Assert.Equal("page one", page.spriteName);

		// After 4.2 seconds the second page shows by itself; a touch turns to the third.
		Engine.Run(4.2f);
		Assert.Equal("page two", page.spriteName);
		player.Touch(100, 600);
		Engine.Run(1.2f);
		Assert.Equal("page three", page.spriteName);
		// This point is offset (420, -320) from the center of the 1024x768 screen; touching it
		// closes the comic, clears isFirstTimeLaunched and opens the map in place of Main.
		player.Touch(512 + 420, 384 - 320);

		Assert.Null(GameObject.Find("Page"));
		Assert.False(GlobalDataKeeper.isFirstTimeLaunched);
		Assert.NotNull(GameObject.Find("LevelSelect"));
		Assert.Null(GameObject.Find("Main"));
	}

	[Fact]
	public void CampaignAfterTheFirstLaunchGoesStraightToTheLevelMap()
	{
		// Not a first launch, so Campaign skips the comic; Back_btn returns to Main.
		GlobalDataKeeper.isFirstTimeLaunched = false;
		GlobalDataKeeper.Save();
		Player player = StartGame();

		player.Click("Company_btn");

		Assert.NotNull(GameObject.Find("LevelSelect"));
		player.Click("Back_btn");
		Assert.NotNull(GameObject.Find("Main"));
	}

	[Fact]
	public void SharingPaysItsStarsOnceAndHidesTheButtonsForGood()
	{
		Player player = StartGame();

		player.Click("Facebook_btn");
		Engine.Run(0.2f);
		player.Click("Twitter_btn");
		Engine.Run(0.2f);

		// Each share pays fbCots stars, so two shares give twice fbCots, and both buttons
		// disappear.
		Assert.Equal(GlobalDataKeeper.fbCots * 2, GlobalDataKeeper.goldAmount);
		Assert.True(GlobalDataKeeper.isFacebooked && GlobalDataKeeper.isTwitted);
		Assert.Null(GameObject.Find("Facebook_btn"));
		Assert.Null(GameObject.Find("Twitter_btn"));

		// A new launch over the same dataPath still hides both buttons, so the share flags were
		// saved.
		Application.Quit();
		Engine.Reset();
		Engine.DataPath = dataPath;
		MenuController.isLaunch = true;
		StartGame();
		Assert.Null(GameObject.Find("Facebook_btn"));
		Assert.Null(GameObject.Find("Twitter_btn"));
	}

	[Fact]
	public void EscapeClosesThePopupThenQuitsAndQuittingSaves()
	{
		Player player = StartGame();
		Engine.Run(3.2f);
		// After 3.2 seconds some idle_ sound is playing.
		Assert.Contains(Object.FindObjectsOfType(typeof(AudioSource)), s => ((AudioSource)s).isPlaying && s.name.StartsWith("idle_"));

		// Openall_btn produces the values checked at the end: 40 levels open and 9999 gold.
		player.Click("Openall_btn");
		player.Click("Options_btn");
		// The first Escape only closes Options; the second asks to quit, and the quit saves.
		player.Key("Escape");
		Engine.Run(0.5f);
		Assert.Null(GameObject.Find("Options"));
		Assert.False(Engine.QuitRequested);

		player.Key("Escape");
		Assert.True(Engine.QuitRequested);
		GlobalDataKeeper.Load();
		Assert.Equal(40, GlobalDataKeeper.openLevel);
		Assert.Equal(9999, GlobalDataKeeper.goldAmount);
	}

	[Fact]
	public void OnATwiceAsLargeScreenTheLayoutsTapsWorkAtTwiceTheirPlaces()
	{
		// Screen is 2048x1536; the comic is skipped, level 2 is open, the tutorial has ended and
		// every Mob name is marked seen, so no popup interrupts the taps.
		Engine.SetScreen(2048, 1536);
		GlobalDataKeeper.isFirstTimeLaunched = false;
		GlobalDataKeeper.openLevel = 2;
		GlobalDataKeeper.TutorialProgress = Tutorial.TutorialProgress.Ended;
		GlobalDataKeeper.newMob.AddRange(System.Enum.GetNames(typeof(Mob)));
		GlobalDataKeeper.Save();
		Player player = StartGame();

		// Each point is the 1024x768 layout's point doubled: Options, Campaign, the map's page turn,
		// BuyFull's Back, level 2.
		player.Touch(1024, 708);
		Assert.NotNull(GameObject.Find("Options"));
		player.Key("Escape");
		Engine.Run(0.5f);
		player.Touch(1024, 928);
		Engine.Run(1f);
		// A leftward drag of 1000 pixels turns the map's page, which shows BuyFull.
		player.Drag(1600, 800, 600, 800);
		Assert.NotNull(GameObject.Find("BuyFull"));
		player.Touch(1324, 468);
		Engine.Run(1f);
		player.Touch(844, 1068);
		Engine.Run(3f);
		Assert.Equal("game", Application.loadedLevelName);

		// The first mob gets 4.5 seconds to walk in; a drag from 7 world units above it, 300 left
		// and 400 up, throws it into its Fly animation.
		BaseEnemy mob = SpawnController.runtime.mobs[0];
		Engine.Run(4.5f);
		Vector3 at = Camera.main.WorldToScreenPoint(mob.transform.position + new Vector3(0, 7, 0));
		player.Drag(at.x, at.y, at.x - 300, at.y + 400);
		Assert.True(LevelDataKeeper.isThrowed);
		Assert.Equal(ZombieAnimations.Fly, mob.GetAnimationState());
	}

	[Fact]
	public void ClearSaveButtonGivesANewPlayer()
	{
		GlobalDataKeeper.goldAmount = 300;
		GlobalDataKeeper.Save();
		Player player = StartGame();

		// EndlessGame_btn resets the player: gold is 0 and PlayerPrefs.txt no longer holds a gold
		// entry.
		player.Click("EndlessGame_btn");

		Assert.Equal(0, GlobalDataKeeper.goldAmount);
		Assert.DoesNotContain("gold", File.ReadAllText(Path.Combine(dataPath, "PlayerPrefs.txt")));
	}
}
