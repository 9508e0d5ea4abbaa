/*
 * Unit menu component whose empty Start and Update perform no actions.
 */
using UnityEngine;

public class MainMenu_Unit_Controller : MonoBehaviour
{
	private void Start()
	{
	}

	private void Update()
	{
	}
}
