// Stand-in for UnityEngine.Component, Behaviour and MonoBehaviour: the shortcuts to the object and its
// other components, and the enabled flag that drives OnEnable/OnDisable.
using System;

namespace UnityEngine
{
	public class Component : Object
	{
		[NonSerialized] internal GameObject m_gameObject;

		public GameObject gameObject { get { return m_gameObject; } }
		public Transform transform { get { return m_gameObject.transform; } }

		public override string name
		{
			get { return m_gameObject.name; }
			set { m_gameObject.name = value; }
		}

		/// <summary>
		/// Any string is accepted and compared here; Unity reports an error for a tag not defined
		/// in its tag list.
		/// </summary>
		public string tag
		{
			get { return m_gameObject.tag; }
			set { m_gameObject.tag = value; }
		}

		internal override bool IsAlive { get { return !m_destroyed && m_gameObject != null && !m_gameObject.m_destroyed; } }

		public bool CompareTag(string tag) { return m_gameObject.tag == tag; }

		public T GetComponent<T>() where T : Component { return m_gameObject.GetComponent<T>(); }
		public Component GetComponent(Type type) { return m_gameObject.GetComponent(type); }
		public Component GetComponent(string type) { return m_gameObject.GetComponent(type); }

		public T[] GetComponents<T>() where T : Component { return (T[])GetComponents(typeof(T)); }

		public Component[] GetComponents(Type type)
		{
			System.Collections.Generic.List<Component> found = new System.Collections.Generic.List<Component>();
			foreach (Component c in m_gameObject.m_components)
			{
				if (type.IsInstanceOfType(c) && !c.m_destroyed) found.Add(c);
			}
			Array result = Array.CreateInstance(type, found.Count);
			for (int i = 0; i < found.Count; i++) result.SetValue(found[i], i);
			return (Component[])result;
		}

		public T GetComponentInChildren<T>() where T : Component
		{
			T[] all = GetComponentsInChildren<T>(false);
			return all.Length > 0 ? all[0] : null;
		}

		public T[] GetComponentsInChildren<T>() where T : Component { return GetComponentsInChildren<T>(false); }

		public T[] GetComponentsInChildren<T>(bool includeInactive) where T : Component
		{
			return (T[])GetComponentsInChildren(typeof(T), includeInactive);
		}

		/// <summary>
		/// This object and its children depth first; inactive objects are skipped unless asked for.
		/// </summary>
		public Component[] GetComponentsInChildren(Type type, bool includeInactive)
		{
			System.Collections.Generic.List<Component> found = new System.Collections.Generic.List<Component>();
			Collect(transform, type, includeInactive, found);
			Array result = Array.CreateInstance(type, found.Count);
			for (int i = 0; i < found.Count; i++) result.SetValue(found[i], i);
			return (Component[])result;
		}

		static void Collect(Transform t, Type type, bool includeInactive, System.Collections.Generic.List<Component> found)
		{
			if (!includeInactive && !t.gameObject.activeInHierarchy) return;
			foreach (Component c in t.gameObject.m_components)
			{
				if (type.IsInstanceOfType(c) && !c.m_destroyed) found.Add(c);
			}
			foreach (Transform child in t.m_children)
			{
				Collect(child, type, includeInactive, found);
			}
		}


		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public Animation animation { get { return GetComponent<Animation>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }

		public void SendMessage(string methodName, object value = null) { m_gameObject.SendMessage(methodName, value); }
	}

	public class Behaviour : Component
	{
		internal bool m_enabled = true;

		public bool enabled
		{
			get { return m_enabled; }
			set
			{
				if (m_enabled == value) return;
				m_enabled = value;
				MonoBehaviour script = this as MonoBehaviour;
				if (script == null || m_gameObject == null || !m_gameObject.activeInHierarchy) return;
				if (value) Engine.Enable(script);
				else Engine.Disable(script);
			}
		}
	}

	/// <summary>
	/// A game script. The engine calls its Awake, OnEnable, Start, Update... by name.
	/// </summary>
	public class MonoBehaviour : Behaviour
	{
		[NonSerialized] internal bool m_awoken;
		[NonSerialized] internal bool m_started;
		// OnEnable has run and OnDisable has not: the script is live.
		[NonSerialized] internal bool m_live;
	}
}
