using UnityEngine;

/// <summary>
/// Once playOnAwake is set, it waits startTime seconds, then sinks until y is no higher than 0.05.
/// </summary>
public class AttackUpRune_move : MonoBehaviour {
	
	public float moveSpeed = 0.1f;
	public float startTime = 0.1f;
	ParticleSystem particle;

	Vector3 objPos;
	// Use this for initialization
	void Start () {
		particle = transform.particleSystem;
		objPos = transform.position;
		
	}
	
	// Update is called once per frame
	void FixedUpdate () {
		if(particle.playOnAwake){
			if(transform.position.y > 0.05f){
				startTime -= Time.deltaTime;
				if(startTime < 0){//0.1초 대기
					// x and z stay as read in Start. At moveSpeed 0.1 and a 0.02 s step, y drops
					// 0.002 per step.
					objPos.y -=moveSpeed * Time.deltaTime;
					transform.position = objPos;
				}
			}
		}
	}
}
