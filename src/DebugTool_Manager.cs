/*
 * Holds battle timing values in public fields. Start gives them defaults and copies them into NGUI
 * UIInput fields. SavePressed parses the fields back into the values. EnableAcceleration switches
 * the TweenPosition curve of every ally and enemy from Manager_Battle between an ease-out curve
 * and a linear one.
 */
using UnityEngine;
using System.Collections;


public class DebugTool_Manager : MonoBehaviour
{
	public float movSpeedFront;
	public float movSpeedBack;
	public float preAttackWait;
	public float postAttackWait;
	public float attackSpeed;
	public float skillActivateWait;
	public float attackInitiateDelay;

	public GameObject MoveSpeedFront_Input;
	public GameObject MoveSpeedBack_Input;
	public GameObject preAttackWait_Input;
	public GameObject postAttackWait_Input;
	public GameObject attackSpeed_Input;
	public GameObject skillActivateWait_Input;
	public GameObject attackInitiateDelay_Input;


	/// <summary>
	/// These defaults replace any Inspector values, and they must be assigned before
	/// initializePanel so the inputs show them.
	/// </summary>
	void Start () {
		this.postAttackWait = 0.35f;
		this.movSpeedBack = 0.6f;
		this.preAttackWait = 0.3f;
		this.movSpeedFront = 0.55f;
		this.attackSpeed = 0.06f;
		this.skillActivateWait = 0.7f;
		this.attackInitiateDelay = 1f;
		this.initializePanel ();
	}

	/// <summary>
	/// Every object in both lists must carry a TweenPosition, or the assignment hits a null
	/// component.
	/// </summary>
	public void EnableAcceleration(bool enable) {
		ArrayList allyList = GameObject.Find("Manager").GetComponent<Manager_Battle>().GetAllyList();
		ArrayList enemyList = GameObject.Find("Manager").GetComponent<Manager_Battle>().GetEnemyList();
		if (enable == true) {
			for (int i = 0; i < allyList.Count; i++) {
				GameObject current = (GameObject)allyList[i];
				AnimationCurve animationCurve2 = new AnimationCurve();
				// The first key leaves at a slope of tan(65°), about 2.14, and the last key
				// arrives flat, so movement starts fast and eases into its end point.
				var smooth = Mathf.Tan(65f * Mathf.Deg2Rad);
				animationCurve2.AddKey(new Keyframe(0f, 0f,0f,smooth));
				animationCurve2.AddKey(new Keyframe(1f, 1f, 0f, 0f));
				current.GetComponent<TweenPosition>().animationCurve = animationCurve2;
			}
			for (int i = 0; i < enemyList.Count; i++) {
				GameObject current = (GameObject)enemyList[i];
				AnimationCurve animationCurve2 = new AnimationCurve();
				var smooth = Mathf.Tan(65f * Mathf.Deg2Rad);
				animationCurve2.AddKey(new Keyframe(0f, 0f,0f,smooth));
				animationCurve2.AddKey(new Keyframe(1f, 1f, 0f, 0f));
				current.GetComponent<TweenPosition>().animationCurve = animationCurve2;

			}
		}
		else {
			// Disabling restores uniform speed with a straight 0-to-1 curve.
			for (int i = 0; i < allyList.Count; i++) {
				GameObject current = (GameObject)allyList[i];
				current.GetComponent<TweenPosition>().animationCurve = AnimationCurve.Linear(0f, 0f, 1f, 1f);
			}
			for (int i = 0; i < enemyList.Count; i++) {
				GameObject current = (GameObject)enemyList[i];
				current.GetComponent<TweenPosition>().animationCurve = AnimationCurve.Linear(0f, 0f, 1f, 1f);
			}
		}
	}

	/// <summary>
	/// Each value is shown through float.ToString, which uses the current culture.
	/// </summary>
	public void initializePanel() {
		this.MoveSpeedFront_Input.GetComponent<UIInput> ().value = this.movSpeedFront.ToString ();
		this.MoveSpeedBack_Input.GetComponent<UIInput> ().value = this.movSpeedBack.ToString ();
		this.preAttackWait_Input.GetComponent<UIInput> ().value = this.preAttackWait.ToString ();
		this.postAttackWait_Input.GetComponent<UIInput> ().value = this.postAttackWait.ToString ();
		this.attackSpeed_Input.GetComponent<UIInput> ().value = this.attackSpeed.ToString ();
		this.skillActivateWait_Input.GetComponent<UIInput>().value = this.skillActivateWait.ToString ();
		this.attackInitiateDelay_Input.GetComponent<UIInput> ().value = this.attackInitiateDelay.ToString ();
	}

	/// <summary>
	/// float.Parse throws a FormatException on non-numeric text. A failure partway through leaves
	/// the fields before it already updated and the rest unchanged.
	/// </summary>
	public void SavePressed() {
		this.movSpeedFront = float.Parse(this.MoveSpeedFront_Input.GetComponent<UIInput>().value);
		this.movSpeedBack = float.Parse(this.MoveSpeedBack_Input.GetComponent<UIInput>().value);
		this.preAttackWait = float.Parse(this.preAttackWait_Input.GetComponent<UIInput>().value);
		this.postAttackWait = float.Parse(this.postAttackWait_Input.GetComponent<UIInput>().value);
		this.attackSpeed = float.Parse(this.attackSpeed_Input.GetComponent<UIInput>().value);
		this.skillActivateWait = float.Parse(this.skillActivateWait_Input.GetComponent<UIInput>().value);
		this.attackInitiateDelay = float.Parse(this.attackInitiateDelay_Input.GetComponent<UIInput>().value);

	}

	void Update () {
	}
}
