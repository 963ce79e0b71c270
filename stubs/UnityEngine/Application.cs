// Stand-in for Unity's Time, Screen, Application, Debug, PlayerPrefs and Input, as the host sets them.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public static class Time
	{
		static float levelStart;

		public static float deltaTime { get; private set; }
		public static float time { get; private set; }
		public static float realtimeSinceStartup { get; private set; }
		public static float timeScale = 1f;
		public static float timeSinceLevelLoad { get { return time - levelStart; } }

		internal static void Advance(float frame)
		{
			deltaTime = frame * timeScale;
			time += deltaTime;
			// This clock moves only when the host steps a frame, unlike Unity, where it follows
			// the wall clock.
			realtimeSinceStartup += frame;
		}

		internal static void LevelLoaded() { levelStart = time; }

		internal static void Reset()
		{
			deltaTime = time = realtimeSinceStartup = levelStart = 0;
			timeScale = 1f;
		}
	}

	public static class Screen
	{
		public static int width { get; internal set; }
		public static int height { get; internal set; }

		static Screen()
		{
			// These are fixed defaults that the host may overwrite; Unity reports the device's
			// actual resolution.
			width = 1024;
			height = 768;
		}
	}

	public static class Application
	{
		static string dataPath = Path.Combine(Path.GetTempPath(), "zombie-tower");

		public static string loadedLevelName { get; internal set; }
		/// <summary>
		/// This is always Android, whatever machine runs the code; Unity reports the platform that
		/// is actually running.
		/// </summary>
		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }

		public static string persistentDataPath
		{
			get { return dataPath; }
			internal set { dataPath = value; }
		}

		/// <summary>The level loads at the end of the frame, as in Unity.</summary>
		public static void LoadLevel(string name) { Engine.RequestLevel(name); }

		public static void Quit() { Engine.Quit(); }
	}

	public static class Debug
	{
		/// <summary>Where Debug.Log goes; nothing when null. Warnings and errors go to stderr.</summary>
		public static TextWriter Output;

		public static void Log(object message)
		{
			// Messages are dropped while Output is null, unlike Unity, which always records them.
			if (Output != null) Output.WriteLine(message);
		}

		public static void LogWarning(object message) { Console.Error.WriteLine("warning: " + message); }

		public static void LogError(object message) { Console.Error.WriteLine("error: " + message); }

		public static void LogException(Exception exception) { Console.Error.WriteLine("exception: " + exception); }
	}

	/// <summary>
	/// Key-value settings kept in a file under persistentDataPath, written through on every change.
	/// </summary>
	public static class PlayerPrefs
	{
		static Dictionary<string, object> values;
		static string loadedFrom;

		static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); } }

		static Dictionary<string, object> Values
		{
			get
			{
				if (values == null || loadedFrom != FilePath) Load();
				return values;
			}
		}

		static void Load()
		{
			values = new Dictionary<string, object>();
			loadedFrom = FilePath;
			if (!File.Exists(FilePath)) return;
			foreach (string line in File.ReadAllLines(FilePath))
			{
				string[] parts = line.Split('\t');
				if (parts.Length != 3) continue;
				string key = Unescape(parts[1]), value = Unescape(parts[2]);
				switch (parts[0])
				{
					case "i": values[key] = int.Parse(value, System.Globalization.CultureInfo.InvariantCulture); break;
					default: values[key] = value; break;
				}
			}
		}

		public static void Save()
		{
			StringBuilder text = new StringBuilder();
			foreach (KeyValuePair<string, object> pair in Values)
			{
				string type = pair.Value is int ? "i" : "s";
				text.Append(type).Append('\t').Append(Escape(pair.Key)).Append('\t').Append(Escape(pair.Value.ToString())).Append('\n');
			}
			Directory.CreateDirectory(Application.persistentDataPath);
			File.WriteAllText(FilePath, text.ToString());
		}

		static string Escape(string s) { return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n"); }

		static string Unescape(string s)
		{
			StringBuilder result = new StringBuilder();
			for (int i = 0; i < s.Length; i++)
			{
				if (s[i] == '\\' && i + 1 < s.Length)
				{
					char next = s[++i];
					result.Append(next == 't' ? '\t' : next == 'n' ? '\n' : next);
				}
				else result.Append(s[i]);
			}
			return result.ToString();
		}

		static void Set(string key, object value)
		{
			Values[key] = value;
			// The file is rewritten on every change; Unity keeps changes in memory until Save or
			// quit.
			Save();
		}

		public static void SetInt(string key, int value) { Set(key, value); }
		public static void SetString(string key, string value) { Set(key, value ?? ""); }

		public static int GetInt(string key, int defaultValue = 0)
		{
			object value;
			return Values.TryGetValue(key, out value) && value is int ? (int)value : defaultValue;
		}

		public static string GetString(string key, string defaultValue = "")
		{
			object value;
			return Values.TryGetValue(key, out value) && value is string ? (string)value : defaultValue;
		}

		public static bool HasKey(string key) { return Values.ContainsKey(key); }

		public static void DeleteAll()
		{
			Values.Clear();
			Save();
		}
	}

	public enum KeyCode { Escape }

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public int fingerId { get; set; }
		public Vector2 position { get; set; }
		public Vector2 deltaPosition { get; set; }
		public TouchPhase phase { get; set; }
	}

	public static class Input
	{
		static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
		static Touch[] current = new Touch[0];

		public static bool GetKey(KeyCode key) { return held.Contains(key); }

		public static int touchCount { get { return current.Length; } }
		public static Touch[] touches { get { return (Touch[])current.Clone(); } }
		public static Touch GetTouch(int index) { return current[index]; }

		internal static void HoldKey(KeyCode key) { held.Add(key); }
		internal static void SetTouches(Touch[] touches) { current = touches; }

		internal static void EndFrame()
		{
			held.Clear();
			current = new Touch[0];
		}

		internal static void Reset() { EndFrame(); }
	}
}
