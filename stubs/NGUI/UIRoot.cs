// Stand-in for NGUI 3.x UIRoot, UICamera and NGUIMath: the UI's virtual screen size and placing UI objects over 3D positions.
using System.Collections.Generic;
using UnityEngine;

// A fixed-size UI: manualWidth x manualHeight virtual pixels whatever the screen's size.
public class UIRoot : MonoBehaviour
{
	// The enabled roots (destroyed ones are dropped as new ones come).
	static readonly List<UIRoot> list = new List<UIRoot>();

	public int manualWidth = 1280;
	public int manualHeight = 720;

	void OnEnable()
	{
		list.RemoveAll(delegate(UIRoot r) { return r == null; });
		list.Add(this);
	}

	void OnDisable()
	{
		list.Remove(this);
	}

	// UI units per screen pixel for the object: its root's manualHeight over the screen's height (1 outside any root).
	public static float GetPixelSizeAdjustment(GameObject go)
	{
		UIRoot root = FindRoot(go);
		if (root == null)
		{
			return 1f;
		}
		int height = Mathf.Max(2, Screen.height);
		return (float)root.manualHeight / height;
	}

	static UIRoot FindRoot(GameObject go)
	{
		for (Transform t = (go != null) ? go.transform : null; t != null; t = t.parent)
		{
			for (int i = 0; i < list.Count; ++i)
			{
				UIRoot root = list[i];
				if (root != null && root.transform == t)
				{
					return root;
				}
			}
		}
		return null;
	}
}

// The camera that draws the UI and sends it the touches.
public class UICamera : MonoBehaviour
{
	// The enabled UI cameras (destroyed ones are dropped as new ones come).
	static readonly List<UICamera> list = new List<UICamera>();

	void OnEnable()
	{
		list.RemoveAll(delegate(UICamera c) { return c == null; });
		list.Add(this);
	}

	void OnDisable()
	{
		list.Remove(this);
	}

	// The first enabled UICamera's camera; where the scene has none, the camera of the object "UI Root/Camera" becomes it
	// (as Camera.main makes "Main Camera").
	public static Camera mainCamera
	{
		get
		{
			for (int i = 0; i < list.Count; ++i)
			{
				UICamera cam = list[i];
				if (cam != null && cam.enabled)
				{
					return cam.GetComponent<Camera>();
				}
			}
			GameObject go = GameObject.Find("UI Root").transform.FindChild("Camera").gameObject;
			return go.GetComponent<UICamera>().GetComponent<Camera>();
		}
	}
}

public static class NGUIMath
{
	// Puts the UI object over the world position, as seen by worldCam (NGUI's stock OverlayPosition).
	public static void OverlayPosition(this Transform trans, Vector3 worldPos, Camera worldCam, Camera myCam)
	{
		trans.localPosition = OverlayPosition_LAS(trans, worldPos, worldCam, myCam);
	}

	// The project's variant: the local position (in the object's parent) that puts the UI object over the world position,
	// without moving it. The UI camera looks at the middle of the screen; a screen pixel is GetPixelSizeAdjustment UI units.
	public static Vector3 OverlayPosition_LAS(Transform trans, Vector3 worldPos, Camera worldCam, Camera myCam)
	{
		Vector3 screen = worldCam.WorldToScreenPoint(worldPos);
		float adjustment = UIRoot.GetPixelSizeAdjustment(trans.gameObject);
		Vector3 origin = (myCam != null) ? myCam.transform.position : Vector3.zero;
		Vector3 ui = origin + new Vector3((screen.x - Screen.width * 0.5f) * adjustment, (screen.y - Screen.height * 0.5f) * adjustment, 0f);
		return NGUITools.WorldToLocal(trans.parent, ui);
	}
}
