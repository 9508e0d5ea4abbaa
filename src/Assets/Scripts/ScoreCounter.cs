/*
 * Animates a UILabel number from valueStart to value. OnEnable works out a per-second speed from
 * the distance and animationDuration. A coroutine then waits delayTime, steps the shown number
 * each frame, writes the exact final value and calls onFinish if it is set.
 */
using UnityEngine;
using System.Collections;

public class ScoreCounter : MonoBehaviour
{
	public delegate void Finished();
	
	public float valueStart;
	public float value;
	public float animationDuration = 5.0f;
	public float delayTime;
	private float speed;

	public Finished onFinish;


	void Start(){
	}

	void OnEnable(){
		float distance = value - valueStart; 
	    // For example, going from 0 to 100 over 5 seconds gives 20 per second.
	    speed = distance/animationDuration;
		GetComponent<UILabel>().text = Mathf.RoundToInt(valueStart).ToString();

		StartCoroutine(Counting(delayTime));
	}

	void OnDisable(){
		StopCoroutine("Counting");
	}

	IEnumerator Counting(float delayTime){
		yield return new WaitForSeconds(delayTime);
		float t = 0.0f;
		
		while (t < animationDuration)
		{
			valueStart += speed * Time.deltaTime;

			GetComponent<UILabel>().text = "x "+Mathf.RoundToInt(valueStart).ToString();

			t += Time.deltaTime;
			yield return null;
		}

		GetComponent<UILabel>().text = "x "+Mathf.RoundToInt(value).ToString();

		if (onFinish!=null)
						onFinish();
	}

	void Update(){

	}
}
