// Stand-in for Unity's scene loading: builds one level's objects as a scene file would hold them (scripts named, fields set), then wakes them.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

namespace UnityPlayer
{
	// The roots are made inactive, given their scripts and fields, and only then activated, as Unity deserialises a whole
	// scene before the first Awake: so a field that the table sets never wakes the child object that the engine first made for it.
	public sealed class LevelBuilder
	{
		static readonly Assembly[] s_Assemblies = { Assembly.Load("Assembly-CSharp"), Assembly.Load("NGUI"), typeof(GameObject).Assembly };
		static readonly Dictionary<string, Type> s_Types = new Dictionary<string, Type>();

		readonly string m_Level;
		readonly List<GameObject> m_Roots = new List<GameObject>();
		readonly List<GameObject> m_Scripted = new List<GameObject>();
		readonly List<string> m_Missing = new List<string>();
		readonly Dictionary<string, List<string>> m_Skipped = new Dictionary<string, List<string>>();
		readonly List<GameObject> m_Incomplete = new List<GameObject>();

		public LevelBuilder(string level)
		{
			m_Level = level;
		}

		// The component class of that name (or full name) in the game, NGUI or the engine; null while the game does not hold it yet.
		public static Type ScriptType(string name)
		{
			Type found;
			if (s_Types.TryGetValue(name, out found))
			{
				return found;
			}
			foreach (Assembly assembly in s_Assemblies)
			{
				foreach (Type t in assembly.GetTypes())
				{
					if (typeof(Component).IsAssignableFrom(t) && !t.IsAbstract && (t.FullName == name || t.Name == name))
					{
						found = t;
						break;
					}
				}
				if (found != null)
				{
					break;
				}
			}
			s_Types[name] = found;
			return found;
		}

		// A root object of the level (inactive until Finish), holding the named scripts.
		public GameObject Root(string name, params string[] scripts)
		{
			GameObject go = new GameObject(name);
			go.SetActive(false);
			m_Roots.Add(go);
			return Add(go, scripts);
		}

		// The child at that path ('/' between names), made where missing, holding the named scripts.
		public GameObject Child(GameObject parent, string path, params string[] scripts)
		{
			return Add(parent.transform.FindChild(path).gameObject, scripts);
		}

		// A child that the level starts with switched off (a panel opened later).
		public GameObject Hidden(GameObject parent, string path, params string[] scripts)
		{
			GameObject go = Child(parent, path, scripts);
			go.SetActive(false);
			return go;
		}

		// A button child (collider and SimpleButton) that sends its presses to target, as the scene's button would.
		public GameObject Button(GameObject parent, string path, GameObject target)
		{
			GameObject button = Child(parent, path, "BoxCollider", "SimpleButton");
			Set(button, "SendMyNameTo", target);
			return button;
		}

		// Children named by format with {0} = first..last, each holding the scripts; for the arrays that scripts index.
		public GameObject[] Items(GameObject parent, string format, int first, int last, params string[] scripts)
		{
			GameObject[] items = new GameObject[last - first + 1];
			for (int i = first; i <= last; i++)
			{
				items[i - first] = Child(parent, string.Format(format, i), scripts);
			}
			return items;
		}

		public GameObject Add(GameObject go, params string[] scripts)
		{
			foreach (string script in scripts)
			{
				Type type = ScriptType(script);
				if (type == null)
				{
					if (!m_Skipped.ContainsKey(script))
					{
						m_Skipped[script] = new List<string>();
					}
					m_Skipped[script].Add(go.name);
					m_Incomplete.Add(go);
					continue;
				}
				// On an object not active yet, GetComponent adds the script without waking it (Awake comes with Finish).
				go.GetComponent(type);
				if (!m_Scripted.Contains(go))
				{
					m_Scripted.Add(go);
				}
			}
			return go;
		}

		// Sets the public field of that name on every script of go that has one (GameObject, Transform, a component of
		// the given object, an array of objects, or a plain value).
		public void Set(GameObject go, string field, object value)
		{
			bool set = false;
			foreach (MonoBehaviour mb in Scripts(go))
			{
				FieldInfo f = mb.GetType().GetField(field, BindingFlags.Public | BindingFlags.Instance);
				if (f != null)
				{
					Assign(mb, f, value);
					set = true;
				}
			}
			if (!set && Scripts(go).Count > 0 && !m_Incomplete.Contains(go))
			{
				m_Missing.Add(go.name + "." + field);
			}
		}

		// Points the field of that name, on every script that the table placed, at one shared object, where the field
		// still holds the child that the engine made for it.
		public void Share(string field, GameObject value)
		{
			foreach (GameObject go in m_Scripted)
			{
				foreach (MonoBehaviour mb in Scripts(go))
				{
					FieldInfo f = mb.GetType().GetField(field, BindingFlags.Public | BindingFlags.Instance);
					if (f != null && IsMadeForField(mb, field, f.GetValue(mb)))
					{
						Assign(mb, f, value);
					}
				}
			}
		}

		// Wakes the level: the roots are activated in order (Awake, OnEnable); Start comes with the first frame.
		public void Finish()
		{
			foreach (GameObject root in m_Roots)
			{
				if (root != null)
				{
					root.SetActive(true);
				}
			}
			List<string> skipped = new List<string>();
			foreach (KeyValuePair<string, List<string>> script in m_Skipped)
			{
				List<string> names = script.Value;
				skipped.Add(script.Key + " (" + (names.Count <= 3 ? string.Join(", ", names.ToArray()) : names[0] + " and " + (names.Count - 1) + " more") + ")");
			}
			if (skipped.Count > 0)
			{
				Debug.Log("Level " + m_Level + ": scripts not in the game yet, skipped: " + string.Join("; ", skipped.ToArray()));
			}
			if (m_Missing.Count > 0)
			{
				Debug.Log("Level " + m_Level + ": fields no script has: " + string.Join(", ", m_Missing.ToArray()));
			}
		}

		static List<MonoBehaviour> Scripts(GameObject go)
		{
			List<MonoBehaviour> list = new List<MonoBehaviour>();
			foreach (MonoBehaviour mb in go.GetComponentsInChildren<MonoBehaviour>(true))
			{
				if (mb.gameObject == go)
				{
					list.Add(mb);
				}
			}
			return list;
		}

		static GameObject ObjectOf(object value)
		{
			GameObject go = value as GameObject;
			if (go != null)
			{
				return go;
			}
			Component c = value as Component;
			return c != null ? c.gameObject : null;
		}

		// The child named after the field that the engine's scene rules gave the script (or nothing yet).
		static bool IsMadeForField(MonoBehaviour mb, string field, object value)
		{
			if (value == null)
			{
				return true;
			}
			GameObject go = ObjectOf(value);
			return go != null && go.name == field && go.transform.parent == mb.transform;
		}

		static void Assign(MonoBehaviour mb, FieldInfo f, object value)
		{
			object old = f.GetValue(mb);
			f.SetValue(mb, Convert(value, f.FieldType));
			GameObject made = ObjectOf(old);
			if (made != null && made != ObjectOf(value) && IsMadeForField(mb, f.Name, old) && !IsReferenced(mb.gameObject, made))
			{
				UnityEngine.Object.DestroyImmediate(made);
			}
		}

		static object Convert(object value, Type fieldType)
		{
			GameObject go = value as GameObject;
			if (go != null)
			{
				if (fieldType == typeof(Transform))
				{
					return go.transform;
				}
				if (typeof(Component).IsAssignableFrom(fieldType))
				{
					return go.GetComponent(fieldType);
				}
				return go;
			}
			GameObject[] items = value as GameObject[];
			if (items != null && fieldType.IsArray && fieldType.GetElementType() != typeof(GameObject))
			{
				Array array = Array.CreateInstance(fieldType.GetElementType(), items.Length);
				for (int i = 0; i < items.Length; i++)
				{
					array.SetValue(Convert(items[i], fieldType.GetElementType()), i);
				}
				return array;
			}
			if (value != null && fieldType.IsPrimitive)
			{
				return System.Convert.ChangeType(value, fieldType);
			}
			return value;
		}

		// Whether another field of a script on go still points at the object (or a component of it).
		static bool IsReferenced(GameObject go, GameObject target)
		{
			foreach (MonoBehaviour mb in Scripts(go))
			{
				foreach (FieldInfo f in mb.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
				{
					if (ObjectOf(f.GetValue(mb)) == target)
					{
						return true;
					}
				}
			}
			return false;
		}
	}
}
