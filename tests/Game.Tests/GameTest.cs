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

	protected GameTest()
	{
		Engine.Reset();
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
