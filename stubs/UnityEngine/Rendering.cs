// Stand-in for UnityEngine's rendering classes (Renderer, LineRenderer, Material, Texture, RenderTexture, Camera, Light, ParticleSystem,
// NavMeshAgent, GUILayout; Unity 4 API): they keep their state, nothing is drawn.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Texture : Object
	{
	}

	public class RenderTexture : Texture
	{
	}

	public class Material : Object
	{
		readonly Dictionary<string, Color> m_Colors = new Dictionary<string, Color>();

		internal Material(string name)
		{
			this.name = name;
			m_Colors["_Color"] = Color.white;
		}

		public Color color
		{
			get { return m_Colors["_Color"]; }
			set { m_Colors["_Color"] = value; }
		}

		public Vector2 mainTextureOffset { get; set; }

		public void SetColor(string propertyName, Color color)
		{
			m_Colors[propertyName] = color;
		}
	}

	public class Renderer : Component
	{
		bool m_Enabled = true;
		Material[] m_Materials;

		public bool enabled
		{
			get { return m_Enabled; }
			set { m_Enabled = value; }
		}

		// The renderer's own material (made on first use, as Unity instantiates one).
		public Material material
		{
			get { return materials[0]; }
			set
			{
				Material[] list = materials;
				list[0] = value;
				m_Materials = list;
			}
		}

		public Material[] materials
		{
			get
			{
				if (m_Materials == null || m_Materials.Length == 0)
				{
					m_Materials = new Material[] { new Material(gameObject.name + " (Instance)") };
				}
				return (Material[])m_Materials.Clone();
			}
			set { m_Materials = value == null ? null : (Material[])value.Clone(); }
		}

		internal override void CopyFrom(Component original, Func<object, object> remap)
		{
			Renderer source = (Renderer)original;
			m_Enabled = source.m_Enabled;
			m_Materials = source.m_Materials == null ? null : (Material[])source.m_Materials.Clone();
		}
	}

	public sealed class LineRenderer : Renderer
	{
		readonly List<Vector3> m_Positions = new List<Vector3>();

		public void SetPosition(int index, Vector3 position)
		{
			while (m_Positions.Count <= index)
			{
				m_Positions.Add(Vector3.zero);
			}
			m_Positions[index] = position;
		}

		internal override void CopyFrom(Component original, Func<object, object> remap)
		{
			base.CopyFrom(original, remap);
			m_Positions.AddRange(((LineRenderer)original).m_Positions);
		}
	}

	// A perspective camera (60 degrees vertical field of view) looking along its local +z, over the whole Screen.
	public sealed class Camera : Behaviour
	{
		const float FieldOfView = 60f;

		public RenderTexture targetTexture { get; set; }

		// The enabled camera on an object tagged "MainCamera"; else the object "Main Camera" (made by the scene rules) becomes it.
		public static Camera main
		{
			get
			{
				foreach (GameObject go in GameObject.FindGameObjectsWithTag("MainCamera"))
				{
					Camera found = (Camera)Scene.FindComponent(go, typeof(Camera));
					if (found != null && found.enabled)
					{
						return found;
					}
				}
				GameObject cameraObject = GameObject.Find("Main Camera");
				cameraObject.tag = "MainCamera";
				return cameraObject.GetComponent<Camera>();
			}
		}

		float Focal { get { return 1f / Mathf.Tan(FieldOfView * 0.5f * Mathf.Deg2Rad); } }
		float Aspect { get { return Screen.height > 0 ? (float)Screen.width / Screen.height : 1f; } }

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			float depth = Math.Abs(local.z) < 1E-06f ? 1E-06f : local.z;
			float nx = local.x * Focal / Aspect / depth;
			float ny = local.y * Focal / depth;
			return new Vector3((nx + 1f) * 0.5f * Screen.width, (ny + 1f) * 0.5f * Screen.height, local.z);
		}

		public Ray ScreenPointToRay(Vector3 position)
		{
			float nx = position.x / Screen.width * 2f - 1f;
			float ny = position.y / Screen.height * 2f - 1f;
			Vector3 direction = new Vector3(nx * Aspect / Focal, ny / Focal, 1f);
			direction.Normalize();
			return new Ray(transform.position, transform.rotation * direction);
		}

		internal override void CopyFrom(Component original, Func<object, object> remap)
		{
			base.CopyFrom(original, remap);
			targetTexture = ((Camera)original).targetTexture;
		}
	}

	public sealed class Light : Behaviour
	{
	}

	public sealed class NavMeshAgent : Behaviour
	{
		public float speed { get; set; } = 3.5f;

		internal override void CopyFrom(Component original, Func<object, object> remap)
		{
			base.CopyFrom(original, remap);
			speed = ((NavMeshAgent)original).speed;
		}
	}

	// Plays for its duration (1 s) from the moment it wakes when playOnAwake is set; IsAlive is false once it has stopped.
	public sealed class ParticleSystem : Component
	{
		const float Duration = 1f;
		double m_StartTime = double.NegativeInfinity;

		public bool playOnAwake { get; set; } = true;

		public bool IsAlive(bool withChildren)
		{
			if (Time.s_Time - m_StartTime < Duration)
			{
				return true;
			}
			if (withChildren)
			{
				foreach (ParticleSystem child in gameObject.GetComponentsInChildren<ParticleSystem>(true))
				{
					if (child != this && child.IsAlive(false))
					{
						return true;
					}
				}
			}
			return false;
		}

		internal override void OnAwakeInternal()
		{
			base.OnAwakeInternal();
			if (playOnAwake)
			{
				m_StartTime = Time.s_Time;
			}
		}

		internal override void CopyFrom(Component original, Func<object, object> remap)
		{
			playOnAwake = ((ParticleSystem)original).playOnAwake;
		}
	}

	// Immediate-mode GUI: nothing is drawn; the controls of the current frame are recorded and no button is ever pressed.
	public static class GUILayout
	{
		static int s_HorizontalDepth;
		static readonly List<string> s_Labels = new List<string>();

		public static void Label(string text)
		{
			s_Labels.Add(text);
		}

		public static bool Button(string text)
		{
			s_Labels.Add(text);
			return false;
		}

		public static void BeginHorizontal()
		{
			s_HorizontalDepth++;
		}

		public static void EndHorizontal()
		{
			if (s_HorizontalDepth == 0)
			{
				throw new ArgumentException("You are popping more GUILayouts than you are pushing!");
			}
			s_HorizontalDepth--;
		}
	}
}
