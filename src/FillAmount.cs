/*
 * Animates a UISprite's fillAmount from fillStart to fillFinish over myAnimationDuration after
 * delayTime, then sets fill to 1 and calls onFinish if set.
 */
using UnityEngine;
using System.Collections;

public class FillAmount : MonoBehaviour {

	public float fillStart;
	public float fillFinish;
	public float fill;

	public float delayTime;
	public float t;

	public delegate void Finished();
	public Finished onFinish;
	public float myAnimationDuration = 5.0f;
	// Use this for initialization
	void Start () {
	
	}

	/// <summary>
	/// t is reset after StartCoroutine is called, but before the loop runs, because the coroutine
	/// first yields on its delay.
	/// </summary>
	void OnEnable() {
		StartCoroutine("StartAnimation",delayTime);
		t = 0;
		fill=0;
	}

	void OnDisable() {
		StopCoroutine("StartAnimation");
	}

	/// <summary>
	/// Rescales elapsed time to keep the same progress fraction. Example: t 2 of 5 becomes t 4 of
	/// 10, which is still 40%.
	/// </summary>
	public void SetAnimationDuration(float animDurNew) {
		t = t * animDurNew / myAnimationDuration;
		myAnimationDuration = animDurNew;
    }

    public void ScaleAnimationDuration(float ratio) {
        float animDurNew = myAnimationDuration * ratio;
		SetAnimationDuration(animDurNew);
	}

	IEnumerator StartAnimation(float delayTime){
		yield return new WaitForSeconds(delayTime);
		// The sprite is written only while t is below the duration, so a duration of zero or less
		// skips straight to onFinish.
		while (t<myAnimationDuration) {
			fill = Mathf.Lerp(fillStart,fillFinish,t/myAnimationDuration);
			t+=Time.deltaTime;
			
			gameObject.GetComponent<UISprite>().fillAmount=fill;
			yield return null;
		}
		fill=1;
		if (onFinish!=null) {
			onFinish();
		}
	}

	// Update is called once per frame
	void Update () {
	
	}
}
