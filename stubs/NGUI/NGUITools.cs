// Stand-in for NGUI 3.x NGUITools: adding prefab copies under a parent, activating and destroying objects.
using UnityEngine;

public static class NGUITools
{
	// A copy of the prefab under the parent, with the local position, rotation and scale reset, on the parent's layer.
	public static GameObject AddChild(GameObject parent, GameObject prefab)
	{
		GameObject go = Object.Instantiate(prefab) as GameObject;
		if (go != null && parent != null)
		{
			Transform t = go.transform;
			t.parent = parent.transform;
			t.localPosition = Vector3.zero;
			t.localRotation = Quaternion.identity;
			t.localScale = new Vector3(1f, 1f, 1f);
			go.layer = parent.layer;
		}
		return go;
	}

	// Activating also activates the children when all of them are inactive (NGUI's Unity 3.5 compatibility rule).
	public static void SetActive(GameObject go, bool state)
	{
		if (!go)
		{
			return;
		}
		if (state)
		{
			Activate(go.transform);
		}
		else
		{
			go.SetActive(false);
		}
	}

	static void Activate(Transform t)
	{
		t.gameObject.SetActive(true);
		for (int i = 0, imax = t.childCount; i < imax; ++i)
		{
			if (t.GetChild(i).gameObject.activeSelf)
			{
				return;
			}
		}
		for (int i = 0, imax = t.childCount; i < imax; ++i)
		{
			Activate(t.GetChild(i));
		}
	}

	// A destroyed object leaves its parent at once, so that the parent's child list no longer holds it.
	public static void Destroy(Object obj)
	{
		if (!obj)
		{
			return;
		}
		GameObject go = obj as GameObject;
		if (go != null)
		{
			go.transform.parent = null;
		}
		Object.Destroy(obj);
	}

	// In a player build NGUI's DestroyImmediate is an ordinary Destroy (the immediate form is for the editor).
	public static void DestroyImmediate(Object obj)
	{
		if (obj)
		{
			Object.Destroy(obj);
		}
	}

	// The component of that type that the object itself holds, or null. Unlike GetComponent, it never adds one.
	internal static T FindOn<T>(GameObject go) where T : Component
	{
		if (!go)
		{
			return null;
		}
		foreach (T c in go.GetComponentsInChildren<T>(true))
		{
			if (c.gameObject == go)
			{
				return c;
			}
		}
		return null;
	}

	// The first component of that type on the object or below it (inactive ones too), or null.
	internal static T FindInChildren<T>(GameObject go) where T : Component
	{
		if (!go)
		{
			return null;
		}
		T[] found = go.GetComponentsInChildren<T>(true);
		return found.Length > 0 ? found[0] : null;
	}

	// The product of the local scales from the transform up to its root.
	internal static Vector3 WorldScale(Transform t)
	{
		Vector3 scale = new Vector3(1f, 1f, 1f);
		for (; t != null; t = t.parent)
		{
			Vector3 s = t.localScale;
			scale = new Vector3(scale.x * s.x, scale.y * s.y, scale.z * s.z);
		}
		return scale;
	}

	// A world position in the local space of the transform (UI hierarchies are not rotated), or unchanged without one.
	internal static Vector3 WorldToLocal(Transform t, Vector3 world)
	{
		if (t == null)
		{
			return world;
		}
		Vector3 offset = world - t.position;
		Vector3 scale = WorldScale(t);
		return new Vector3(scale.x != 0f ? offset.x / scale.x : 0f, scale.y != 0f ? offset.y / scale.y : 0f, scale.z != 0f ? offset.z / scale.z : 0f);
	}
}
