// Stand-in for UnityEngine.Component and Behaviour (Unity 4 API): the owner object, shortcut properties, messages, enabled.
using System;

namespace UnityEngine
{
	public abstract class Component : Object
	{
		internal GameObject m_GameObject;
		internal bool m_Awoken;

		public GameObject gameObject { get { return m_GameObject; } }
		public Transform transform { get { return m_GameObject.m_Transform; } }

		public string tag
		{
			get { return m_GameObject.tag; }
			set { m_GameObject.tag = value; }
		}

		internal override string GetName() { return m_GameObject.name; }
		internal override void SetName(string value) { m_GameObject.name = value; }

		public Animation animation { get { return m_GameObject.GetComponent<Animation>(); } }
		public Renderer renderer { get { return m_GameObject.GetComponent<Renderer>(); } }
		public ParticleSystem particleSystem { get { return m_GameObject.GetComponent<ParticleSystem>(); } }

		public T GetComponent<T>() where T : Component
		{
			return m_GameObject.GetComponent<T>();
		}

		public void SendMessage(string methodName)
		{
			m_GameObject.SendMessage(methodName);
		}

		// Engine components keep their state; these are the points where Unity would wake them and copy them.
		internal virtual void OnAwakeInternal()
		{
			m_Awoken = true;
		}

		internal virtual void CopyFrom(Component original, Func<object, object> remap)
		{
			Behaviour b = this as Behaviour;
			if (b != null)
			{
				b.m_Enabled = ((Behaviour)original).m_Enabled;
			}
		}
	}

	public abstract class Behaviour : Component
	{
		internal bool m_Enabled = true;

		// On an active object, OnEnable / OnDisable follow the change; a disabled script keeps its coroutines but gets no Update.
		public bool enabled
		{
			get { return m_Enabled; }
			set
			{
				if (m_Enabled == value)
				{
					return;
				}
				m_Enabled = value;
				MonoBehaviour mb = this as MonoBehaviour;
				if (mb != null && m_Awoken && !m_Destroyed && m_GameObject.activeInHierarchy)
				{
					Scene.SendTo(mb, value ? "OnEnable" : "OnDisable");
				}
			}
		}
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		internal readonly Type m_Type0;

		public RequireComponent(Type requiredComponent)
		{
			m_Type0 = requiredComponent;
		}
	}
}
