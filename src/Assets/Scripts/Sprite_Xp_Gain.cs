/*
 * Drives an XP bar fill that replays to show level-ups. The setters store how many fills are left,
 * the final fill width, the level label and the starting level, and each call to Tween_Completed
 * starts the next fill.
 */
using UnityEngine;

public class Sprite_Xp_Gain : MonoBehaviour {

	private int nofReply_Tween;
	private float scaleX;
	private GameObject PlayerLevel_Label;
	private int startLevel;

	void Start () {
	}

	public void SetNofReply_Tween(int replyValue) {
		nofReply_Tween = replyValue;
	}

	public void SetScaleX(float _scaleX) {
		scaleX = _scaleX;
	}
	public void SetPlayerLevel_Label(GameObject obj) {
		PlayerLevel_Label = obj;
	}

	public void SetCurrentLevel(int _startLevel) {
		startLevel = _startLevel;
	}

	/// <summary>
	/// With more than one fill left, this replays a full 0-to-1 fill. With exactly one left, it
	/// plays the last fill to scaleX. At zero or below, it does nothing. Each replay also pops the
	/// level label from scale 1 to 2 and raises the shown level by one. For example, a count of 3
	/// with start level 4 makes the next three calls play two full fills and then the partial one,
	/// ending at Lv. 7.
	/// </summary>
	public void Tween_Completed() {
		// tween progress animation completed
		if(nofReply_Tween>1) {
			GetComponent<TweenScale>().enabled = false;
			GetComponent<TweenScale>().from = new Vector3(0.0f, 1.0f, 1.0f);
			GetComponent<TweenScale>().to = new Vector3(1.0f, 1.0f, 1.0f);
			GetComponent<TweenScale>().ResetToBeginning();
			GetComponent<TweenScale>().enabled = true;
			nofReply_Tween--;
			if(PlayerLevel_Label!=null) {
				PlayerLevel_Label.GetComponent<TweenScale>().enabled = false;
				PlayerLevel_Label.GetComponent<TweenScale>().from = new Vector3(1.0f ,1.0f, 1.0f);
				PlayerLevel_Label.GetComponent<TweenScale>().to = new Vector3(2.0f ,2.0f, 2.0f);
				PlayerLevel_Label.GetComponent<TweenScale>().ResetToBeginning();
				PlayerLevel_Label.GetComponent<TweenScale>().enabled = true;

				startLevel++;
				PlayerLevel_Label.GetComponent<UILabel>().text = "Lv. "+startLevel;		
			}
		}
		else if(nofReply_Tween == 1) {
			Tools.General.DebugLog("Nof REPLY SIFIRRRRRR GİRDİ");
			GetComponent<TweenScale>().enabled = false;
			GetComponent<TweenScale>().from = new Vector3(0.0f, 1.0f, 1.0f);
			GetComponent<TweenScale>().to = new Vector3(scaleX, 1.0f, 1.0f);
			GetComponent<TweenScale>().ResetToBeginning();
			GetComponent<TweenScale>().enabled = true;
			nofReply_Tween--;
			if(PlayerLevel_Label !=null) {
				PlayerLevel_Label.GetComponent<TweenScale>().enabled = false;
				PlayerLevel_Label.GetComponent<TweenScale>().from = new Vector3(1.0f ,1.0f, 1.0f);
				PlayerLevel_Label.GetComponent<TweenScale>().to = new Vector3(2.0f ,2.0f, 2.0f);
				PlayerLevel_Label.GetComponent<TweenScale>().ResetToBeginning();
				PlayerLevel_Label.GetComponent<TweenScale>().enabled = true;

				startLevel++;
				PlayerLevel_Label.GetComponent<UILabel>().text = "Lv. "+startLevel;
			}
		}
		
	}
	void Update () {
	
	}
}
