// Stand-in for Unity's Resources: Load(path) reads the plain prefab file Resources/<path>.xml into an
// inactive template (a prefab) that Instantiate copies, or returns null where there is no such file.
//
// <GameObject name="N" tag="T" layer="0" active="true" localPosition="x y z" localRotation="x y z" localScale="x y z">
//   <TypeName field="value"/>            a component; attributes set its fields or properties
//   <GameObject name="Child"> ...        a child object
// A GameObject element with prefab="@path" starts as a copy of that resource, then takes its own
// attributes, components (setting the fields of one it already has) and children (editing a child of
// the same name).
// Values: numbers, bools, strings, enums by name, vectors and colours as numbers with spaces;
// "#a/b" the object at path a/b in this prefab ("#" the root), "@path" another resource, "$name" a
// blank placeholder asset of the field's type; lists as items separated by ';', or, for lists of
// serializable classes and inline assets, a child element named after the field with one element an item.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;

namespace UnityEngine
{
	public class AsyncOperation
	{
		public bool isDone { get { return true; } }
	}

	public static class Resources
	{
		static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
		static readonly Dictionary<string, Object> placeholders = new Dictionary<string, Object>();
		static readonly Dictionary<string, Type> types = new Dictionary<string, Type>();

		/// <summary>The prefab at Resources/path.xml, or null.</summary>
		public static Object Load(string path)
		{
			GameObject prefab;
			if (prefabs.TryGetValue(path, out prefab)) return prefab;
			string file = Path.Combine(Engine.ResourcesPath, path + ".xml");
			if (!File.Exists(file)) return null;
			List<Action> links = new List<Action>();
			XElement root = XDocument.Load(file).Root;
			prefab = Build(root, null, null, links, path);
			prefabs[path] = prefab;
			foreach (Action link in links) link();
			return prefab;
		}

		public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation(); }

		internal static void Reset()
		{
			prefabs.Clear();
			placeholders.Clear();
		}

		static GameObject Build(XElement element, Transform parent, Transform root, List<Action> links, string path, GameObject existing = null)
		{
			GameObject go = existing;
			bool copied = existing != null || element.Attribute("prefab") != null;
			if (existing == null && copied)
			{
				GameObject source = Reference(typeof(GameObject), (string)element.Attribute("prefab"), null, path) as GameObject;
				go = Object.Copy(source);
				go.name = (string)element.Attribute("name") ?? source.name;
			}
			else if (existing == null) go = new GameObject((string)element.Attribute("name") ?? Path.GetFileName(path), false);
			if (element.Attribute("tag") != null) go.tag = (string)element.Attribute("tag");
			if (element.Attribute("layer") != null) go.layer = LayerNumber((string)element.Attribute("layer"));
			if (element.Attribute("active") != null) go.m_activeSelf = (bool)element.Attribute("active");
			Transform t = go.transform;
			if (element.Attribute("localPosition") != null) t.m_localPosition = (Vector3)Parse(typeof(Vector3), (string)element.Attribute("localPosition"));
			if (element.Attribute("localRotation") != null) t.m_localRotation = Quaternion.Euler((Vector3)Parse(typeof(Vector3), (string)element.Attribute("localRotation")));
			if (element.Attribute("localScale") != null) t.m_localScale = (Vector3)Parse(typeof(Vector3), (string)element.Attribute("localScale"));
			if (parent != null && existing == null) t.AttachTo(parent);
			root = root ?? t;
			foreach (XElement child in element.Elements())
			{
				if (child.Name.LocalName == "GameObject" || child.Name.LocalName == "prefab") continue;
				Type type = ComponentType(child.Name.LocalName, path);
				// On a copy, a component the copy already has takes the element's fields.
				Component c = type == typeof(Transform) ? t : copied ? go.GetComponent(type) : null;
				if (c == null)
				{
					c = (Component)Activator.CreateInstance(type, true);
					go.Attach(c);
					Object.InitSerialized(c);
				}
				Fill(c, child, root, links, path);
			}
			foreach (XElement child in element.Elements("GameObject"))
			{
				// On a copy, a child element named like a child the copy has edits that child.
				Transform same = copied ? t.Find((string)child.Attribute("name") ?? "") : null;
				Build(child, t, root, links, path, same != null ? same.gameObject : null);
			}
			return go;
		}

		static int LayerNumber(string layer)
		{
			int number;
			return int.TryParse(layer, out number) ? number : LayerMask.NameToLayer(layer);
		}

		static Type ComponentType(string name, string path)
		{
			Type type;
			if (!types.TryGetValue(name, out type))
			{
				type = FindComponentType(name);
				if (type == null)
				{
					// The game's scripts load lazily; bring in the program's own assemblies and look again.
					foreach (string dll in Directory.GetFiles(AppContext.BaseDirectory, "*.dll"))
					{
						try { Assembly.LoadFrom(dll); }
						catch (BadImageFormatException) { }
					}
					type = FindComponentType(name);
				}
				types[name] = type;
			}
			if (type == null) throw new InvalidDataException(path + ": no component type " + name);
			return type;
		}

		static Type FindComponentType(string name)
		{
			foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
			{
				if (assembly.IsDynamic) continue;
				Type[] found;
				try { found = assembly.GetTypes(); }
				catch (ReflectionTypeLoadException e) { found = e.Types.Where(t => t != null).ToArray(); }
				foreach (Type t in found)
				{
					if (t.Name == name && typeof(Component).IsAssignableFrom(t)) return t;
				}
			}
			return null;
		}

		/// <summary>Sets the fields (or properties) named by the element's attributes and child elements.</summary>
		static void Fill(object target, XElement element, Transform prefabRoot, List<Action> links, string path)
		{
			foreach (XAttribute attribute in element.Attributes())
			{
				string name = attribute.Name.LocalName, text = attribute.Value;
				if (name == "name" && target is Object && !(target is Component))
				{
					((Object)target).name = text;
					continue;
				}
				Member member = Member.Find(target.GetType(), name, path);
				if (text.StartsWith("#") || text.StartsWith("@") || text.Contains(";") || member.Type.IsArray || IsList(member.Type))
				{
					Transform root = prefabRoot;
					links.Add(() => member.Set(target, Value(member.Type, text, root, path)));
				}
				else member.Set(target, Value(member.Type, text, prefabRoot, path));
			}
			foreach (XElement child in element.Elements())
			{
				Member member = Member.Find(target.GetType(), child.Name.LocalName, path);
				Type itemType = member.Type.IsArray ? member.Type.GetElementType() : IsList(member.Type) ? member.Type.GetGenericArguments()[0] : member.Type;
				IList items = new List<object>();
				foreach (XElement itemElement in child.Elements())
				{
					object item = Activator.CreateInstance(itemType, true);
					Fill(item, itemElement, prefabRoot, links, path);
					items.Add(item);
				}
				member.Set(target, member.Type == itemType ? (items.Count > 0 ? items[0] : null) : Collection(member.Type, itemType, items));
			}
		}

		static bool IsList(Type t) { return t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>); }

		static object Collection(Type type, Type itemType, IList items)
		{
			if (type.IsArray)
			{
				Array array = Array.CreateInstance(itemType, items.Count);
				for (int i = 0; i < items.Count; i++) array.SetValue(items[i], i);
				return array;
			}
			IList list = (IList)Activator.CreateInstance(type);
			foreach (object item in items) list.Add(item);
			return list;
		}

		static object Value(Type type, string text, Transform prefabRoot, string path)
		{
			if (type.IsArray || IsList(type))
			{
				Type itemType = type.IsArray ? type.GetElementType() : type.GetGenericArguments()[0];
				List<object> items = new List<object>();
				foreach (string part in text.Split(';'))
				{
					if (part.Trim().Length > 0 || itemType == typeof(string)) items.Add(Value(itemType, part.Trim(), prefabRoot, path));
				}
				return Collection(type, itemType, items);
			}
			if (typeof(Object).IsAssignableFrom(type)) return Reference(type, text, prefabRoot, path);
			return Parse(type, text);
		}

		static Object Reference(Type type, string text, Transform prefabRoot, string path)
		{
			if (text.Length == 0 || text == "null") return null;
			GameObject go;
			if (text.StartsWith("#"))
			{
				Transform found = text.Length == 1 ? prefabRoot : prefabRoot.Find(text.Substring(1));
				if (found == null) throw new InvalidDataException(path + ": nothing at " + text);
				go = found.gameObject;
			}
			else if (text.StartsWith("@"))
			{
				go = Load(text.Substring(1)) as GameObject;
				if (go == null) throw new InvalidDataException(path + ": no resource " + text);
			}
			else if (text.StartsWith("$"))
			{
				string key = type.FullName + "/" + text;
				Object asset;
				if (!placeholders.TryGetValue(key, out asset))
				{
					asset = (Object)Activator.CreateInstance(type, true);
					asset.name = text.Substring(1);
					placeholders[key] = asset;
				}
				return asset;
			}
			else throw new InvalidDataException(path + ": a reference starts with #, @ or $: " + text);
			if (type == typeof(GameObject)) return go;
			Component c = go.GetComponent(type);
			if (c == null) throw new InvalidDataException(path + ": no " + type.Name + " on " + text);
			return c;
		}

		internal static object Parse(Type type, string text)
		{
			CultureInfo inv = CultureInfo.InvariantCulture;
			if (type == typeof(string)) return text;
			if (type == typeof(bool)) return bool.Parse(text);
			if (type == typeof(int)) return int.Parse(text, inv);
			if (type == typeof(float)) return float.Parse(text, inv);
			if (type.IsEnum) return Enum.Parse(type, text);
			float[] n = text.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries).Select(s => float.Parse(s, inv)).ToArray();
			if (type == typeof(Vector3)) return new Vector3(n[0], n[1], n.Length > 2 ? n[2] : 0);
			if (type == typeof(Vector2)) return new Vector2(n[0], n[1]);
			if (type == typeof(Vector4)) return new Vector4(n[0], n[1], n[2], n[3]);
			if (type == typeof(Quaternion)) return Quaternion.Euler(n[0], n[1], n[2]);
			if (type == typeof(Color)) return new Color(n[0], n[1], n[2], n.Length > 3 ? n[3] : 1);
			throw new InvalidDataException("cannot read a " + type.Name + " from '" + text + "'");
		}

		/// <summary>A field, or else a settable property, of a type or its bases.</summary>
		sealed class Member
		{
			FieldInfo field;
			PropertyInfo property;

			public Type Type { get { return field != null ? field.FieldType : property.PropertyType; } }

			public void Set(object target, object value)
			{
				if (field != null) field.SetValue(target, value);
				else property.SetValue(target, value, null);
			}

			public static Member Find(Type type, string name, string path)
			{
				const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
				for (Type t = type; t != null; t = t.BaseType)
				{
					FieldInfo f = t.GetField(name, flags);
					if (f != null) return new Member { field = f };
					PropertyInfo p = t.GetProperty(name, flags);
					if (p != null && p.CanWrite) return new Member { property = p };
				}
				throw new InvalidDataException(path + ": " + type.Name + " has no field " + name);
			}
		}
	}
}
