/*
 * Each frame, places this object on a circle of the given radius around the target in the XZ plane
 * and keeps its own height.
 */
using UnityEngine;

public class Fireball_Effect : MonoBehaviour {
	
	public Vector3 center;
	public float radius = 2.0f;
	public float speed = 0.1f;
	
	private float x;
	private Vector3 point;
	public GameObject target;
	
	// Use this for initialization
	void Start () {
		point = this.transform.position;
			    
	}
	
	// Update is called once per frame
	void Update () {
		
		center = target.transform.position;
		
		point = new Vector3(target.transform.position.x + radius, target.transform.position.y, target.transform.position.z) ;
		
		// Rotating the offset (radius, 0) by angle x reduces to center.x + radius·cos x and
		// center.z + radius·sin x. The angle advances by speed radians each frame, so the orbit
		// rate depends on the frame rate.
		float newX = center.x + ((point.x - center.x)*Mathf.Cos(x) - (point.z-center.z)*Mathf.Sin(x));
		float newZ = center.z + ((point.x - center.x)*Mathf.Sin(x) + (point.z-center.z)*Mathf.Cos(x));
		
		this.transform.position = new Vector3(newX, this.transform.position.y, newZ);
		
		
		
        x += speed;
        
	}
}
