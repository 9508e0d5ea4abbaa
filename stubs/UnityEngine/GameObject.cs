// Stand-in for UnityEngine.GameObject (Unity 4 API): name, tag, layer, active flags, components; Find makes what the missing scene held.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> m_Components = new List<Component>();
		internal readonly Transform m_Transform;
		internal bool m_ActiveSelf = true;
		internal bool m_IsAsset;
		internal bool m_KeepOnLoad;
		string m_Tag = "Untagged";

		public GameObject(string name)
		{
			this.name = name;
			m_Transform = new Transform();
			m_Transform.m_GameObject = this;
			m_Components.Add(m_Transform);
			Scene.objects.Add(this);
		}

		public GameObject gameObject { get { return this; } }
		public Transform transform { get { return m_Transform; } }
		public int layer { get; set; }

		public string tag
		{
			get { return m_Tag; }
			// Any string is accepted as a tag here, whereas Unity refuses a tag that is not
			// defined in its tag list.
			set { m_Tag = value; }
		}

		public bool activeSelf { get { return m_ActiveSelf; } }

		public bool activeInHierarchy
		{
			get
			{
				for (Transform t = m_Transform; t != null; t = t.m_Parent)
				{
					if (!t.m_GameObject.m_ActiveSelf)
					{
						return false;
					}
					if (t.m_Parent == null)
					{
						return !t.m_GameObject.m_IsAsset && !m_Destroyed;
					}
				}
				return false;
			}
		}

		// OnEnable / OnDisable go to the components whose active state changes; deactivation stops their coroutines.
		public void SetActive(bool value)
		{
			if (m_ActiveSelf == value)
			{
				return;
			}
			Scene.ChangeHierarchy(this, () => m_ActiveSelf = value);
		}

		public Animation animation { get { return GetComponent<Animation>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }

		public T GetComponent<T>() where T : Component
		{
			return (T)Scene.GetOrAdd(this, typeof(T));
		}

		public Component GetComponent(Type type)
		{
			return Scene.GetOrAdd(this, type);
		}

		public Component GetComponent(string type)
		{
			Type t = Scene.FindComponentType(type);
			return t == null ? null : Scene.GetOrAdd(this, t);
		}

		public T[] GetComponentsInChildren<T>() where T : Component
		{
			return GetComponentsInChildren<T>(false);
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive) where T : Component
		{
			List<T> found = new List<T>();
			Scene.CollectInChildren(this, includeInactive, found);
			return found.ToArray();
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)Scene.AddComponent(this, typeof(T), false);
		}

		public void SendMessage(string methodName)
		{
			Scene.SendMessage(this, methodName, null, false);
		}

		public void SendMessage(string methodName, object value)
		{
			Scene.SendMessage(this, methodName, value, true);
		}

		public void BroadcastMessage(string methodName)
		{
			Scene.BroadcastMessage(this, methodName, null, false);
		}

		public void BroadcastMessage(string methodName, object parameter)
		{
			Scene.BroadcastMessage(this, methodName, parameter, true);
		}

		// The active object of that name ('/'-paths from a root); where the scene holds none, a new root object of that name.
		public static GameObject Find(string name)
		{
			return Scene.Find(name);
		}

		public static GameObject FindGameObjectWithTag(string tag)
		{
			GameObject[] found = FindGameObjectsWithTag(tag);
			return found.Length > 0 ? found[0] : null;
		}

		/// <summary>
		/// A tag that is not defined gives an empty array here, and null from
		/// FindGameObjectWithTag, whereas Unity throws for such a tag.
		/// </summary>
		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			List<GameObject> found = new List<GameObject>();
			foreach (GameObject go in Scene.objects)
			{
				if (go.m_Tag == tag && go.activeInHierarchy)
				{
					found.Add(go);
				}
			}
			return found.ToArray();
		}
	}
}
