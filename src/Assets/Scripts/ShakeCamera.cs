/*
 * Shakes the main camera with Perlin noise. SetShakeValue starts a shake of a given magnitude and
 * duration. Update then offsets the camera's x and z around its starting position until the timer
 * runs out, and afterwards eases it back toward that position each frame.
 */
using UnityEngine;

// For Shake Camera
public class ShakeCamera : MonoBehaviour {
	private Camera cameraMain;
	
	private bool bShaking=true;

	public float duration;
	public float effectTimer;
	
	private float elapsed;
	public float speed = 250;
	public float magnitude = 0.5f;
	
	private float randomStart;
	private Vector3 originalCamPos = Vector3.zero;

	void Start () {
		cameraMain = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<Camera>();
		originalCamPos = cameraMain.transform.localPosition;
		elapsed=0;
		effectTimer=0;
	}

	public void SetShakeValue(float magnitude, float duration)
	{	
		speed = 4;
		this.magnitude = magnitude;
		bShaking = true;
		this.duration = duration;
		effectTimer = duration;

		elapsed = 0;
		randomStart = Random.Range (-1000.0f, 1000.0f);
	}

	void Update()
	{
		if( effectTimer > 0.0f ) 
		{
			effectTimer -= Time.deltaTime;
			
			elapsed += Time.deltaTime;
			
			float sinArg = elapsed/duration;
			// The damping stays at 1 for the first two thirds of duration, then falls linearly and
			// reaches 0.5 at the end. At sinArg 0.8 it is 1 - (1.2 - 1) = 0.8.
			float dampingFactor = 1 - Mathf.Clamp(1.5f * sinArg - 1.0f, 0.0f, 1.0f);
			float slerpPerc = randomStart + speed * sinArg;
			
			float perlinX = Mathf.PerlinNoise(slerpPerc, 0) * 2 - 1;
			float perlinY = Mathf.PerlinNoise(0, slerpPerc) * 2 - 1;
			
			perlinX *= magnitude * dampingFactor;
			perlinY *= magnitude * dampingFactor;
			
			perlinX += originalCamPos.x;
			perlinY += originalCamPos.z;
			
			cameraMain.transform.position = new Vector3(perlinX, originalCamPos.y, perlinY);
		}
		else
		{
			cameraMain.transform.position = Vector3.Lerp(cameraMain.transform.position, originalCamPos, Time.deltaTime * 5.0f);
		}
		
	}	
}
