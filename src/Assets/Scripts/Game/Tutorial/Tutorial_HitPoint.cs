using UnityEngine;
using System.Collections;

// The hit point bar lesson of Tutorial: an arrow points at the bar at that position.
public class Tutorial_HitPoint : MonoBehaviour
{
	public GameObject arrow;

	public void HitPointBar_Show(Vector3 position)
	{
		gameObject.SetActive(true);
		arrow.transform.position = position;
		arrow.SetActive(true);
	}
}
