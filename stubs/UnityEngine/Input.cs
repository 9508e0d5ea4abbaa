// Stand-in for UnityEngine.Input, Touch, Physics, Ray, RaycastHit and the colliders (Unity 4 API): a pointer that the start and tests move and press.
using System;

namespace UnityEngine
{
	public enum TouchPhase
	{
		Began,
		Moved,
		Stationary,
		Ended
	}

	public struct Touch
	{
		internal Vector2 m_Position;
		internal TouchPhase m_Phase;

		public Vector2 position { get { return m_Position; } }
		public TouchPhase phase { get { return m_Phase; } }
	}

	public static class Input
	{
		// Simulation: nothing is drawn, so a screen position is a world x, y in pixels, this many to a world unit.
		public const float PixelsPerUnit = 100f;

		static Vector3 s_Position;
		static Vector3 s_FrameStartPosition;
		static Vector3 s_FrameDelta;
		static GameObject s_Target;
		static bool s_Held;
		static bool s_PendingDown;
		static bool s_PendingUp;
		static bool s_Down;
		static bool s_Up;

		// Simulation: moves the pointer to a screen position over the given object (null: over nothing).
		public static void SetPointer(Vector3 screenPosition, GameObject target)
		{
			s_Position = screenPosition;
			s_Target = target;
		}

		// Simulation: presses (true) or releases (false) the pointer; GetMouseButtonDown/Up report it during the next frame.
		public static void SetButton(bool down)
		{
			if (down == s_Held)
			{
				return;
			}
			s_Held = down;
			if (down)
			{
				s_PendingDown = true;
			}
			else
			{
				s_PendingUp = true;
			}
		}

		internal static GameObject pointerTarget { get { return s_Target; } }

		public static Vector3 mousePosition { get { return s_Position; } }

		public static bool GetMouseButtonDown(int button)
		{
			return button == 0 && s_Down;
		}

		public static bool GetMouseButtonUp(int button)
		{
			return button == 0 && s_Up;
		}

		// "Mouse X" / "Mouse Y": the pointer's movement this frame, with Unity's default sensitivity 0.1.
		public static float GetAxis(string axisName)
		{
			if (axisName == "Mouse X")
			{
				return s_FrameDelta.x * 0.1f;
			}
			if (axisName == "Mouse Y")
			{
				return s_FrameDelta.y * 0.1f;
			}
			throw new ArgumentException("Input Axis " + axisName + " is not setup.");
		}

		// The pointer as a single finger while it is pressed (and in the frame it is lifted).
		public static Touch[] touches
		{
			get
			{
				if (!s_Held && !s_Down && !s_Up)
				{
					return new Touch[0];
				}
				Touch touch = new Touch();
				touch.m_Position = new Vector2(s_Position.x, s_Position.y);
				if (s_Down)
				{
					touch.m_Phase = TouchPhase.Began;
				}
				else if (s_Up)
				{
					touch.m_Phase = TouchPhase.Ended;
				}
				else
				{
					touch.m_Phase = s_FrameDelta.magnitude > 0f ? TouchPhase.Moved : TouchPhase.Stationary;
				}
				return new Touch[] { touch };
			}
		}

		public static int touchCount { get { return touches.Length; } }

		internal static void BeginFrame()
		{
			s_Down = s_PendingDown;
			s_Up = s_PendingUp;
			s_PendingDown = false;
			s_PendingUp = false;
			s_FrameDelta = s_Position - s_FrameStartPosition;
			s_FrameStartPosition = s_Position;
		}

		internal static void EndFrame()
		{
			s_Down = false;
			s_Up = false;
		}

		internal static void Reset()
		{
			s_Position = Vector3.zero;
			s_FrameStartPosition = Vector3.zero;
			s_FrameDelta = Vector3.zero;
			s_Target = null;
			s_Held = false;
			s_PendingDown = false;
			s_PendingUp = false;
			s_Down = false;
			s_Up = false;
		}
	}

	public struct Ray
	{
		internal Vector3 m_Origin;
		internal Vector3 m_Direction;

		internal Ray(Vector3 origin, Vector3 direction)
		{
			m_Origin = origin;
			m_Direction = direction;
		}
	}

	public struct RaycastHit
	{
		internal Vector3 m_Point;
		internal Transform m_Transform;

		public Vector3 point { get { return m_Point; } }
		public Transform transform { get { return m_Transform; } }
	}

	public static class Physics
	{
		// Nothing is simulated: the ray hits the object under the pointer (Input.SetPointer) when it has an enabled collider.
		public static bool Raycast(Ray ray, out RaycastHit hitInfo)
		{
			hitInfo = new RaycastHit();
			GameObject target = Input.pointerTarget;
			if (Object.IsNull(target) || !target.activeInHierarchy)
			{
				return false;
			}
			Collider collider = (Collider)Scene.FindComponent(target, typeof(Collider));
			if (collider == null || !collider.enabled)
			{
				return false;
			}
			hitInfo.m_Transform = target.transform;
			hitInfo.m_Point = target.transform.position;
			return true;
		}
	}

	public abstract class Collider : Component
	{
		internal bool m_Enabled = true;

		public bool enabled
		{
			get { return m_Enabled; }
			set { m_Enabled = value; }
		}

		internal override void CopyFrom(Component original, Func<object, object> remap)
		{
			m_Enabled = ((Collider)original).m_Enabled;
		}
	}

	public sealed class BoxCollider : Collider
	{
		Vector3 m_Size = Vector3.one;

		public Vector3 size
		{
			get { return m_Size; }
			set { m_Size = value; }
		}

		internal override void CopyFrom(Component original, Func<object, object> remap)
		{
			base.CopyFrom(original, remap);
			m_Size = ((BoxCollider)original).m_Size;
		}
	}
}
