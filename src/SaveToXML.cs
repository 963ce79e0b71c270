using UnityEngine;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;

/// <summary>
/// The level editor's file: every editor level with its waves and packs (the model in Level.cs), the
/// throw force and the gravity. Physics changes made in the editor wait in force and gravitation
/// until SaveXML writes them.
/// </summary>
public class SaveToXML
{
	public static int force = 30;
	public static float gravitation = -300f;

	public static string fileNameXML
	{
		get { return Path.Combine(Application.persistentDataPath, "Levels.xml"); }
	}

	[XmlRoot("Levels")]
	public class LevelsFile
	{
		[XmlElement("Force")]
		public int force;
		[XmlElement("Gravitation")]
		public float gravitation;
		[XmlElement("Level")]
		public Level[] levels;
	}

	/// <summary>
	/// Starts the editor from the saved file and stages the current physics.
	/// </summary>
	public static void init(bool fromFile)
	{
		LoadXML(fileNameXML);
		force = GlobalDataKeeper.force;
		gravitation = Physics.gravity.y;
	}

	/// <summary>
	/// Fills the editor levels, the force and the gravity from the file; without a file the levels
	/// are empty and the staged force and gravity apply.
	/// </summary>
	public static void LoadXML(string fileName)
	{
		GlobalDataKeeper.levels = new List<SpawnController>();
		if (File.Exists(fileName))
		{
			LevelsFile file;
			using (FileStream stream = File.OpenRead(fileName))
			{
				file = (LevelsFile)new XmlSerializer(typeof(LevelsFile)).Deserialize(stream);
			}
			force = file.force;
			gravitation = file.gravitation;
			foreach (Level level in file.levels ?? new Level[0])
			{
				GlobalDataKeeper.levels.Add(ToSpawnController(level));
			}
		}
		GlobalDataKeeper.force = force;
		Physics.gravity = new Vector3(0, gravitation, 0);
	}

	public static void SaveXML()
	{
		LevelsFile file = new LevelsFile();
		file.force = force;
		file.gravitation = gravitation;
		file.levels = GlobalDataKeeper.levels.ConvertAll(l => ToLevel(l)).ToArray();
		Directory.CreateDirectory(Path.GetDirectoryName(fileNameXML));
		using (FileStream stream = File.Create(fileNameXML))
		{
			new XmlSerializer(typeof(LevelsFile)).Serialize(stream, file);
		}
	}

	/// <summary>
	/// The editor keeps each level as a SpawnController whose host object is gone, as WindowLevel does.
	/// </summary>
	static SpawnController ToSpawnController(Level level)
	{
		GameObject host = new GameObject("temp");
		SpawnController controller = host.AddComponent<SpawnController>();
		Object.Destroy(host);
		foreach (Wave wave in level.waves ?? new Wave[0])
		{
			SpawnController.Wave w = new SpawnController.Wave();
			w.direction = (CameraDirection)wave.direction;
			w.delay = wave.delay;
			foreach (Pack pack in wave.packs ?? new Pack[0])
			{
				SpawnController.Pack p = new SpawnController.Pack();
				p.direction = (MobDirection)pack.direction;
				p.delay = pack.delay;
				p.type = (Mob)pack.type;
				p.quantity = pack.quantity;
				w.packs.Add(p);
			}
			controller.waves.Add(w);
		}
		return controller;
	}

	static Level ToLevel(SpawnController controller)
	{
		Level level = new Level();
		level.waves = controller.waves.ConvertAll(w =>
		{
			Wave wave = new Wave();
			wave.direction = (int)w.direction;
			wave.delay = w.delay;
			wave.packs = w.packs.ConvertAll(p =>
			{
				Pack pack = new Pack();
				pack.direction = (int)p.direction;
				pack.delay = p.delay;
				pack.type = (int)p.type;
				pack.quantity = p.quantity;
				return pack;
			}).ToArray();
			return wave;
		}).ToArray();
		return level;
	}
}
