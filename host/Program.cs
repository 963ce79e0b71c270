using System;
using System.IO;
using UnityEngine;

/// <summary>
/// Starts the game as the Unity player would, then reads one command a line from standard input:
/// wait S, click NAME, key NAME, touch X Y, drag X1 Y1 X2 Y2, show [NAME], quit.
/// Options: --data DIR (persistentDataPath, also GAME_DATA), --screen WxH (also GAME_SCREEN).
/// </summary>
public static class Program
{
	public static int Main(string[] args)
	{
		string data = Environment.GetEnvironmentVariable("GAME_DATA");
		string screen = Environment.GetEnvironmentVariable("GAME_SCREEN") ?? "1024x768";
		for (int i = 0; i + 1 < args.Length; i += 2)
		{
			if (args[i] == "--data") data = args[i + 1];
			else if (args[i] == "--screen") screen = args[i + 1];
			else return Usage();
		}
		if (args.Length % 2 != 0) return Usage();
		string[] size = screen.Split('x');
		Engine.SetScreen(int.Parse(size[0]), int.Parse(size[1]));
		Engine.DataPath = data ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "ZombieTower");
		Directory.CreateDirectory(Engine.DataPath);
		using (StreamWriter log = new StreamWriter(Path.Combine(Engine.DataPath, "Player.log")) { AutoFlush = true })
		{
			Debug.Output = log;
			Player player = new Player(Console.Out);
			player.Start();
			Console.WriteLine("Started: " + Application.loadedLevelName + ". Commands: wait S, click NAME, key NAME, touch X Y, drag X1 Y1 X2 Y2, show [NAME], quit");
			string line;
			while (!Engine.QuitRequested && (line = Console.ReadLine()) != null)
			{
				if (line.Trim().Length > 0 && !line.TrimStart().StartsWith("#")) player.Command(line.Trim());
			}
			if (!Engine.QuitRequested) Application.Quit();
		}
		return 0;
	}

	static int Usage()
	{
		Console.Error.WriteLine("usage: ZombieTower [--data DIR] [--screen WxH]");
		return 2;
	}
}
