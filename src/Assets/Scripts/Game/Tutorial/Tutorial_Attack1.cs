using UnityEngine;
using System.Collections;

// The first attack lesson of Tutorial: a hand shows where to touch the ally, then where to drag it (onto the enemy).
public class Tutorial_Attack1 : MonoBehaviour
{
	public GameObject handTouchAlly;
	public GameObject handDragToEnemy;

	public void Begin()
	{
		gameObject.SetActive(true);
		handTouchAlly.SetActive(true);
		handDragToEnemy.SetActive(false);
	}

	// The ally is selected: the hand moves on to the drag.
	public void CharSelected()
	{
		handTouchAlly.SetActive(false);
		handDragToEnemy.SetActive(true);
	}
}
