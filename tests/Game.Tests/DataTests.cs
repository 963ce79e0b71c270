using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class DataTests : GameTest
{
	[Fact]
	public void SaveThenLoadKeepsThePlayersData()
	{
		GlobalDataKeeper.Load();
		GlobalDataKeeper.goldAmount = 250;
		GlobalDataKeeper.openLevel = 7;
		GlobalDataKeeper.levelProgress[3] = 2;
		UpgradeController.UpgradeStatus["Uzi"] = 3;
		GlobalDataKeeper.sound = false;
		GlobalDataKeeper.newStuff.Add("Revolver");
		GlobalDataKeeper.tutorialProgress++;
		GlobalDataKeeper.Save();

		GlobalDataKeeper.goldAmount = 0;
		GlobalDataKeeper.Load();

		Assert.Equal(250, GlobalDataKeeper.goldAmount);
		Assert.Equal(7, GlobalDataKeeper.openLevel);
		Assert.Equal(2, GlobalDataKeeper.levelProgress[3]);
		Assert.Equal(-1, GlobalDataKeeper.levelProgress[4]);
		Assert.Equal(3, UpgradeController.UpgradeStatus["Uzi"]);
		Assert.False(GlobalDataKeeper.sound);
		Assert.Equal(new[] { "Revolver" }, GlobalDataKeeper.newStuff);
		Assert.Equal(Tutorial.TutorialProgress.DamageZombies, GlobalDataKeeper.TutorialProgress);
	}

	[Fact]
	public void DeleteAllThenLoadGivesANewPlayer()
	{
		GlobalDataKeeper.goldAmount = 99;
		GlobalDataKeeper.openLevel = 12;
		GlobalDataKeeper.isFirstTimeLaunched = false;
		GlobalDataKeeper.Save();

		PlayerPrefs.DeleteAll();
		GlobalDataKeeper.Load();

		Assert.Equal(0, GlobalDataKeeper.goldAmount);
		Assert.Equal(1, GlobalDataKeeper.openLevel);
		Assert.True(GlobalDataKeeper.isFirstTimeLaunched);
		Assert.All(GlobalDataKeeper.levelProgress, stars => Assert.Equal(-1, stars));
		Assert.Equal(36, GlobalDataKeeper.levelProgress.Length);
		Assert.Equal(new[] { "Revolver", "blank" }, GlobalDataKeeper.levelWeapons);
		Assert.Equal(UpgradeController.UpgradeStatusBase, UpgradeController.UpgradeStatus);
		Assert.Equal("None", GlobalDataKeeper.levelPet);
		Assert.Null(GlobalDataKeeper.language);
		Assert.Equal(Tutorial.TutorialProgress.TowerDamage, GlobalDataKeeper.TutorialProgress);
	}

	[Fact]
	public void EditorLevelsAreWrittenAndReadBack()
	{
		SaveToXML.LoadXML(SaveToXML.fileNameXML);
		Assert.Empty(GlobalDataKeeper.levels);

		GameObject temp = new GameObject("temp");
		SpawnController level = temp.AddComponent<SpawnController>();
		SpawnController.Wave wave = new SpawnController.Wave { direction = CameraDirection.Right, delay = 2 };
		wave.packs.Add(new SpawnController.Pack { direction = MobDirection.Left, delay = 1.5f, type = Mob.Fatty2, quantity = 4 });
		level.waves.Add(wave);
		GlobalDataKeeper.levels.Add(level);
		SaveToXML.force = 12;
		SaveToXML.gravitation = -80;
		SaveToXML.SaveXML();

		GlobalDataKeeper.levels.Clear();
		SaveToXML.LoadXML(SaveToXML.fileNameXML);

		Assert.Single(GlobalDataKeeper.levels);
		SpawnController.Wave read = GlobalDataKeeper.levels[0].waves[0];
		Assert.Equal(CameraDirection.Right, read.direction);
		Assert.Equal(2f, read.delay);
		Assert.Equal(MobDirection.Left, read.packs[0].direction);
		Assert.Equal(Mob.Fatty2, read.packs[0].type);
		Assert.Equal(4, read.packs[0].quantity);
		Assert.Equal(1.5f, read.packs[0].delay);
		Assert.Equal(12, GlobalDataKeeper.force);
		Assert.Equal(-80f, Physics.gravity.y);
	}

	[Fact]
	public void ButtonsRaiseTheirCurrentNameUnlessDisabled()
	{
		List<string> clicks = new List<string>();
		BaseButton.ButtonClickHandler handler = (name, button) => clicks.Add(name);
		BaseButton.event_buttonClick += handler;
		try
		{
			GameObject go = new GameObject("btn_Ok");
			BaseButton button = go.AddComponent<BaseButton>();

			go.SendMessage("OnClick");
			go.name = "Next_btn";
			go.SendMessage("OnClick");
			button.enabled = false;
			go.SendMessage("OnClick");

			Assert.Equal(new[] { "btn_Ok", "Next_btn" }, clicks);
		}
		finally
		{
			BaseButton.event_buttonClick -= handler;
		}
	}
}
