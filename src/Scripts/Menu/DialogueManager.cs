/*
 * Runs the intro and dialogue UI. StartIntro plays the theme and loads an intro container whose
 * alpha tween, when finished, calls Intro_Finished to switch music and start the intro dialogue,
 * while StartConversation starts any other dialogue by key suffix. Each UpdateDialogue call builds
 * a lookup key from the player's current map, the suffix and a running counter, fetches an
 * underscore-separated entry from the localization manager, swaps character portraits and types
 * the line out. NextButton_Pressed finishes the typing, advances a line, or, once a null entry has
 * ended the dialogue, closes the panel and notifies the tutorial, battle or home menu manager.
 */
using UnityEngine;
using System.Collections;

public class DialogueManager : MonoBehaviour {
	public GameObject LeftChars;
	public GameObject RightChars;
	public GameObject dialogueTexture;
	public GARNOREN.MotM.Player player;
	/// <summary>
	/// Appended to the lookup key and advanced only after a line is found, so the first key ends in
	/// 1.
	/// </summary>
	int ctrDialogue = 1;
	bool bIntro;
	bool bDialogueFinished;
	bool bTextAnimFinished;
	bool bDialogueIntroFinished;
	GameObject container_Intro;
	GameObject container_Dialogue;
	public string dialogueString = "_Start";

	/// <summary>
	/// Owner, side and stay values of the last line shown, used to dim or hide that portrait when
	/// the next line arrives; empty means no line has been shown yet.
	/// </summary>
	string previous_SideStr = string.Empty;
	string previous_Owner = string.Empty;
	string previous_StayStr = string.Empty;

	void Start(){
		// Keeps this manager and its flags alive across scene loads.
		DontDestroyOnLoad (this.gameObject);
	}
	public void Intro_Finished(){
		player.GetSoundManager ().StopSound ("Theme.akb");
		player.GetSoundManager ().PlaySound ("Upbeat.akb");
		container_Intro.SetActive (false);
		CreateDialogue ();
		initDialogueVariables ();
		// initDialogueVariables clears bIntro, so it must be set after that call and before
		// UpdateDialogue, or the map would not be forced to 1_1_Fire_1.
		bIntro = true;		
		UpdateDialogue ();
	}
	public void StartConversation(string dialogueString){
		this.dialogueString = dialogueString;
		CreateDialogue ();
		initDialogueVariables ();
		bIntro = false;	
		UpdateDialogue ();
		container_Dialogue.SetActive (true);
	}
	/// <summary>
	/// Needs container_Dialogue to exist, so CreateDialogue must run first. EventDelegate.Set
	/// replaces earlier click handlers, so repeated calls do not stack them.
	/// </summary>
	public void initDialogueVariables(){
		ctrDialogue = 1;
		bIntro = false;
		bDialogueFinished = false;
		previous_SideStr = string.Empty;
		previous_Owner = string.Empty;
		previous_StayStr = string.Empty;
		bTextAnimFinished = false;
		bDialogueIntroFinished = false;

		//dialogue variables
		LeftChars = container_Dialogue.transform.FindChild("Panel").FindChild("Left_Chars").gameObject;
		RightChars = container_Dialogue.transform.FindChild("Panel").FindChild("Right_Chars").gameObject;
		dialogueTexture = container_Dialogue.transform.FindChild("Panel").FindChild("Texture_Dialogue").gameObject;
		UIButton nextButton = container_Dialogue.transform.FindChild("Panel").FindChild("Next Dialogue Button").GetComponent<UIButton>();
		EventDelegate.Set (nextButton.onClick, new EventDelegate.Callback (NextButton_Pressed));
	}
	public void StartIntro(){
		player.GetSoundManager ().PlaySound ("Theme.akb");
		CreateIntro ();
		TweenAlpha tweenAlpha = container_Intro.GetComponent<TweenAlpha> ();
		tweenAlpha.SetOnFinished (new EventDelegate.Callback (Intro_Finished));
	}
	
	private void CreateIntro(){
		// Created once under "UI Root" and reused by later calls.
		if (container_Intro == null) {
			container_Intro = NGUITools.AddChild(GameObject.Find("UI Root"), (GameObject)Resources.Load("Prefabs/Tutorial/Container_Intro"));
		}
	}
	private void CreateDialogue(){
		if (container_Dialogue == null) {
			container_Dialogue = NGUITools.AddChild(GameObject.Find("UI Root"), (GameObject)Resources.Load("Prefabs/Tutorial/Container_Dialogue"));
		}
	}
	/// <summary>
	/// Started by name so that StopCoroutine with the same string can cancel a pending call.
	/// </summary>
	private IEnumerator UpdateDialogue_Coroutine(float waitTime){
		yield return new WaitForSeconds(waitTime);
		UpdateDialogue ();
	}

	private void UpdateDialogue(){
		//load the next dialogue pls
		CBaseMap map = player.getCurrentMap().cBaseMap;
		// Writes to the current map object itself, not to a copy.
		if (bIntro) {
			map.world = 1;
			map.area = 1;
			map.elementType = 1;
			map.map = 1;
		}
		string elementStr = string.Empty;
		// Element types 1 to 4 get a name; any other value leaves it empty.
		if (map.elementType == 1) {
			elementStr = "Fire";
		}
		if (map.elementType == 2) {
			elementStr = "Water";
		}
		if (map.elementType == 3) {
			elementStr = "Life";
		}
		if (map.elementType == 4) {
			elementStr = "Stone";
		}
		string currentDialogue = string.Empty;
		if (!player.bWorld3Quests_Finished) {
			// With world 1, area 1, Fire, map 1, suffix "_Start" and counter 2 the key is
			// "Dialogue1_1_Fire_1_Start2"; the Campfire branch adds an extra underscore before the
			// suffix.
			currentDialogue = "Dialogue" + map.world + "_" + map.area + "_" + elementStr + "_" + map.map + dialogueString + ctrDialogue;
		}else{
			currentDialogue = "Dialogue" + map.world + "_" + map.area  + "_" + "Campfire" + "_" + map.map + "_" + dialogueString + ctrDialogue;
		}
		Tools.General.DebugLog ("map values : " + map.world + " " + map.area + " " + elementStr + " " + map.map);

		string dialogueDecipher = player.localizationManager.GetDialogueString(currentDialogue);

		//IF DIALOGUE IS NULL (FINISHED) DO THIS
		if(dialogueDecipher == null){
			player.bWorld3Quests_Finished = false;
			Dialogue_Finished();
		}else{
			//the split decipher
			string[] splitDecipher = dialogueDecipher.Split('_');
			//attributes
			string textDialogue_Str = string.Empty;
			string owner_Str = string.Empty;
			string side_Str = string.Empty;
			string effect_Str = string.Empty;
			string stay_Str = string.Empty;
			
			// Four fields mean a line with no text, shown as "..."; five fields put the text
			// first. Any other count leaves every field empty.
			if(splitDecipher.Length == 4){
				textDialogue_Str = "...";
				owner_Str = splitDecipher[0];
				side_Str = splitDecipher[1];
				effect_Str = splitDecipher[2];
				stay_Str = splitDecipher[3];
			}else if(splitDecipher.Length == 5){
				textDialogue_Str = splitDecipher[0];
				owner_Str = splitDecipher[1];
				side_Str = splitDecipher[2];
				effect_Str = splitDecipher[3];
				stay_Str = splitDecipher[4];
			}
			// When the speaking side changes, the previous speaker is dimmed instead of hidden.
			if (previous_SideStr != string.Empty && previous_SideStr != side_Str) {
				FadeOutCharacter(previous_Owner, previous_SideStr);
			}

			//StayString , determines if the character should Stay on Screen or Disappear
			if(previous_StayStr == "Fade"){
				HideCharacter(previous_Owner, previous_SideStr);
			}

			// Hiding the whole side and then showing the speaker leaves one portrait active per
			// side.
			HideCharacter(owner_Str, side_Str);
			ShowCharacter(owner_Str, side_Str);

			//dialogue text display
			GameObject dialogueTextDisplay = dialogueTexture.transform.FindChild ("Label").gameObject;
			dialogueTextDisplay.SetActive(false);
			dialogueTextDisplay.GetComponent<UILabel> ().text = string.Empty;
			// The typewriter is replaced rather than restarted, with three times its default
			// speed, while the label is inactive and empty.
			Destroy (dialogueTextDisplay.GetComponent<TypewriterEffect>());
			TypewriterEffect newTypewriter = dialogueTextDisplay.AddComponent<TypewriterEffect> ();
			newTypewriter.charsPerSecond *= 3;
			EventDelegate.Set (newTypewriter.onFinished, new EventDelegate.Callback (textAnimFinish));
			newTypewriter.StartTypeWriter (textDialogue_Str);
			//finish
			dialogueTextDisplay.SetActive(true);
			// Cleared so that the next press finishes the typing instead of advancing.
			bTextAnimFinished = false;

			previous_StayStr = stay_Str;
			previous_SideStr = side_Str;
			previous_Owner = owner_Str;
			ctrDialogue++;
		}
	}
	private void textAnimFinish(){
		bTextAnimFinished = true;
	}
	void Dialogue_Finished(){
		if(bIntro){
			player.GetSoundManager().StopSound ("Upbeat.akb");
			bDialogueIntroFinished = true;
		}else{
			bDialogueFinished = true;
		}
		// Restores normal game speed.
		Time.timeScale = 1;
		// The pause button is re-enabled only outside HomeMenu, when neither tutorial battle flag
		// is set and the battle manager has one.
		GameObject managerObj = Application.loadedLevelName != "HomeMenu" ? GameObject.Find("Manager") : null;
		if(managerObj != null && !player.tutorialManager.bTutorial1_Battle && !player.tutorialManager.bTutorial3_Battle2
		   && managerObj.GetComponent<Manager_Battle>().pauseButton != null){
			managerObj.GetComponent<Manager_Battle>().pauseButton.SetActive(true);
		}
	}
	void ShowCharacter(string name, string LeftRight){
		GameObject charcContainer = RightChars;
		if (LeftRight == "Left") {
			charcContainer = LeftChars;
		}
		GameObject charc = charcContainer.transform.FindChild(name).gameObject;
		charc.SetActive(true);

		// Full brightness, alpha kept.
		Color color = charc.GetComponent<UITexture>().color;
		color.r = 1;
		color.g = 1;
		color.b = 1;
		charc.GetComponent<UITexture>().color = color;
	}
	public void NextButton_Pressed(){
	
		if (bDialogueIntroFinished) {
			GameObject.Find("TutorialManager").GetComponent<TutorialManager>().Start_Tutorial1_Battle();
			container_Dialogue.SetActive(false);
		}
		else if (bDialogueFinished) {
			container_Dialogue.SetActive (false);
			GameObject managerObj = Application.loadedLevelName != "HomeMenu" ? GameObject.Find("Manager") : null;
			if(managerObj!=null){
				managerObj.GetComponent<Manager_Battle>().Dialogue_Finished();
			}
			GameObject homemenuObj = Application.loadedLevelName == "HomeMenu" ? GameObject.Find("HomeMenu_Manager") : null;
			if(homemenuObj != null){
				homemenuObj.GetComponent<MainMenu_Controller>().Dialogue_Finished();
			}
		} else {
			// Cancels a pending advance so that quick presses do not queue two lines.
			StopCoroutine("UpdateDialogue_Coroutine");
			if(bTextAnimFinished){
				StartCoroutine("UpdateDialogue_Coroutine", 0f);
			}else{
				GameObject dialogueTextDisplay = dialogueTexture.transform.FindChild ("Label").gameObject;
				// Only completes the current text; the next press advances once textAnimFinish has
				// run.
				dialogueTextDisplay.GetComponent<TypewriterEffect> ().Finish ();
			}
		}
	}
	void FadeOutCharacter(string name, string LeftRight){
		GameObject charcContainer = RightChars;
		if (LeftRight == "Left") {
			charcContainer = LeftChars;
		}
		GameObject charc = charcContainer.transform.FindChild(name).gameObject;
		Color color = charc.GetComponent<UITexture>().color;
		// Grey of 66/255 (about 0.26) dims the speaker, alpha unchanged.
		color.r = 66f / 255f;
		color.g = 66f / 255f;
		color.b = 66f / 255f;
		charc.GetComponent<UITexture>().color = color;
	}
	void HideCharacter(string name, string LeftRight){
		GameObject charcContainer = RightChars;
		if (LeftRight == "Left") {
			charcContainer = LeftChars;
		}
		// Deactivates every active child of the chosen side's container.
		for(int ctr=0; ctr < charcContainer.transform.childCount; ctr++){
			GameObject curComponentChild = charcContainer.transform.GetChild(ctr).gameObject;
			if(curComponentChild.activeSelf){
				curComponentChild.SetActive(false);
			}
		}
	}
	void Update () {
	}
}
