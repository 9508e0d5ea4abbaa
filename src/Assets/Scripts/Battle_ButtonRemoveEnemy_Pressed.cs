/*
 * Empty behaviour with only blank Start and Update methods.
 */
using UnityEngine;

public class Battle_ButtonRemoveEnemy_Pressed : MonoBehaviour {
	
	
	void Start () {
		
	}
	
	void Update () {
		
	}
}
