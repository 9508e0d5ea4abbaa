using UnityEngine;

public class RotateZ : MonoBehaviour {
	
	public float speed=33;
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		Vector3 angles = transform.localEulerAngles;
		// speed is in degrees per second, and subtracting turns toward negative z. At 33, one full
		// turn takes about 10.9 s.
		angles.z -= speed * Time.deltaTime;
		transform.localEulerAngles = angles;
	}
}
