using System;
using System.IO;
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
