// Stand-in for UnityEngine.Object (Unity 4 API): names, Unity's "destroyed equals null" rule, Instantiate, Destroy, DontDestroyOnLoad.
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	public class Object
	{
		string m_Name = "";
		internal bool m_Destroyed;

		public string name
		{
			get { return GetName(); }
			set { SetName(value); }
		}

		internal virtual string GetName() { return m_Name; }
		internal virtual void SetName(string value) { m_Name = value ?? ""; }

		// A copy of the whole GameObject tree (see Scene.Clone): fields copied, references inside the tree re-pointed.
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			return Scene.Clone(original, true, position, rotation);
		}

		public static Object Instantiate(Object original)
		{
			return Scene.Clone(original, false, Vector3.zero, Quaternion.identity);
		}

		// Removed at the end of the frame (OnDisable, OnDestroy).
		public static void Destroy(Object obj)
		{
			Scene.Destroy(obj);
		}

		// At once (OnDisable, OnDestroy now), for the NGUI stand-in's NGUITools.DestroyImmediate.
		public static void DestroyImmediate(Object obj)
		{
			Scene.DestroyImmediate(obj);
		}

		public static void DontDestroyOnLoad(Object target)
		{
			Scene.KeepOnLoad(target);
		}

		internal Object ShallowCopy()
		{
			return (Object)MemberwiseClone();
		}

		internal static bool IsNull(Object o)
		{
			return (object)o == null || o.m_Destroyed;
		}

		public static implicit operator bool(Object exists)
		{
			return !IsNull(exists);
		}

		public static bool operator ==(Object x, Object y)
		{
			if ((object)x == null || (object)y == null)
			{
				return IsNull(x) && IsNull(y);
			}
			return ReferenceEquals(x, y);
		}

		public static bool operator !=(Object x, Object y)
		{
			return !(x == y);
		}

		public override bool Equals(object other)
		{
			Object o = other as Object;
			if ((object)o == null && other != null)
			{
				return false;
			}
			return this == o;
		}

		public override int GetHashCode()
		{
			return RuntimeHelpers.GetHashCode(this);
		}

		public override string ToString()
		{
			return m_Destroyed ? "null" : name + " (" + GetType().FullName + ")";
		}
	}
}
