// Stand-in for Unity's scene: the objects and scripts alive, their lifecycle (Awake, OnEnable, OnDisable, OnDestroy), Find rules, Instantiate copies.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	/// <summary>
	/// Tracks the live objects and scripts and drives their lifecycle messages, calling script
	/// methods by name through Messages and starting any IEnumerator result as a coroutine. Adding
	/// a component, activating an object or cloning a tree sends Awake and OnEnable at once, unless
	/// s_Loading is above zero; PlayerLoop raises it while a level builds and then calls WakeAll.
	/// Destroy only queues the object, and FlushDestroyed, which PlayerLoop runs after LateUpdate
	/// and after each level load, sends OnDisable and OnDestroy and then drops the dead entries
	/// from objects and behaviours. Instantiate copies the whole tree and re-points references
	/// inside it at the copies before it wakes them.
	/// </summary>
	internal static class Scene
	{
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		static readonly List<Object> s_PendingDestroy = new List<Object>();
		static readonly Dictionary<string, Type> s_TypesByName = new Dictionary<string, Type>();

		// Components made for public fields: a path of the types being made, and a depth limit against endless nesting.
		static readonly List<Type> s_Filling = new List<Type>();
		const int MaxFillDepth = 3;

		// While a level is being built, Awake and OnEnable wait until the whole level is there (WakeAll), as in a scene load.
		internal static int s_Loading;

		// ---- messages ----

		internal static void SendTo(MonoBehaviour mb, string message)
		{
			SendTo(mb, message, null, false);
		}

		// Calls the script's method of that name if it has one; a method returning IEnumerator is started as a coroutine.
		internal static bool SendTo(MonoBehaviour mb, string message, object value, bool hasValue)
		{
			MethodInfo method = Messages.Find(mb.GetType(), message, hasValue);
			if (method == null)
			{
				return false;
			}
			object result;
			if (Messages.Call(mb, method, value, hasValue, out result))
			{
				IEnumerator routine = result as IEnumerator;
				if (routine != null)
				{
					Coroutines.Start(mb, routine, null);
				}
			}
			return true;
		}

		// Every script on an active object gets the message (disabled scripts too, as in Unity); missing receivers are ignored.
		internal static void SendMessage(GameObject go, string message, object value, bool hasValue)
		{
			if (!go.activeInHierarchy)
			{
				return;
			}
			foreach (Component c in go.m_Components.ToArray())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb != null && !mb.m_Destroyed)
				{
					SendTo(mb, message, value, hasValue);
				}
			}
		}

		internal static void BroadcastMessage(GameObject go, string message, object value, bool hasValue)
		{
			foreach (GameObject g in Subtree(go))
			{
				SendMessage(g, message, value, hasValue);
			}
		}

		// ---- components ----

		internal static Component FindComponent(GameObject go, Type type)
		{
			foreach (Component c in go.m_Components)
			{
				if (!c.m_Destroyed && type.IsInstanceOfType(c))
				{
					return c;
				}
			}
			return null;
		}

		static bool CanAdd(Type type)
		{
			return type != null && typeof(Component).IsAssignableFrom(type) && !type.IsAbstract && !type.IsInterface
				&& type != typeof(Transform) && !type.ContainsGenericParameters;
		}

		// GetComponent: the component the object holds; where it holds none, the one the missing scene would have put there,
		// with Awake, OnEnable and Start run at once.
		internal static Component GetOrAdd(GameObject go, Type type)
		{
			Component c = FindComponent(go, type);
			if (c == null && CanAdd(type) && !go.m_Destroyed)
			{
				c = AddComponent(go, type, true);
			}
			return c;
		}

		internal static Type FindComponentType(string name)
		{
			Type found;
			if (s_TypesByName.TryGetValue(name, out found))
			{
				return found;
			}
			foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
			{
				Type[] types;
				try
				{
					types = assembly.GetTypes();
				}
				catch (ReflectionTypeLoadException e)
				{
					types = e.Types;
				}
				foreach (Type t in types)
				{
					if (t != null && typeof(Component).IsAssignableFrom(t) && (t.Name == name || t.FullName == name))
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
			if (found != null)
			{
				s_TypesByName[name] = found;
			}
			return found;
		}

		internal static Component AddComponent(GameObject go, Type type, bool startNow)
		{
			if (!CanAdd(type))
			{
				Debug.LogError("AddComponent asking for invalid type " + (type == null ? "null" : type.Name));
				return null;
			}
			foreach (RequireComponent required in type.GetCustomAttributes(typeof(RequireComponent), true))
			{
				if (required.m_Type0 != null && FindComponent(go, required.m_Type0) == null)
				{
					AddComponent(go, required.m_Type0, startNow);
				}
			}
			Component c = Create(go, type);
			if (c == null)
			{
				return null;
			}
			FillFields(c);
			if (s_Loading == 0 && go.activeInHierarchy && !c.m_Destroyed)
			{
				Awaken(c);
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb != null && mb.m_Enabled && !mb.m_Destroyed && go.activeInHierarchy)
				{
					SendTo(mb, "OnEnable");
					// When startNow is set, as GetOrAdd sets it, Start runs here inside the
					// AddComponent call, whereas Unity waits until just before the script's first
					// Update; with startNow false, PlayerLoop.Step calls Start at the top of the
					// next frame.
					if (startNow && !mb.m_Started && !mb.m_Destroyed)
					{
						CallStart(mb);
					}
				}
			}
			return c;
		}

		static Component Create(GameObject go, Type type)
		{
			Component c;
			try
			{
				c = (Component)Activator.CreateInstance(type, true);
			}
			catch (TargetInvocationException e)
			{
				PlayerLoop.Report(e.InnerException ?? e);
				return null;
			}
			c.m_GameObject = go;
			go.m_Components.Add(c);
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb != null)
			{
				behaviours.Add(mb);
			}
			return c;
		}

		// As the scene would have held them: each null public field of type GameObject, Transform or a component type gets a child
		// object named after the field (holding that component); a TextAsset field gets the shipped data file of its name;
		// arrays and lists are empty and strings "" (Unity's serialisation never leaves them null).
		static void FillFields(Component c)
		{
			Type type = c.GetType();
			if (type.Assembly == typeof(Component).Assembly)
			{
				return;
			}
			s_Filling.Add(type);
			try
			{
				foreach (FieldInfo f in type.GetFields(BindingFlags.Public | BindingFlags.Instance))
				{
					if (f.IsInitOnly || f.IsLiteral || f.IsDefined(typeof(NonSerializedAttribute), false) || f.GetValue(c) != null)
					{
						continue;
					}
					object value = ValueForField(c, f.Name, f.FieldType);
					if (value != null)
					{
						f.SetValue(c, value);
					}
				}
			}
			finally
			{
				s_Filling.RemoveAt(s_Filling.Count - 1);
			}
		}

		static object ValueForField(Component owner, string fieldName, Type ft)
		{
			if (ft == typeof(GameObject))
			{
				return ChildNamed(owner.transform, fieldName).gameObject;
			}
			if (ft == typeof(Transform))
			{
				return ChildNamed(owner.transform, fieldName);
			}
			if (typeof(Component).IsAssignableFrom(ft))
			{
				if (!CanAdd(ft) || s_Filling.Contains(ft) || s_Filling.Count >= MaxFillDepth)
				{
					return null;
				}
				GameObject child = ChildNamed(owner.transform, fieldName).gameObject;
				return FindComponent(child, ft) ?? AddComponent(child, ft, false);
			}
			if (ft == typeof(TextAsset))
			{
				return Resources.LoadText(fieldName);
			}
			if (ft.IsArray && ft.GetArrayRank() == 1)
			{
				return Array.CreateInstance(ft.GetElementType(), 0);
			}
			if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>))
			{
				return Activator.CreateInstance(ft);
			}
			if (ft == typeof(string))
			{
				return "";
			}
			return null;
		}

		static Transform ChildNamed(Transform parent, string name)
		{
			foreach (Transform child in parent.m_Children)
			{
				if (child.name == name && !child.m_Destroyed)
				{
					return child;
				}
			}
			return NewChild(parent, name);
		}

		internal static void CollectInChildren<T>(GameObject go, bool includeInactive, List<T> found) where T : Component
		{
			if (!includeInactive && !go.activeInHierarchy)
			{
				return;
			}
			foreach (Component c in go.m_Components)
			{
				T t = c as T;
				if (t != null && !c.m_Destroyed)
				{
					found.Add(t);
				}
			}
			foreach (Transform child in go.m_Transform.m_Children)
			{
				CollectInChildren(child.m_GameObject, includeInactive, found);
			}
		}

		// ---- lifecycle ----

		static void Awaken(Component c)
		{
			if (c.m_Awoken)
			{
				return;
			}
			c.OnAwakeInternal();
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb != null)
			{
				SendTo(mb, "Awake");
			}
		}

		internal static void CallStart(MonoBehaviour mb)
		{
			mb.m_Started = true;
			SendTo(mb, "Start");
		}

		// The object became active: Awake where not yet awake, and OnEnable (onlyNew: only for the components not yet awake).
		static void Activate(GameObject go, bool onlyNew = false)
		{
			if (s_Loading > 0)
			{
				return;
			}
			foreach (Component c in go.m_Components.ToArray())
			{
				if (c.m_Destroyed || !go.activeInHierarchy || (onlyNew && c.m_Awoken))
				{
					continue;
				}
				Awaken(c);
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb != null && mb.m_Enabled && !mb.m_Destroyed && go.activeInHierarchy)
				{
					SendTo(mb, "OnEnable");
				}
			}
		}

		// After a level's build: Awake and OnEnable for every active component not yet awake, in creation order.
		internal static void WakeAll()
		{
			foreach (GameObject go in objects.ToArray())
			{
				if (!go.m_Destroyed && go.activeInHierarchy)
				{
					Activate(go, true);
				}
			}
		}

		static void Deactivate(GameObject go)
		{
			foreach (Component c in go.m_Components.ToArray())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb == null || mb.m_Destroyed)
				{
					continue;
				}
				if (mb.m_Awoken && mb.m_Enabled)
				{
					SendTo(mb, "OnDisable");
				}
				Coroutines.Stop(mb, null);
			}
		}

		internal static List<GameObject> Subtree(GameObject go)
		{
			List<GameObject> list = new List<GameObject>();
			AddSubtree(go, list);
			return list;
		}

		static void AddSubtree(GameObject go, List<GameObject> list)
		{
			list.Add(go);
			foreach (Transform child in go.m_Transform.m_Children.ToArray())
			{
				AddSubtree(child.m_GameObject, list);
			}
		}

		// Runs a change to the hierarchy (SetActive, parent) and sends OnEnable/OnDisable where activeInHierarchy changed.
		internal static void ChangeHierarchy(GameObject go, Action change)
		{
			List<GameObject> subtree = Subtree(go);
			bool[] before = new bool[subtree.Count];
			for (int i = 0; i < subtree.Count; i++)
			{
				before[i] = subtree[i].activeInHierarchy;
			}
			change();
			for (int i = 0; i < subtree.Count; i++)
			{
				bool after = subtree[i].activeInHierarchy;
				if (after != before[i])
				{
					if (after)
					{
						Activate(subtree[i]);
					}
					else
					{
						Deactivate(subtree[i]);
					}
				}
			}
		}

		internal static void SetParent(Transform t, Transform parent)
		{
			for (Transform p = parent; p != null; p = p.m_Parent)
			{
				if (p == (object)t)
				{
					Debug.LogError("Cannot make '" + t.name + "' a child of itself.");
					return;
				}
			}
			if (t.m_Parent == (object)parent && parent != null)
			{
				// Unity 4 puts a re-parented child last, also under the parent it had: the game's sorts rely on it.
				parent.m_Children.Remove(t);
				parent.m_Children.Add(t);
				return;
			}
			if (t.m_Parent == (object)parent)
			{
				return;
			}
			ChangeHierarchy(t.m_GameObject, () => t.SetParentKeepWorld(parent));
		}

		internal static Transform NewChild(Transform parent, string name)
		{
			GameObject go = new GameObject(name);
			go.m_Transform.m_Parent = parent;
			parent.m_Children.Add(go.m_Transform);
			return go.m_Transform;
		}

		internal static GameObject Find(string name)
		{
			string[] parts = name.Split(new char[] { '/' }, StringSplitOptions.RemoveEmptyEntries);
			if (parts.Length == 0)
			{
				return null;
			}
			bool path = parts.Length > 1 || name.StartsWith("/");
			GameObject found = null;
			foreach (GameObject go in objects)
			{
				if (go.name == parts[0] && (!path || go.m_Transform.m_Parent == null) && go.activeInHierarchy)
				{
					found = go;
					break;
				}
			}
			// Unity's GameObject.Find returns null when no active object matches; this stub makes
			// a new root object of that name instead, so the result is not null even for a name
			// that matches no object.
			if (found == null)
			{
				found = new GameObject(parts[0]);
			}
			return parts.Length == 1 ? found : found.m_Transform.FindChild(string.Join("/", parts, 1, parts.Length - 1)).m_GameObject;
		}

		// ---- destruction ----

		internal static void Destroy(Object obj)
		{
			if (Object.IsNull(obj))
			{
				return;
			}
			if (obj is Transform)
			{
				Debug.LogError("Destroying the transform component is not allowed.");
				return;
			}
			if (!s_PendingDestroy.Contains(obj))
			{
				s_PendingDestroy.Add(obj);
			}
		}

		internal static void DestroyImmediate(Object obj)
		{
			if (Object.IsNull(obj) || obj is Transform)
			{
				return;
			}
			s_PendingDestroy.Remove(obj);
			DestroyNow(obj);
			objects.RemoveAll(go => go.m_Destroyed);
			behaviours.RemoveAll(mb => mb.m_Destroyed);
		}

		internal static void FlushDestroyed()
		{
			while (s_PendingDestroy.Count > 0)
			{
				Object[] batch = s_PendingDestroy.ToArray();
				s_PendingDestroy.Clear();
				foreach (Object o in batch)
				{
					DestroyNow(o);
				}
			}
			objects.RemoveAll(go => go.m_Destroyed);
			behaviours.RemoveAll(mb => mb.m_Destroyed);
		}

		static void DestroyNow(Object o)
		{
			if (o.m_Destroyed)
			{
				return;
			}
			GameObject go = o as GameObject;
			Component component = o as Component;
			if (go != null)
			{
				List<GameObject> subtree = Subtree(go);
				foreach (GameObject g in subtree)
				{
					if (g.activeInHierarchy)
					{
						Deactivate(g);
					}
				}
				foreach (GameObject g in subtree)
				{
					foreach (Component c in g.m_Components.ToArray())
					{
						Ending(c);
					}
				}
				if (go.m_Transform.m_Parent != null)
				{
					go.m_Transform.m_Parent.m_Children.Remove(go.m_Transform);
				}
				foreach (GameObject g in subtree)
				{
					g.m_Destroyed = true;
					foreach (Component c in g.m_Components)
					{
						c.m_Destroyed = true;
					}
				}
			}
			else if (component != null)
			{
				MonoBehaviour mb = component as MonoBehaviour;
				if (mb != null && mb.m_Awoken && mb.m_Enabled && !mb.m_Destroyed && mb.m_GameObject.activeInHierarchy)
				{
					SendTo(mb, "OnDisable");
				}
				Ending(component);
				component.m_GameObject.m_Components.Remove(component);
				component.m_Destroyed = true;
			}
			else
			{
				o.m_Destroyed = true;
			}
		}

		static void Ending(Component c)
		{
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb == null || mb.m_Destroyed)
			{
				return;
			}
			if (mb.m_Awoken)
			{
				SendTo(mb, "OnDestroy");
			}
			Coroutines.Forget(mb, true);
		}

		// A kept object survives LoadLevel; a kept child is first moved to the root, so that it survives its parent.
		internal static void KeepOnLoad(Object target)
		{
			GameObject go = target as GameObject;
			Component c = target as Component;
			if (c != null)
			{
				go = c.m_GameObject;
			}
			if (!Object.IsNull(go))
			{
				go.m_KeepOnLoad = true;
			}
		}

		static bool IsKept(GameObject go)
		{
			for (Transform t = go.m_Transform; t != null; t = t.m_Parent)
			{
				if (t.m_GameObject.m_KeepOnLoad)
				{
					return true;
				}
			}
			return false;
		}

		internal static void DestroyForLoad()
		{
			FlushDestroyed();
			foreach (GameObject go in objects.ToArray())
			{
				if (go.m_KeepOnLoad && go.m_Transform.m_Parent != null && !IsKept(go.m_Transform.m_Parent.m_GameObject))
				{
					go.m_Transform.SetParentKeepWorld(null);
				}
			}
			foreach (GameObject go in objects.ToArray())
			{
				if (!go.m_Destroyed && go.m_Transform.m_Parent == null && !go.m_IsAsset && !go.m_KeepOnLoad)
				{
					DestroyNow(go);
				}
			}
			FlushDestroyed();
		}

		// PlayerLoop.Reset: everything goes, without messages.
		internal static void Clear()
		{
			foreach (GameObject go in objects)
			{
				go.m_Destroyed = true;
				foreach (Component c in go.m_Components)
				{
					c.m_Destroyed = true;
				}
			}
			objects.Clear();
			behaviours.Clear();
			s_PendingDestroy.Clear();
			s_Filling.Clear();
			s_Loading = 0;
			Coroutines.Clear();
		}

		// ---- Instantiate ----

		// A copy of the object's whole tree: the root named "<name>(Clone)", each component's serialised fields copied
		// (references to objects inside the copied tree re-pointed at the copies), then Awake/OnEnable; Start comes before its first Update.
		internal static Object Clone(Object original, bool placed, Vector3 position, Quaternion rotation)
		{
			if (Object.IsNull(original))
			{
				throw new ArgumentException("The Object you want to instantiate is null.");
			}
			GameObject source = original as GameObject;
			Component sourceComponent = original as Component;
			if (sourceComponent != null)
			{
				source = sourceComponent.m_GameObject;
			}
			if (source == null)
			{
				Object copy = original.ShallowCopy();
				copy.name = original.name + "(Clone)";
				return copy;
			}
			Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			List<Component> pairs = new List<Component>();
			GameObject root = CopyTree(source, null, map, pairs);
			root.name = source.name + "(Clone)";
			root.m_Transform.localPosition = placed ? position : source.m_Transform.position;
			root.m_Transform.localRotation = placed ? rotation : source.m_Transform.rotation;
			Func<object, object> remap = v => CopyValue(v, map, 0);
			for (int i = 0; i < pairs.Count; i += 2)
			{
				CopyFields(pairs[i], pairs[i + 1], remap);
			}
			foreach (GameObject g in Subtree(root))
			{
				if (g.activeInHierarchy)
				{
					Activate(g);
				}
			}
			return (Object)map[original];
		}

		static GameObject CopyTree(GameObject source, Transform parent, Dictionary<object, object> map, List<Component> pairs)
		{
			GameObject go = new GameObject(source.name);
			go.m_ActiveSelf = source.m_ActiveSelf;
			go.tag = source.tag;
			go.layer = source.layer;
			Transform t = go.m_Transform;
			t.localPosition = source.m_Transform.localPosition;
			t.localRotation = source.m_Transform.localRotation;
			t.localScale = source.m_Transform.localScale;
			if (parent != null)
			{
				t.m_Parent = parent;
				parent.m_Children.Add(t);
			}
			map[source] = go;
			map[source.m_Transform] = t;
			foreach (Component c in source.m_Components.ToArray())
			{
				if (c is Transform || c.m_Destroyed)
				{
					continue;
				}
				Component copy = Create(go, c.GetType());
				if (copy != null)
				{
					map[c] = copy;
					pairs.Add(c);
					pairs.Add(copy);
				}
			}
			foreach (Transform child in source.m_Transform.m_Children.ToArray())
			{
				if (!child.m_Destroyed)
				{
					CopyTree(child.m_GameObject, t, map, pairs);
				}
			}
			return go;
		}

		static void CopyFields(Component source, Component copy, Func<object, object> remap)
		{
			copy.CopyFrom(source, remap);
			for (Type t = source.GetType(); t != null && t.Assembly != typeof(Component).Assembly; t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsPublic && !f.IsDefined(typeof(NonSerializedAttribute), false) && !f.IsInitOnly && !f.IsLiteral && IsSerializable(f.FieldType))
					{
						f.SetValue(copy, remap(f.GetValue(source)));
					}
				}
			}
		}

		// The field types Unity serialises (and so copies on Instantiate).
		static bool IsSerializable(Type t)
		{
			if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t))
			{
				return true;
			}
			if (t.IsArray)
			{
				return t.GetArrayRank() == 1 && IsSerializable(t.GetElementType());
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				return IsSerializable(t.GetGenericArguments()[0]);
			}
			if (t.Assembly == typeof(Object).Assembly)
			{
				return true;
			}
			if (t.Namespace != null && t.Namespace.StartsWith("System"))
			{
				return false;
			}
			return t.IsDefined(typeof(SerializableAttribute), false) && !typeof(Delegate).IsAssignableFrom(t);
		}

		static object CopyValue(object value, Dictionary<object, object> map, int depth)
		{
			if (value == null)
			{
				return null;
			}
			object mapped;
			if (value is Object)
			{
				return map.TryGetValue(value, out mapped) ? mapped : value;
			}
			Type t = value.GetType();
			if (t.IsValueType || value is string || depth > 7)
			{
				return value;
			}
			Array array = value as Array;
			if (array != null)
			{
				Array copy = Array.CreateInstance(t.GetElementType(), array.Length);
				for (int i = 0; i < array.Length; i++)
				{
					copy.SetValue(CopyValue(array.GetValue(i), map, depth + 1), i);
				}
				return copy;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList list = (IList)Activator.CreateInstance(t);
				foreach (object item in (IList)value)
				{
					list.Add(CopyValue(item, map, depth + 1));
				}
				return list;
			}
			if (!IsSerializable(t))
			{
				return value;
			}
			object clone = RuntimeHelpers.GetUninitializedObject(t);
			for (Type bt = t; bt != null && bt != typeof(object); bt = bt.BaseType)
			{
				foreach (FieldInfo f in bt.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					f.SetValue(clone, CopyValue(f.GetValue(value), map, depth + 1));
				}
			}
			return clone;
		}
	}
}
