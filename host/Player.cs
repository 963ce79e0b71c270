/*
 * Drives the game from typed commands. The constructor makes Build the way Engine turns a scene
 * name into instantiated root prefabs. Command splits each line and sends it to a handler. Input
 * handlers set synthetic touches or key presses on Engine and step frames so the game sees the
 * finger or key go down and then up. Show walks the widget trees under the UI cameras, or under
 * one named object, and adds the mobs, tower, princess and playing music.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;
using Object = UnityEngine.Object;

/// <summary>
/// Unity's part of the game: the four scenes, built from the root prefabs named here (there are no
/// Unity scene files), the frames, and the typed commands.
/// </summary>
public class Player
{
	/// <summary>
	/// Each scene name maps to Resources paths, instantiated in this order; every scene begins with
	/// Scenes/Fonts.
	/// </summary>
	static readonly Dictionary<string, string[]> scenes = new Dictionary<string, string[]>
	{
		{ "Preloader", new[] { "Scenes/Fonts", "Scenes/Preloader" } },
		{ "menu", new[] { "Scenes/Fonts", "Scenes/Sound", "Scenes/MenuUI" } },
		{ "between", new[] { "Scenes/Fonts", "Scenes/Between" } },
		{ "game", new[] { "Scenes/Fonts", "Scenes/Sound", "Scenes/World", "Scenes/GameUI" } },
	};

	readonly TextWriter output;

	public Player(TextWriter output)
	{
		this.output = output;
		// Engine.LoadLevel, first called in Start, relies on this hook being set.
		Engine.SceneBuilder = Build;
	}

	static bool Build(string scene)
	{
		string[] roots;
		// An unknown scene name instantiates nothing and reports false.
		if (!scenes.TryGetValue(scene, out roots)) return false;
		foreach (string root in roots)
		{
			GameObject instance = (GameObject)Object.Instantiate(Resources.Load(root));
			// Instantiate adds "(Clone)" to the name, so each root is renamed to the last path
			// segment, for example "Scenes/MenuUI" becomes "MenuUI", which GameObject.Find can
			// then reach.
			instance.name = Path.GetFileName(root);
		}
		return true;
	}

	/// <summary>Opens the first scene and runs its first frames.</summary>
	public void Start()
	{
		Engine.LoadLevel("Preloader");
		Engine.Run(0.5f);
	}

	public void Command(string line)
	{
		string[] words = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
		// Everything after the command word, inner spaces kept, so "click Panel/Play Button" gives
		// the name "Panel/Play Button".
		string rest = line.Substring(words[0].Length).Trim();
		try
		{
			// A missing argument such as "touch 5" throws IndexOutOfRangeException and a
			// non-number throws FormatException; both are reported below as an unreadable line.
			switch (words[0])
			{
				case "wait": Engine.Run(Number(words[1])); break;
				case "click": Click(rest); break;
				case "key": Key(rest); break;
				case "touch": Touch(Number(words[1]), Number(words[2])); break;
				case "drag": Drag(Number(words[1]), Number(words[2]), Number(words[3]), Number(words[4])); break;
				// An empty rest becomes null, which asks Show for the whole screen.
				case "show": output.Write(Show(rest.Length > 0 ? rest : null)); break;
				case "quit": Application.Quit(); break;
				default: output.WriteLine("unknown command: " + words[0]); break;
			}
		}
		catch (Exception e) when (e is IndexOutOfRangeException || e is FormatException)
		{
			output.WriteLine("cannot read: " + line);
		}
	}

	/// <summary>
	/// The invariant culture makes "0.5" parse the same whatever the system locale is.
	/// </summary>
	static float Number(string text) { return float.Parse(text, CultureInfo.InvariantCulture); }

	/// <summary>A tap on the active object of that name (or path), where a finger could reach it.</summary>
	public void Click(string name)
	{
		GameObject target = GameObject.Find(name);
		if (target == null)
		{
			output.WriteLine("no active object named " + name);
			return;
		}
		// Hovered meets only enabled colliders, so an object with its collider off is never reached.
		foreach (UICamera ui in Object.FindObjectsOfType(typeof(UICamera)))
		{
			// Without a collider the object can never be hovered, so it falls through to the
			// can't-reach message.
			if (target.collider == null) break;
			Vector3 at = ui.camera.WorldToScreenPoint(target.collider.bounds.center);
			// The tap lands at the collider's centre as this camera sees it, and only when that
			// point hovers the target itself. If another object covers it, the next camera is
			// tried.
			if (ui.Hovered(at) != target) continue;
			Touch(at.x, at.y);
			return;
		}
		output.WriteLine(name + " can't be reached by a tap here");
	}

	public void Key(string name)
	{
		KeyCode key;
		if (!Enum.TryParse(name, out key))
		{
			output.WriteLine("unknown key " + name);
			return;
		}
		// The press is seen in the first frame, and the second frame follows it.
		Engine.PressKey(key);
		Engine.Frame();
		Engine.Frame();
	}

	/// <summary>A tap: the finger goes down one frame and up the next.</summary>
	public void Touch(float x, float y)
	{
		Engine.SetTouches(Finger(x, y, Vector2.zero, TouchPhase.Began));
		Engine.Frame();
		Engine.SetTouches(Finger(x, y, Vector2.zero, TouchPhase.Ended));
		Engine.Frame();
		Engine.Frame();
	}

	/// <summary>The finger goes down, moves over ten frames and lifts.</summary>
	public void Drag(float x1, float y1, float x2, float y2)
	{
		const int steps = 10;
		Engine.SetTouches(Finger(x1, y1, Vector2.zero, TouchPhase.Began));
		Engine.Frame();
		// Step per frame. For example, drag 0 0 100 50 gives (10, 5), so the Moved touches run
		// from (10, 5) to (100, 50), ending on the target point.
		Vector2 delta = new Vector2((x2 - x1) / steps, (y2 - y1) / steps);
		for (int i = 1; i <= steps; i++)
		{
			Engine.SetTouches(Finger(x1 + delta.x * i, y1 + delta.y * i, delta, TouchPhase.Moved));
			Engine.Frame();
		}
		Engine.SetTouches(Finger(x2, y2, Vector2.zero, TouchPhase.Ended));
		Engine.Frame();
		Engine.Frame();
	}

	static Touch Finger(float x, float y, Vector2 delta, TouchPhase phase)
	{
		// Finger 0 is used every time, so all input comes from a single finger.
		return new Touch { fingerId = 0, position = new Vector2(x, y), deltaPosition = delta, phase = phase };
	}

	/// <summary>
	/// What the screen would show: the active objects with a label, sprite or button (under NAME if
	/// given), the mobs, the tower and the princess, and the music playing.
	/// </summary>
	public string Show(string name)
	{
		StringBuilder text = new StringBuilder();
		text.AppendLine("scene " + Application.loadedLevelName + (Time.timeScale == 0 ? " (paused)" : ""));
		List<Transform> tops = new List<Transform>();
		if (name != null)
		{
			GameObject top = GameObject.Find(name);
			if (top == null) return "no active object named " + name + "\n";
			tops.Add(top.transform);
		}
		else
		{
			foreach (Camera camera in Object.FindObjectsOfType(typeof(Camera)))
			{
				// Only cameras carrying a UICamera are taken as widget roots.
				if (camera.GetComponent<UICamera>() != null) tops.Add(camera.transform);
			}
		}
		foreach (Transform top in tops) Widgets(top, "", "", text);
		if (name == null)
		{
			foreach (BaseEnemy mob in Object.FindObjectsOfType(typeof(BaseEnemy)))
			{
				if (!mob.enabled) continue;
				Life life = mob.GetComponent<Life>();
				// A mob without Life shows hp 0. Positions are rounded to whole units.
				text.AppendLine(string.Format(CultureInfo.InvariantCulture, "mob {0} at ({1:F0}, {2:F0}) hp {3:0.#} {4}",
					mob.name, mob.transform.position.x, mob.transform.position.y, life != null ? life.hitPoint : 0, mob.GetAnimationState()));
			}
			GameObject tower = GameObject.Find("Tower");
			if (tower != null && tower.GetComponent<Life>() != null)
				text.AppendLine(string.Format(CultureInfo.InvariantCulture, "tower hp {0:0.#}/{1}", tower.GetComponent<Life>().hitPoint, tower.GetComponent<Life>().maxHitPoint));
			if (BasePrincess.runtime != null)
				text.AppendLine(string.Format(CultureInfo.InvariantCulture, "princess at x {0:F0}", BasePrincess.runtime.transform.position.x));
			foreach (AudioSource source in Object.FindObjectsOfType(typeof(AudioSource)))
			{
				// A source counts as music only while playing under a parent named "Music".
				if (source.isPlaying && source.transform.parent != null && source.transform.parent.name == "Music")
					text.AppendLine("music " + source.clip.name);
			}
		}
		return text.ToString();
	}

	/// <summary>Prints the objects worth seeing, each with its path from the last one printed.</summary>
	static void Widgets(Transform t, string indent, string path, StringBuilder text)
	{
		// An inactive object hides its whole subtree.
		if (!t.gameObject.activeInHierarchy) return;
		List<string> parts = new List<string>();
		// An object outside its panel's visible area is not printed, but its children are still
		// visited with its name added to their path.
		if (!UIPanel.IsVisible(t, t.position))
		{
			foreach (Transform child in t) Widgets(child, indent, path + t.name + "/", text);
			return;
		}
		UILabel label = t.GetComponent<UILabel>();
		if (label != null && label.text.Length > 0) parts.Add("\"" + label.text + "\"");
		UISprite sprite = t.GetComponent<UISprite>();
		if (sprite != null && sprite.spriteName.Length > 0) parts.Add("[" + sprite.spriteName + "]");
		BaseButton button = t.GetComponent<BaseButton>();
		if (button != null) parts.Add(button.enabled ? "(button)" : "(button, disabled)");
		UICheckbox box = t.GetComponent<UICheckbox>();
		if (box != null) parts.Add(box.isChecked ? "(checked)" : "(unchecked)");
		UISlider slider = t.GetComponent<UISlider>();
		if (slider != null) parts.Add(string.Format(CultureInfo.InvariantCulture, "(bar {0:0.##})", slider.sliderValue));
		// A direct child of a MenuController object counts as a window. It is printed even with
		// nothing to show, and its path restarts as "window NAME".
		bool window = t.parent != null && t.parent.GetComponent<MenuController>() != null;
		path = window ? "window " + t.name : path + t.name;
		// Once something is printed, its children are indented one level more and their paths
		// start from it again. For example, Camera/Panel/Play with a label prints
		// "Camera/Panel/Play \"Play\"", and Play's children print relative to Play.
		if (parts.Count > 0 || window)
		{
			text.Append(indent).Append(path);
			if (parts.Count > 0) text.Append(' ').Append(string.Join(" ", parts));
			text.AppendLine();
			indent += "  ";
			path = "";
		}
		else path += "/";
		foreach (Transform child in t) Widgets(child, indent, path, text);
	}
}
