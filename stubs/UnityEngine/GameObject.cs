// Stand-in for UnityEngine.GameObject: components, activation, tags and layers, Find and SendMessage.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> m_components = new List<Component>();
		internal bool m_activeSelf = true;
		// Part of the running scene; prefab templates and copies under construction are not.
		internal bool m_inScene;
		Transform m_transform;

		public string tag = "Untagged";
		/// <summary>
		/// Any int is kept here, while Unity accepts only layers 0 to 31 and logs an error for any
		/// other value.
		/// </summary>
		public int layer;

		public GameObject() : this("New Game Object") { }

		public GameObject(string name) : this(name, false)
		{
			Engine.AddToScene(this);
		}

		internal GameObject(string name, bool inScene)
		{
			this.name = name;
			m_transform = new Transform();
			Attach(m_transform);
		}

		internal void Attach(Component c)
		{
			c.m_gameObject = this;
			m_components.Add(c);
		}

		/// <summary>
		/// Still returns the transform after the object is destroyed, where Unity throws a
		/// MissingReferenceException.
		/// </summary>
		public Transform transform { get { return m_transform; } }
		public GameObject gameObject { get { return this; } }

		public bool activeSelf { get { return m_activeSelf; } }

		public bool activeInHierarchy
		{
			get
			{
				if (!m_inScene || !m_activeSelf || m_destroyed) return false;
				Transform parent = m_transform.parent;
				return parent == null || parent.gameObject.activeInHierarchy;
			}
		}

		public void SetActive(bool value)
		{
			if (m_activeSelf == value) return;
			bool was = activeInHierarchy;
			m_activeSelf = value;
			bool now = activeInHierarchy;
			if (!was && now) Engine.Activate(this);
			else if (was && !now) Engine.Deactivate(this);
		}

		/// <summary>
		/// An undefined tag simply compares unequal here, while Unity also logs an error that the
		/// tag is not defined.
		/// </summary>
		public bool CompareTag(string tag) { return this.tag == tag; }

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component AddComponent(Type type)
		{
			Component c = (Component)Activator.CreateInstance(type, true);
			InitSerialized(c);
			Attach(c);
			Engine.ComponentAdded(c);
			return c;
		}

		public T GetComponent<T>() where T : Component { return (T)GetComponent(typeof(T)); }

		public Component GetComponent(Type type)
		{
			foreach (Component c in m_components)
			{
				if (type.IsInstanceOfType(c) && !c.m_destroyed) return c;
			}
			return null;
		}

		public Component GetComponent(string type)
		{
			foreach (Component c in m_components)
			{
				if (c.GetType().Name == type && !c.m_destroyed) return c;
			}
			return null;
		}

		public T GetComponentInChildren<T>() where T : Component { return transform.GetComponentInChildren<T>(); }

		public T[] GetComponentsInChildren<T>() where T : Component { return transform.GetComponentsInChildren<T>(false); }

		public T[] GetComponentsInChildren<T>(bool includeInactive) where T : Component { return transform.GetComponentsInChildren<T>(includeInactive); }


		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public Animation animation { get { return GetComponent<Animation>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }

		/// <summary>
		/// Calls the method on every script of this object, as Unity does; inactive objects get
		/// nothing.
		/// </summary>
		public void SendMessage(string methodName, object value = null)
		{
			if (!activeInHierarchy) return;
			// A method that no script defines is skipped without notice, while Unity's default
			// SendMessage logs a "has no receiver" error.
			foreach (Component c in m_components.ToArray())
			{
				if (c is MonoBehaviour && !c.m_destroyed) Engine.Call((MonoBehaviour)c, methodName, value);
			}
		}

		/// <summary>
		/// The first active object with this name; a name with '/' is a path from an object down
		/// through its children.
		/// </summary>
		public static GameObject Find(string name)
		{
			string[] path = name.Trim('/').Split('/');
			foreach (GameObject root in Engine.SceneRoots())
			{
				Transform found = FindActive(root.transform, path[0]);
				for (int i = 1; found != null && i < path.Length; i++)
				{
					found = found.Find(path[i]);
					if (found != null && !found.gameObject.activeInHierarchy) found = null;
				}
				if (found != null) return found.gameObject;
			}
			return null;
		}

		static Transform FindActive(Transform t, string name)
		{
			if (!t.gameObject.activeInHierarchy) return null;
			if (t.name == name) return t;
			foreach (Transform child in t.m_children.ToArray())
			{
				Transform found = FindActive(child, name);
				if (found != null) return found;
			}
			return null;
		}

		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			// An undefined tag gives an empty array here, where Unity throws an exception.
			List<GameObject> found = new List<GameObject>();
			foreach (GameObject root in Engine.SceneRoots())
			{
				foreach (Transform t in root.transform.GetComponentsInChildren<Transform>(false))
				{
					if (t.gameObject.tag == tag) found.Add(t.gameObject);
				}
			}
			return found.ToArray();
		}
	}
}
