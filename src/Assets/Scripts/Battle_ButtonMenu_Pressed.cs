/*
 * Handles two battle buttons by object name on release. Button_AutoAttack toggles auto attack: it
 * swaps the button sprite and moves control between the player and automatic mode on the battle
 * controls and the interpreter. Button_Menu slides a panel 800 units sideways while pausing or
 * resuming time. Disable_AutoAttack resets the flag, sprite rotation and control flags from
 * outside without calling the interpreter.
 */
using UnityEngine;

public class Battle_ButtonMenu_Pressed : MonoBehaviour
{
	public UIPanel			panel;
	public GameObject BattleControl;
	public GameObject interpreter_Battle;
	public bool bAutoAttack;
	/// <summary>
	/// Tracks whether the panel is currently slid out; it flips after each Button_Menu tween
	/// starts.
	/// </summary>
	private bool isOpen = false;

	void Start () {
	
	}

	void Update () {
	
	}
	public void Disable_AutoAttack(){
		bAutoAttack = false;
		gameObject.transform.FindChild("Sprite").transform.localEulerAngles = Vector3.zero;
		BattleControl.GetComponent<Controls_Battle>().bPlayerCanControl = true;
		BattleControl.GetComponent<Controls_Battle>().bAutoAttack = false;
	}

	public void OnPress(bool isDown) {
		if(isDown == false) {
			if(gameObject.name == "Button_AutoAttack") {
				bAutoAttack = !bAutoAttack;
				if(bAutoAttack == false) {
					gameObject.GetComponent<UIImageButton>().normalSprite  = "AutoButtonNormal";
					BattleControl.GetComponent<Controls_Battle>().bPlayerCanControl = true;
					BattleControl.GetComponent<Controls_Battle>().bAutoAttack = false;
					interpreter_Battle.GetComponent<Interpreter_Battle>().AutoAttack_Disabled();
				}
				else {
					gameObject.GetComponent<UIImageButton>().normalSprite = "AutoButtonNormalON" ;
						BattleControl.GetComponent<Controls_Battle>().bPlayerCanControl = false;
						BattleControl.GetComponent<Controls_Battle>().bAutoAttack = true;
						BattleControl.GetComponent<Controls_Battle>().DisableLineRenderer();
					interpreter_Battle.GetComponent<Interpreter_Battle>().AutoAttack_Enabled();
				}
			}
			if(gameObject.name == "Button_Menu") {
				TweenPosition tween_Pos = panel.GetComponent<TweenPosition>();
				// The tween is disabled while its endpoints are rewritten, then reset and
				// re-enabled so that it replays from the panel's current position.
				tween_Pos.enabled = false;	
				if(isOpen == true) {
					Vector3 vec = panel.transform.localPosition;
					tween_Pos.from = vec;
					vec.x += 800;
					tween_Pos.to = vec;
					Time.timeScale = 1.0f;
				}
				else {
					Vector3 vec = panel.transform.localPosition;
					tween_Pos.from = vec;
					vec.x -= 800;
					tween_Pos.to = vec;
					Time.timeScale = 0.0f;
				}
				tween_Pos.ResetToBeginning();
				tween_Pos.enabled = true;	
				isOpen = !isOpen;
			}				
		}
	}
}
