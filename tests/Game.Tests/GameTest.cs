using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts a fresh player with its own save folder, and fails if a script threw.
/// </summary>
public abstract class GameTest : IDisposable
{
	protected readonly string dataPath;
	// The editor's staged physics are statics too; each test starts from the game's own values.
	static readonly int editorForce = SaveToXML.force;
	static readonly float editorGravity = SaveToXML.gravitation;

	protected GameTest()
	{
		Engine.Reset();
		Engine.SetScreen(1024, 768);
		UnityEngine.Random.seed = 7;
		dataPath = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
		Engine.DataPath = dataPath;
		// The game keeps state in statics across scenes; a test starts from a fresh run.
		foreach (Type type in new[] { typeof(BaseButton), typeof(GoogleIABManager), typeof(FacebookManager), typeof(TwitterManager), typeof(EtceteraAndroidManager) })
		{
			foreach (FieldInfo field in type.GetFields(BindingFlags.Static | BindingFlags.NonPublic))
			{
				if (typeof(Delegate).IsAssignableFrom(field.FieldType)) field.SetValue(null, null);
			}
		}
		MenuController.isLaunch = true;
		SaveToXML.force = editorForce;
		SaveToXML.gravitation = editorGravity;
		GlobalDataKeeper.isEditorMode = false;
		GlobalDataKeeper.Load();
	}

	/// <summary>Starts the program as the host does: the Preloader, then the menu.</summary>
	protected static Player StartGame()
	{
		Player player = new Player(TextWriter.Null);
		player.Start();
		return player;
	}

	/// <summary>
	/// A player past the tutorials who has seen every mob goes from the level map into the level.
	/// </summary>
	protected static Player PlayLevel(int level, string pet = "None")
	{
		GlobalDataKeeper.isFirstTimeLaunched = false;
		GlobalDataKeeper.isWeaponButtonsHide = false;
		GlobalDataKeeper.isSuperWeaponButtonsHide = false;
		GlobalDataKeeper.openLevel = Math.Max(level, GlobalDataKeeper.openLevel);
		GlobalDataKeeper.TutorialProgress = Tutorial.TutorialProgress.Ended;
		GlobalDataKeeper.levelPet = pet;
		GlobalDataKeeper.newMob.AddRange(Enum.GetNames(typeof(Mob)));
		GlobalDataKeeper.Save();
		Player player = StartGame();
		player.Click("Company_btn");
		if (level > 12) BuyFullVersion(player);
		player.Click(level.ToString());
		Engine.Run(0.2f);
		Assert.Equal("game", Application.loadedLevelName);
		return player;
	}

	/// <summary>
	/// On the level map, pages past the free levels, buys the full version and the store completes the
	/// purchase; the map then shows the page of the last open level.
	/// </summary>
	protected static void BuyFullVersion(Player player)
	{
		player.Drag(800, 400, 300, 400);
		player.Click("Buy_btn");
		GoogleIAB.TestCompletePurchase("unlock");
		Engine.Run(1f);
	}

	/// <summary>
	/// Lets the first wave start (the tower faces it), then clears its mobs and stops spawning; one
	/// slow mob far off keeps the level from ending.
	/// </summary>
	protected static void QuietLevel()
	{
		Engine.Run(1.5f);
		SpawnController.runtime.isSpawn = false;
		foreach (BaseEnemy mob in SpawnController.runtime.mobs.ToArray()) mob.Damage(1000, MobDeath.None);
		Spawn("Armored2", 400, MobDirection.Left);
	}

	/// <summary>Brings a mob in through the wave controller, already walking on the screen at x.</summary>
	protected static BaseEnemy Spawn(string mob, float x, MobDirection direction)
	{
		SpawnController.runtime.Add(mob, GameObject.Find(direction.ToString()).transform, 2, direction);
		BaseEnemy enemy = SpawnController.runtime.mobs[SpawnController.runtime.mobs.Count - 1];
		Vector3 position = enemy.transform.position;
		position.x = x;
		enemy.transform.position = position;
		return enemy;
	}

	protected static string Text(string path)
	{
		return GameObject.Find(path).GetComponent<UILabel>().text;
	}

	public virtual void Dispose()
	{
		Exception[] thrown = Engine.Exceptions.ToArray();
		Engine.Reset();
		if (Directory.Exists(dataPath)) Directory.Delete(dataPath, true);
		Assert.Empty(thrown);
	}

	protected static void Frames(int count)
	{
		for (int i = 0; i < count; i++) Engine.Frame();
	}
}
