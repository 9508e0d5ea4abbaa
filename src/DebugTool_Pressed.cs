/*
 * Handles release events on debug-menu buttons, choosing the action by the button's GameObject
 * name. Acceleration toggles its label and the tween curves. Save commits the inputs. Other
 * buttons reset the menu highlights, mark themselves red, and then open the player panel, show the
 * end screen or send an unlock request.
 */
using UnityEngine;

public class DebugTool_Pressed : MonoBehaviour {

	public GameObject containerPlayer;
	public GameObject scrollView;
	public GameObject manager;

	void Start () {
	
	}

	/// <summary>
	/// NGUI sends OnPress with false on release, so every action fires on release rather than on
	/// press.
	/// </summary>
	void OnPress(bool pressed) {
		if (pressed==false) {
			if (this.gameObject.name == "Button_Acceleration") {
				string currentText = this.gameObject.transform.FindChild("Label").GetComponent<UILabel>().text;
				// Both checks compare the text read before either change, so one press flips the
				// toggle exactly once.
				if (currentText == "Acceleration\nDisabled") {
					this.gameObject.transform.FindChild("Label").GetComponent<UILabel>().text = "Acceleration\nEnabled";
					this.manager.GetComponent<DebugTool_Manager>().EnableAcceleration(true);
				}
				if (currentText == "Acceleration\nEnabled") {
					this.gameObject.transform.FindChild("Label").GetComponent<UILabel>().text = "Acceleration\nDisabled";
					this.manager.GetComponent<DebugTool_Manager>().EnableAcceleration(false);
				}
				return;
			} else if (this.gameObject.name == "Button_PlayerSave") {
				this.manager.GetComponent<DebugTool_Manager>().SavePressed();
				CloseAllContainers();
				MakeAllButtonWhite();
				return;
			}

			CloseAllContainers();
			MakeAllButtonWhite();
			// Runs after MakeAllButtonWhite, so only the pressed button stays red.
			this.gameObject.transform.FindChild("Background").GetComponent<UISprite>().color = Color.red;
			if (this.gameObject.name == "Button_Player") {
				containerPlayer.SetActive(true);
			}
			if (this.gameObject.name == "Button_Win") {
				// Starts the end-screen coroutine by name with a zero delay.
				GameObject.Find("Spawner").GetComponent<Battle_Spawner>().StartCoroutine("ShowEndContainer_Coroutine",0f);
				containerPlayer.SetActive(false);
			}

			if (this.gameObject.name == "Button_UnlockLevels") {
				GARNOREN.MotM.Player player = GameObject.Find("Player").GetComponent<GARNOREN.MotM.Player>();
				// Each unlock button passes its own code to Player.RequestUnlock.
				player.RequestUnlock(1);
			}
			if (this.gameObject.name == "Button_AddAllReceipes") {
				GARNOREN.MotM.Player player = GameObject.Find("Player").GetComponent<GARNOREN.MotM.Player>();
				player.RequestUnlock(2);
			}
			if (this.gameObject.name == "Button_AddAllSkills") {
				GARNOREN.MotM.Player player = GameObject.Find("Player").GetComponent<GARNOREN.MotM.Player>();
				player.RequestUnlock(3);
			}
			if (this.gameObject.name == "Button_UnlimitedResource") {
				GARNOREN.MotM.Player player = GameObject.Find("Player").GetComponent<GARNOREN.MotM.Player>();
				player.RequestUnlock(4);
			}
		}
	}

	private void CloseAllContainers() {
		containerPlayer.SetActive(false);
	}

	/// <summary>
	/// Every direct child of scrollView needs a "Background" child with a UISprite.
	/// </summary>
	private void MakeAllButtonWhite() {
		for (int i = 0; i < scrollView.transform.childCount; i++) {
			GameObject child = scrollView.transform.GetChild(i).gameObject;
			child.transform.FindChild("Background").GetComponent<UISprite>().color = Color.white;
		}
	}

	void Update () {
	
	}
}
