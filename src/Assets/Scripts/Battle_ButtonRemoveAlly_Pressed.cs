/*
 * Empty battle button behaviour that defines no press handling.
 */
using UnityEngine;

public class Battle_ButtonRemoveAlly_Pressed : MonoBehaviour {

	void Start () {
	
	}

	void Update () {
	
	}
}
