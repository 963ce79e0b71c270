// Stand-in for UnityEngine.Object: names, Instantiate (whole hierarchies with their serialized fields),
// Destroy at the end of the frame, Find*, and Unity's rule that a destroyed object equals null.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		[NonSerialized] string m_name;
		[NonSerialized] internal bool m_destroyed;
		[NonSerialized] internal readonly int m_id = ++lastId;
		static int lastId;

		public virtual string name
		{
			get { return m_name; }
			set { m_name = value; }
		}

		internal virtual bool IsAlive { get { return !m_destroyed; } }

		public static bool operator ==(Object a, Object b)
		{
			bool aNull = ReferenceEquals(a, null) || !a.IsAlive;
			bool bNull = ReferenceEquals(b, null) || !b.IsAlive;
			if (aNull || bNull) return aNull && bNull;
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) { return !(a == b); }

		public static implicit operator bool(Object exists) { return exists != null; }

		public override bool Equals(object other) { return other is Object ? this == (Object)other : ReferenceEquals(other, null) && !IsAlive; }
		public override int GetHashCode() { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this); }
		public override string ToString() { return name + " (" + GetType().Name + ")"; }

		public static Object Instantiate(Object original)
		{
			return Clone(original, null, null);
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			return Clone(original, position, rotation);
		}

		public static void Destroy(Object obj) { Destroy(obj, 0f); }

		public static void Destroy(Object obj, float t)
		{
			if (obj == null) return;
			Engine.QueueDestroy(obj, t);
		}

		public static void DestroyImmediate(Object obj)
		{
			if (obj == null) return;
			Engine.DestroyNow(obj);
		}

		public static Object FindObjectOfType(Type type)
		{
			Object[] all = FindObjectsOfType(type);
			return all.Length > 0 ? all[0] : null;
		}

		/// <summary>
		/// Components of active objects in the scene; the array's element type is the asked type, as
		/// in Unity, so it can be cast to that type's array.
		/// </summary>
		public static Object[] FindObjectsOfType(Type type)
		{
			// Only components reached through the scene's hierarchies are collected, while Unity
			// also returns active GameObjects and other loaded objects such as ScriptableObjects
			// when asked for their type.
			List<Object> found = new List<Object>();
			foreach (GameObject root in Engine.SceneRoots())
			{
				foreach (Component c in root.transform.GetComponentsInChildren(type, false))
				{
					found.Add(c);
				}
			}
			Array result = Array.CreateInstance(type, found.Count);
			for (int i = 0; i < found.Count; i++) result.SetValue(found[i], i);
			return (Object[])result;
		}

		// ---- cloning -------------------------------------------------------------------------

		/// <summary>A copy of the hierarchy, not yet in the scene; map tells each original's copy.</summary>
		internal static GameObject Copy(GameObject source, Dictionary<Object, Object> map = null)
		{
			map = map ?? new Dictionary<Object, Object>(ReferenceComparer.Instance);
			GameObject copy = CopyHierarchy(source, null, map);
			foreach (KeyValuePair<Object, Object> pair in new List<KeyValuePair<Object, Object>>(map))
			{
				if (pair.Key is Component && !(pair.Key is Transform))
					CopyFields((Component)pair.Key, (Component)pair.Value, map);
			}
			return copy;
		}

		static Object Clone(Object original, Vector3? position, Quaternion? rotation)
		{
			if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject source = original as GameObject;
			if (source == null && original is Component) source = ((Component)original).gameObject;
			if (source == null) throw new ArgumentException("Only game objects and components can be instantiated: " + original);

			Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceComparer.Instance);
			GameObject copy = Copy(source, map);
			copy.name = source.name + "(Clone)";
			copy.transform.localPosition = position ?? source.transform.position;
			copy.transform.localRotation = rotation ?? source.transform.rotation;
			Engine.AddToScene(copy);
			return map[original];
		}

		static GameObject CopyHierarchy(GameObject source, Transform parent, Dictionary<Object, Object> map)
		{
			GameObject copy = new GameObject(source.name, false);
			copy.tag = source.tag;
			copy.layer = source.layer;
			copy.m_activeSelf = source.m_activeSelf;
			map[source] = copy;
			map[source.transform] = copy.transform;
			Transform t = copy.transform;
			t.m_localPosition = source.transform.m_localPosition;
			t.m_localRotation = source.transform.m_localRotation;
			t.m_localScale = source.transform.m_localScale;
			if (parent != null) t.AttachTo(parent);
			foreach (Component c in source.m_components)
			{
				if (c is Transform) continue;
				Component cc = (Component)Activator.CreateInstance(c.GetType(), true);
				copy.Attach(cc);
				map[c] = cc;
			}
			foreach (Transform child in source.transform.m_children)
			{
				CopyHierarchy(child.gameObject, t, map);
			}
			return copy;
		}

		/// <summary>
		/// Copies what Unity would serialize: for scripts the public and [SerializeField] fields of
		/// serializable types, for the engine's own components every field not marked
		/// [NonSerialized]. References into the copied hierarchy point at the copies.
		/// </summary>
		internal static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
		{
			if (from is Behaviour) ((Behaviour)to).m_enabled = ((Behaviour)from).m_enabled;
			foreach (FieldInfo field in SerializedFields(from.GetType()))
			{
				field.SetValue(to, CopyValue(field.GetValue(from), map));
			}
		}

		/// <summary>
		/// Unity never leaves a script's serialized array, list or serializable class null: a new
		/// script starts with empty ones.
		/// </summary>
		internal static void InitSerialized(object target)
		{
			if (target is Component && !(target is MonoBehaviour)) return;
			foreach (FieldInfo field in SerializedFields(target.GetType()))
			{
				if (field.GetValue(target) != null) continue;
				Type t = field.FieldType;
				if (t.IsArray) field.SetValue(target, Array.CreateInstance(t.GetElementType(), 0));
				else if (t.IsGenericType) field.SetValue(target, Activator.CreateInstance(t));
				else if (IsSerializableClass(t) && !t.IsDefined(typeof(NonSerializedAttribute), false)) field.SetValue(target, Activator.CreateInstance(t, true));
			}
		}

		static readonly Dictionary<Type, List<FieldInfo>> fieldCache = new Dictionary<Type, List<FieldInfo>>();

		internal static List<FieldInfo> SerializedFields(Type type)
		{
			List<FieldInfo> fields;
			if (fieldCache.TryGetValue(type, out fields)) return fields;
			fields = new List<FieldInfo>();
			bool script = typeof(MonoBehaviour).IsAssignableFrom(type) || !typeof(Object).IsAssignableFrom(type);
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(Object) && t != typeof(object); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if ((f.Attributes & FieldAttributes.NotSerialized) != 0 || f.IsInitOnly) continue;
					if (script && !(f.IsPublic || f.IsDefined(typeof(SerializeField), false))) continue;
					if (script && !IsSerializable(f.FieldType)) continue;
					fields.Add(f);
				}
			}
			fieldCache[type] = fields;
			return fields;
		}

		internal static bool IsSerializable(Type t)
		{
			if (t.IsPrimitive || t.IsEnum || t == typeof(string)) return true;
			if (typeof(Object).IsAssignableFrom(t)) return true;
			// Nested collections such as int[][] or List<List<int>> pass these checks here, though
			// Unity serializes neither.
			if (t.IsArray) return t.GetArrayRank() == 1 && IsSerializable(t.GetElementType());
			if (t.IsGenericType) return t.GetGenericTypeDefinition() == typeof(List<>) && IsSerializable(t.GetGenericArguments()[0]);
			if (t.Namespace == "UnityEngine" && t.IsValueType) return true;
			return IsSerializableClass(t);
		}

		internal static bool IsSerializableClass(Type t)
		{
			return t.IsDefined(typeof(SerializableAttribute), false) && !typeof(Delegate).IsAssignableFrom(t)
				&& !t.IsAbstract && t.Assembly != typeof(object).Assembly;
		}

		static object CopyValue(object value, Dictionary<Object, Object> map)
		{
			if (value == null) return null;
			Object unityObject = value as Object;
			if (unityObject != null)
			{
				Object mapped;
				return map.TryGetValue(unityObject, out mapped) ? mapped : value;
			}
			Type t = value.GetType();
			if (t.IsValueType || t == typeof(string)) return value;
			if (t.IsArray)
			{
				Array source = (Array)value;
				Array copy = Array.CreateInstance(t.GetElementType(), source.Length);
				for (int i = 0; i < source.Length; i++) copy.SetValue(CopyValue(source.GetValue(i), map), i);
				return copy;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList copy = (IList)Activator.CreateInstance(t);
				foreach (object item in (IList)value) copy.Add(CopyValue(item, map));
				return copy;
			}
			if (IsSerializableClass(t))
			{
				object copy = Activator.CreateInstance(t, true);
				// Nested serializable classes are copied to any depth here, while Unity stops
				// serializing below a depth of ten levels.
				foreach (FieldInfo f in SerializedFields(t)) f.SetValue(copy, CopyValue(f.GetValue(value), map));
				return copy;
			}
			return value;
		}

		internal sealed class ReferenceComparer : IEqualityComparer<Object>
		{
			public static readonly ReferenceComparer Instance = new ReferenceComparer();
			public bool Equals(Object a, Object b) { return ReferenceEquals(a, b); }
			public int GetHashCode(Object o) { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(o); }
		}
	}
}
