/*
 * Works the level editor through a Player that clicks named buttons and drags on the screen, then
 * checks both the labels and the data in GlobalDataKeeper. The editor nests windows from the level
 * list down through waves and packs to one pack's settings, and Back_btn climbs one window at a
 * time to the main menu. Save writes SaveToXML's file under Application.persistentDataPath; the
 * tests read it directly or reload it after a simulated restart. Game_btn test-plays the level:
 * from the wave list it starts at wave 1, and from a wave's pack list it starts at that wave.
 */
using System.IO;
using System.Linq;
using System.Xml.Linq;
using UnityEngine;
using Xunit;

/// <summary>The level editor: its lists, the physics, the levels file and test play.</summary>
public class EditorTests : GameTest
{
	static Player OpenEditor()
	{
		Player player = StartGame();
		player.Click("Editor_btn");
		return player;
	}

	/// <summary>Level 1 with one wave of one pack, open in the pack window.</summary>
	static Player EditPack(Player player)
	{
		// Each Add_btn adds a row, and each 001/Edit_btn opens that row one window down: a level,
		// then its wave, then the wave's pack.
		player.Click("Waves_btn");
		player.Click("Add_btn");
		player.Click("001/Edit_btn");
		player.Click("Add_btn");
		player.Click("001/Edit_btn");
		player.Click("Add_btn");
		return player;
	}

	[Fact]
	public void LevelsWavesAndPacksAreAddedDeletedOpenedAndEditedAndBackGoesUp()
	{
		Player player = OpenEditor();
		Assert.Null(GameObject.Find("Main/Company_btn"));
		player.Click("Waves_btn");
		player.Click("Add_btn");
		player.Click("Add_btn");
		player.Click("Add_btn");
		// Keeps the third level so that after row 002 is deleted it must be the one now at index
		// 1, renumbered 2.
		SpawnController third = GlobalDataKeeper.levels[2];
		player.Click("002/Delete_btn");
		Engine.Frame();
		Assert.Equal(2, GlobalDataKeeper.levels.Count);
		Assert.Same(third, GlobalDataKeeper.levels[1]);
		Assert.Equal("2", Text("Grid/002/Number"));
		Assert.Null(GameObject.Find("Grid/003"));

		player.Click("002/Edit_btn");
		player.Click("Add_btn");
		player.Click("001/CameraDirection");
		Assert.Equal(CameraDirection.Center, third.waves[0].direction);
		player.Click("001/Edit_btn");
		Assert.Equal("2", Text("PackWindow/Number/ValueLvl"));
		// Plus_btn in the pack window raises the wave's delay, which is read below as 1.
		player.Click("Plus_btn");
		player.Click("Add_btn");
		player.Click("001/MobsList");
		player.Click("001/Direction");
		SpawnController.Pack pack = third.waves[0].packs[0];
		Assert.Equal(1f, third.waves[0].delay);
		Assert.Equal(Mob.Zombie2, pack.type);
		Assert.Equal(MobDirection.Right, pack.direction);

		player.Click("001/Edit_btn");
		// +10, +1 and -1 leave 10 mobs, and one delay step gives 1.
		player.Click("AmountPlus10_btn");
		player.Click("AmountPlus_btn");
		player.Click("AmountMinus_btn");
		player.Click("DelayPlus_btn");
		Assert.Equal(10, pack.quantity);
		Assert.Equal(1f, pack.delay);

		// Back climbs one window at a time, and each list row shows what was set below it: ten
		// mobs in the pack row, one pack in the wave row, ten mobs in the level row.
		player.Click("Back_btn");
		Assert.Equal("10", Text("PackWindow/DragBox/Grid/001/AmountNumber"));
		player.Click("Back_btn");
		Assert.Equal("1", Text("WaveWindow/DragBox/Grid/001/PackNumber"));
		player.Click("Back_btn");
		Assert.Equal("10", Text("LevelWindow/DragBox/Grid/002/MobNumber"));
		player.Click("Back_btn");
		Assert.NotNull(GameObject.Find("MainWindow"));
		player.Click("Back_btn");
		Assert.NotNull(GameObject.Find("Main/Company_btn"));
	}

	[Fact]
	public void AmountsAndDelaysStopAtZeroAndASideWaveTurnsItsPacksToFaceIt()
	{
		Player player = EditPack(OpenEditor());
		// Each value is pushed below zero: the wave delay from 0, the amount from 1 by 10, and the
		// pack delay from 0; all three stop at 0.
		player.Click("Minus_btn");
		player.Click("001/Edit_btn");
		player.Click("AmountPlus_btn");
		player.Click("AmountMinus10_btn");
		player.Click("DelayMinus_btn");
		SpawnController.Wave wave = GlobalDataKeeper.levels[0].waves[0];
		Assert.Equal(0f, wave.delay);
		Assert.Equal(0, wave.packs[0].quantity);
		Assert.Equal(0f, wave.packs[0].delay);

		player.Click("Back_btn");
		player.Click("Back_btn");
		// Two clicks on the side give Right, and the wave turns its pack to walk Left; in the pack
		// window the pack's Direction button then takes no clicks.
		player.Click("001/CameraDirection");
		player.Click("001/CameraDirection");
		Assert.Equal(CameraDirection.Right, wave.direction);
		Assert.Equal(MobDirection.Left, wave.packs[0].direction);
		player.Click("001/Edit_btn");
		Assert.False(GameObject.Find("001/Direction").collider.enabled);
	}

	[Fact]
	public void ANewPackRowKeepsTheTypeAndSideItShowsInTheSavedFile()
	{
		Player player = EditPack(OpenEditor());
		// The first pack is set to Zombie2 before the second row is added, and the saved file must
		// hold both packs with that type and side.
		player.Click("001/MobsList");
		player.Click("Add_btn");
		Assert.Equal("Zombie2", Text("002/MobsList/Label"));
		Assert.Equal("Right", Text("002/Direction/Label"));
		player.Click("Back_btn");
		player.Click("Back_btn");
		player.Click("Save_btn");

		XElement[] packs = XDocument.Load(Path.Combine(Application.persistentDataPath, SaveToXML.fileNameXML)).Descendants("Packs").ToArray();
		Assert.Equal(2, packs.Length);
		Assert.All(packs, pack => Assert.Equal(((int)Mob.Zombie2).ToString(), pack.Element("PackType").Value));
		Assert.All(packs, pack => Assert.Equal(((int)MobDirection.Right).ToString(), pack.Element("PackDirection").Value));
	}

	[Fact]
	public void ADraggedListBringsItsTenthRowIntoReach()
	{
		Player player = OpenEditor();
		player.Click("Waves_btn");
		// With ten levels, row 010 is out of reach at first, so clicking it leaves the level list
		// open.
		for (int i = 0; i < 10; i++) player.Click("Add_btn");
		player.Click("010/Edit_btn");
		Assert.NotNull(GameObject.Find("LevelWindow"));

		// A 400-pixel drag along y, plus a second of settling, brings row 010 into reach.
		player.Drag(572, 150, 572, 550);
		Engine.Run(1f);
		player.Click("010/Edit_btn");
		Assert.Equal("10", Text("WaveWindow/Number/Value"));
	}

	[Fact]
	public void PhysicsTurnThrowForceAndGravityUpAndDown()
	{
		Player player = OpenEditor();
		player.Click("Physics_btn");
		player.Click("ForcePlus_btn");
		player.Click("ForcePlus_btn");
		player.Click("ForceMinus_btn");
		player.Click("GravityPlus_btn");
		player.Click("GravityPlus_btn");
		player.Click("GravityMinus_btn");

		// Two raises and one drop leave force and gravity one step above the values each test
		// resets to; gravity reads 301 on the label and acts downward as -301.
		Assert.Equal(31, GlobalDataKeeper.force);
		Assert.Equal(-301f, Physics.gravity.y);
		Assert.Equal("31", Text("Labels/Force/Value"));
		Assert.Equal("301", Text("Labels/Gravitation/Value"));
	}

	[Fact]
	public void SaveWritesTheLevelsFileAndTheNextStartReadsItBack()
	{
		Player player = EditPack(OpenEditor());
		player.Click("001/Edit_btn");
		player.Click("AmountPlus10_btn");
		player.Click("Back_btn");
		player.Click("Back_btn");
		player.Click("Back_btn");
		player.Click("Back_btn");
		player.Click("Physics_btn");
		player.Click("ForcePlus_btn");
		player.Click("Save_btn");
		Assert.True(File.Exists(Path.Combine(Application.persistentDataPath, SaveToXML.fileNameXML)));

		// Simulates a restart: the engine is reset but pointed back at the same save folder, so
		// the cleared statics can only be refilled from the saved file.
		Engine.Reset();
		Engine.DataPath = dataPath;
		MenuController.isLaunch = true;
		GlobalDataKeeper.levels.Clear();
		GlobalDataKeeper.force = 0;
		player = OpenEditor();
		player.Click("Waves_btn");
		Assert.Equal("1", Text("001/WaveNumber"));
		Assert.Equal("10", Text("001/MobNumber"));
		Assert.Equal(31, GlobalDataKeeper.force);
	}

	/// <summary>
	/// The editor's saved level 1 holds two waves, the first a pack of ten (each scene reads the
	/// levels file); the mobs have been seen and the tutorials are done.
	/// </summary>
	static Player TwoWaveLevel()
	{
		GlobalDataKeeper.TutorialProgress = Tutorial.TutorialProgress.Ended;
		GlobalDataKeeper.isFirstTimeLaunched = false;
		GlobalDataKeeper.newMob.AddRange(System.Enum.GetNames(typeof(Mob)));
		GlobalDataKeeper.Save();
		Player player = EditPack(OpenEditor());
		player.Click("001/Edit_btn");
		player.Click("AmountPlus10_btn");
		player.Click("Back_btn");
		player.Click("Back_btn");
		player.Click("Add_btn");
		player.Click("002/Edit_btn");
		player.Click("Add_btn");
		// Two clicks set the second wave's pack to the type the pack test expects to be a Fatty,
		// with one mob.
		player.Click("001/MobsList");
		player.Click("001/MobsList");
		player.Click("001/Edit_btn");
		player.Click("AmountPlus_btn");
		// Save is clicked from the single pack's window; Back then leaves wave 2's pack list open,
		// where the pack test starts.
		player.Click("Save_btn");
		player.Click("Back_btn");
		return player;
	}

	[Fact]
	public void TestPlayFromAWavePlaysTheLevelsWavesAndTheMenuReopensTheEditorWindow()
	{
		Player player = TwoWaveLevel();
		player.Click("Back_btn");
		player.Click("Game_btn");
		player.Click("Start_btn");
		// Four seconds let the game scene load and wave 1's ten mobs spawn.
		Engine.Run(4f);

		Assert.Equal("game", Application.loadedLevelName);
		Assert.Same(GlobalDataKeeper.levels[0].waves, SpawnController.runtime.waves);
		Assert.Equal(10, SpawnController.runtime.mobs.Count);
		Assert.All(SpawnController.runtime.mobs, mob => Assert.StartsWith("Zombie", mob.name));

		// Leaving by the menu returns to the editor window that test play started from; three
		// Backs then reach the main menu.
		player.Click("Menu_btn");
		player.Click("LevelSelect_btn");
		Engine.Run(3f);
		Assert.Equal("menu", Application.loadedLevelName);
		Assert.NotNull(GameObject.Find("WaveWindow"));
		player.Click("Back_btn");
		player.Click("Back_btn");
		player.Click("Back_btn");
		Assert.NotNull(GameObject.Find("Main/Company_btn"));
	}

	[Fact]
	public void TestPlayFromAPackStartsAtItsWave()
	{
		Player player = TwoWaveLevel();
		player.Click("Game_btn");
		player.Click("Start_btn");
		Engine.Run(4f);

		// Started from wave 2's pack list, test play skips wave 1 and spawns only its one Fatty.
		Assert.Single(SpawnController.runtime.mobs);
		Assert.StartsWith("Fatty", SpawnController.runtime.mobs[0].name);
		player.Click("Menu_btn");
		player.Click("LevelSelect_btn");
		Engine.Run(3f);
		Assert.NotNull(GameObject.Find("PackWindow"));
	}
}
