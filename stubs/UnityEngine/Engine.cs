// Stand-in for the Unity player loop: the scene's objects, the script lifecycle called by name in Unity's
// order, destruction at the end of the frame, and level loading. The host drives it one frame at a time.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		/// <summary>Length of one frame in seconds before the time scale.</summary>
		public static float FrameTime = 1f / 30f;

		/// <summary>Builds the named scene; set by the host. Returns false for an unknown scene.</summary>
		public static Func<string, bool> SceneBuilder;

		/// <summary>Exceptions thrown by scripts; Unity logs them and goes on, so does this.</summary>
		public static readonly List<Exception> Exceptions = new List<Exception>();

		/// <summary>Set once Application.Quit ran.</summary>
		public static bool QuitRequested { get; internal set; }

		public static void SetScreen(int width, int height)
		{
			Screen.width = width;
			Screen.height = height;
		}

		/// <summary>The folder behind Application.persistentDataPath (PlayerPrefs and saves).</summary>
		public static string DataPath
		{
			get { return Application.persistentDataPath; }
			set { Application.persistentDataPath = value; }
		}

		/// <summary>Holds the key down during the next frame.</summary>
		public static void PressKey(KeyCode key) { Input.HoldKey(key); }

		/// <summary>The touches of the next frame.</summary>
		public static void SetTouches(params Touch[] touches) { Input.SetTouches(touches); }

		static readonly List<GameObject> roots = new List<GameObject>();
		static readonly List<MonoBehaviour> scripts = new List<MonoBehaviour>();
		static readonly List<MonoBehaviour> pendingStart = new List<MonoBehaviour>();
		static readonly List<KeyValuePair<Object, float>> pendingDestroy = new List<KeyValuePair<Object, float>>();
		static readonly List<Action> nextFrame = new List<Action>();
		static string levelToLoad;
		static float fixedTime;

		/// <summary>Runs one frame: Start, FixedUpdate, Update, LateUpdate, then the end of frame.</summary>
		public static void Frame()
		{
			Time.Advance(FrameTime);
			Action[] due = nextFrame.ToArray();
			nextFrame.Clear();
			foreach (Action action in due) action();
			RunStarts();
			fixedTime += Time.deltaTime;
			while (fixedTime >= FrameTime - 1e-6f)
			{
				fixedTime -= FrameTime;
				CallAll("FixedUpdate");
				Physics.Step();
			}
			CallAll("Update");
			foreach (Animation animation in Active<Animation>())
			{
				if (animation.enabled && !animation.m_destroyed) animation.Advance(Time.deltaTime);
			}
			CallAll("LateUpdate");
			EndOfFrame();
			Input.EndFrame();
		}

		/// <summary>Runs frames for the given seconds of real time.</summary>
		public static void Run(float seconds)
		{
			int frames = Math.Max(1, (int)Math.Round(seconds / FrameTime));
			for (int i = 0; i < frames && !QuitRequested; i++) Frame();
		}

		/// <summary>The folder of the prefab files; found above the program's folder unless set.</summary>
		public static string ResourcesPath
		{
			get
			{
				if (resourcesPath != null) return resourcesPath;
				for (DirectoryInfo dir = new DirectoryInfo(AppContext.BaseDirectory); dir != null; dir = dir.Parent)
				{
					if (Directory.Exists(Path.Combine(dir.FullName, "Resources")) && Directory.Exists(Path.Combine(dir.FullName, "src")))
						return resourcesPath = Path.Combine(dir.FullName, "Resources");
				}
				return resourcesPath = "Resources";
			}
			set { resourcesPath = value; }
		}

		static string resourcesPath;

		/// <summary>The components of this type on the scene's active objects, depth first.</summary>
		internal static List<T> Active<T>() where T : Component
		{
			List<T> found = new List<T>();
			foreach (GameObject root in roots.ToArray())
			{
				found.AddRange(root.transform.GetComponentsInChildren<T>(false));
			}
			return found;
		}

		/// <summary>Runs the action at the start of the next frame (plug-in answers arrive so).</summary>
		internal static void NextFrame(Action action) { nextFrame.Add(action); }

		/// <summary>Destroys every object and forgets all state: a fresh player.</summary>
		public static void Reset()
		{
			foreach (GameObject root in roots.ToArray()) DestroyNow(root);
			roots.Clear();
			scripts.Clear();
			pendingStart.Clear();
			pendingDestroy.Clear();
			nextFrame.Clear();
			Exceptions.Clear();
			levelToLoad = null;
			fixedTime = 0;
			QuitRequested = false;
			Time.Reset();
			Input.Reset();
			Physics.Reset();
			Resources.Reset();
			Application.loadedLevelName = "";
		}

		/// <summary>Loads the named scene now: the old scene's objects are destroyed first.</summary>
		public static void LoadLevel(string name)
		{
			foreach (GameObject root in roots.ToArray()) DestroyNow(root);
			pendingDestroy.Clear();
			Application.loadedLevelName = name;
			Time.LevelLoaded();
			if (SceneBuilder == null || !SceneBuilder(name)) Debug.LogError("Level '" + name + "' could not be loaded");
		}

		internal static void RequestLevel(string name) { levelToLoad = name; }

		/// <summary>Sends OnApplicationPause to every script, as when the app goes to the background.</summary>
		public static void Pause(bool paused)
		{
			foreach (MonoBehaviour script in scripts.ToArray())
			{
				if (script.m_live) Call(script, "OnApplicationPause", paused);
			}
		}

		internal static void Quit()
		{
			foreach (MonoBehaviour script in scripts.ToArray())
			{
				if (script.m_live) Call(script, "OnApplicationQuit", null);
			}
			QuitRequested = true;
		}

		// ---- scene --------------------------------------------------------------------------------

		internal static IEnumerable<GameObject> SceneRoots() { return roots.ToArray(); }

		internal static void AddRoot(GameObject go)
		{
			if (go.m_inScene && !roots.Contains(go)) roots.Add(go);
		}

		internal static void RemoveRoot(GameObject go) { roots.Remove(go); }

		/// <summary>Puts a new object (and its children) into the scene and wakes it if active.</summary>
		internal static void AddToScene(GameObject go)
		{
			MarkInScene(go.transform);
			AddRoot(go);
			if (go.activeInHierarchy) Activate(go);
		}

		static void MarkInScene(Transform t)
		{
			t.gameObject.m_inScene = true;
			foreach (Component c in t.gameObject.m_components)
			{
				if (c is MonoBehaviour) scripts.Add((MonoBehaviour)c);
			}
			foreach (Transform child in t.m_children) MarkInScene(child);
		}

		internal static void ComponentAdded(Component c)
		{
			MonoBehaviour script = c as MonoBehaviour;
			if (script == null || !c.gameObject.m_inScene) return;
			scripts.Add(script);
			if (!c.gameObject.activeInHierarchy) return;
			Awake(script);
			if (script.m_enabled && c.gameObject.activeInHierarchy) Enable(script);
		}

		// ---- lifecycle ----------------------------------------------------------------------------

		/// <summary>Awake and OnEnable for the scripts of an object that just became active.</summary>
		internal static void Activate(GameObject go)
		{
			if (!go.activeInHierarchy) return;
			foreach (Component c in go.m_components.ToArray())
			{
				MonoBehaviour script = c as MonoBehaviour;
				if (script == null || script.m_destroyed) continue;
				if (!go.activeInHierarchy) return;
				Awake(script);
				if (script.m_enabled && go.activeInHierarchy) Enable(script);
			}
			foreach (Transform child in go.transform.m_children.ToArray()) Activate(child.gameObject);
		}

		internal static void Deactivate(GameObject go)
		{
			foreach (Component c in go.m_components.ToArray())
			{
				if (c is MonoBehaviour) Disable((MonoBehaviour)c);
			}
			foreach (Transform child in go.transform.m_children.ToArray()) Deactivate(child.gameObject);
		}

		static void Awake(MonoBehaviour script)
		{
			if (script.m_awoken) return;
			script.m_awoken = true;
			Call(script, "Awake", null);
		}

		internal static void Enable(MonoBehaviour script)
		{
			if (script.m_live || script.m_destroyed) return;
			script.m_live = true;
			if (!script.m_started) pendingStart.Add(script);
			Call(script, "OnEnable", null);
		}

		internal static void Disable(MonoBehaviour script)
		{
			if (!script.m_live) return;
			script.m_live = false;
			Call(script, "OnDisable", null);
		}

		static void RunStarts()
		{
			while (pendingStart.Count > 0)
			{
				MonoBehaviour[] batch = pendingStart.ToArray();
				pendingStart.Clear();
				foreach (MonoBehaviour script in batch)
				{
					if (script.m_live && !script.m_started && !script.m_destroyed && !DestroyedThisFrame(script.transform))
					{
						script.m_started = true;
						Call(script, "Start", null);
					}
				}
			}
		}

		/// <summary>An object whose destruction is due this frame never starts.</summary>
		static bool DestroyedThisFrame(Transform transform)
		{
			for (; transform != null; transform = transform.parent)
			{
				Transform t = transform;
				if (pendingDestroy.Exists(p => p.Value <= Time.time + 1e-4f && (ReferenceEquals(p.Key, t) || ReferenceEquals(p.Key, t.gameObject)))) return true;
			}
			return false;
		}

		static void CallAll(string method)
		{
			foreach (MonoBehaviour script in scripts.ToArray())
			{
				if (script.m_live && script.m_started && !script.m_destroyed && Find(script.GetType(), method) != null)
					Call(script, method, null);
			}
		}

		// ---- destruction ----------------------------------------------------------------------------

		internal static void QueueDestroy(Object obj, float delay)
		{
			pendingDestroy.Add(new KeyValuePair<Object, float>(obj, Time.time + delay));
		}

		static void EndOfFrame()
		{
			List<KeyValuePair<Object, float>> due = pendingDestroy.FindAll(p => p.Value <= Time.time + 1e-4f);
			pendingDestroy.RemoveAll(p => p.Value <= Time.time + 1e-4f);
			foreach (KeyValuePair<Object, float> p in due) DestroyNow(p.Key);
			if (levelToLoad != null)
			{
				string name = levelToLoad;
				levelToLoad = null;
				LoadLevel(name);
			}
		}

		internal static void DestroyNow(Object obj)
		{
			if (ReferenceEquals(obj, null) || obj.m_destroyed) return;
			GameObject go = obj as GameObject;
			if (go != null)
			{
				Deactivate(go);
				Destroyed(go.transform);
				go.transform.Detach();
				return;
			}
			Component c = obj as Component;
			if (c != null && !(c is Transform))
			{
				MonoBehaviour script = c as MonoBehaviour;
				if (script != null)
				{
					Disable(script);
					if (script.m_awoken) Call(script, "OnDestroy", null);
					scripts.Remove(script);
				}
				c.m_destroyed = true;
				c.gameObject.m_components.Remove(c);
				return;
			}
			if (obj is Transform)
			{
				Debug.LogError("Destroying the transform component is not permitted.");
				return;
			}
			obj.m_destroyed = true;
		}

		static void Destroyed(Transform t)
		{
			foreach (Component c in t.gameObject.m_components.ToArray())
			{
				MonoBehaviour script = c as MonoBehaviour;
				if (script != null)
				{
					if (script.m_awoken && !script.m_destroyed) Call(script, "OnDestroy", null);
					scripts.Remove(script);
				}
				c.m_destroyed = true;
			}
			t.gameObject.m_destroyed = true;
			foreach (Transform child in t.m_children.ToArray()) Destroyed(child);
		}

		// ---- messages -----------------------------------------------------------------------------

		static readonly Dictionary<KeyValuePair<Type, string>, MethodInfo[]> methods = new Dictionary<KeyValuePair<Type, string>, MethodInfo[]>();

		static MethodInfo[] Find(Type type, string name)
		{
			KeyValuePair<Type, string> key = new KeyValuePair<Type, string>(type, name);
			MethodInfo[] found;
			if (methods.TryGetValue(key, out found)) return found;
			List<MethodInfo> list = new List<MethodInfo>();
			for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (m.Name == name && m.GetParameters().Length <= 1 && !list.Exists(o => SameSignature(o, m))) list.Add(m);
				}
			}
			found = list.Count > 0 ? list.ToArray() : null;
			methods[key] = found;
			return found;
		}

		static bool SameSignature(MethodInfo a, MethodInfo b)
		{
			ParameterInfo[] pa = a.GetParameters(), pb = b.GetParameters();
			return pa.Length == pb.Length && (pa.Length == 0 || pa[0].ParameterType == pb[0].ParameterType);
		}

		/// <summary>
		/// Calls the script's method of that name, public or not, inherited or not, with the value
		/// when it takes one. An exception is logged and the frame goes on.
		/// </summary>
		internal static void Call(MonoBehaviour script, string name, object value)
		{
			MethodInfo[] candidates = Find(script.GetType(), name);
			if (candidates == null) return;
			MethodInfo method = null;
			foreach (MethodInfo m in candidates)
			{
				ParameterInfo[] p = m.GetParameters();
				if (value != null && p.Length == 1 && p[0].ParameterType.IsInstanceOfType(value)) { method = m; break; }
			}
			if (method == null) method = Array.Find(candidates, m => m.GetParameters().Length == 0) ?? candidates[0];
			ParameterInfo[] parameters = method.GetParameters();
			object[] args = parameters.Length == 0 ? null
				: new object[] { value ?? (parameters[0].ParameterType.IsValueType ? Activator.CreateInstance(parameters[0].ParameterType) : null) };
			try
			{
				method.Invoke(script, args);
			}
			catch (TargetInvocationException e)
			{
				Exceptions.Add(e.InnerException);
				Debug.LogException(e.InnerException);
			}
		}
	}
}
