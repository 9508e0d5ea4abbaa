/*
 * Destroys its own GameObject when DestroyObject is called.
 */
using UnityEngine;

public class Destroy_Object : MonoBehaviour {

	void Start () {
	
	}

	void Update () {
	
	}

	public void DestroyObject() {
		Destroy (this.gameObject);
	}
}
