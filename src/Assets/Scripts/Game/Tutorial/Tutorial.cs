/*
 * Runs a scripted tutorial overlay: a dialogue panel with speaking portraits, a "Focus" highlight
 * that scales and fades in over a target, and a pointing hand icon. StartDialogue is the hub. It
 * resolves a text key, either passed in or built from the current map and the ctrDialogue counter,
 * looks up the localized line, splits it on '_' and shows and places the speaking portrait. When
 * the typewriter text finishes, textAnimFinish schedules the NextDialogue coroutine for most keys;
 * that coroutine bumps the counter and calls StartDialogue(null), so dialogue chains on by itself.
 * For the listed pause keys, other game code calls an entry method such as RuletEnded or
 * StartTutorial, which sets currentTutorial and starts a key. The next StartDialogue then matches
 * prevDialogueKey with currentTutorial, fades the panel out and points the hand.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using GARNOREN.MotM;

public class Tutorial : MonoBehaviour {
	
	/// <summary>
	/// Parents of the portrait objects; a speaker is found by name as a direct child of the list
	/// chosen by the line's "Left" or "Right" side field.
	/// </summary>
	public GameObject LeftChars;
	public GameObject RightChars;
	public GameObject labelText;
	public GameObject boxCollider;
	public GameObject Texture_Fade_Bottom;
	public GameObject Texture_Dialogue;
	public GameObject Texture_FadeBottom;
	public GameObject Container_Tutorial;
	public GameObject Container_Dialogue;
	public GameObject Container_Focus;
	public GameObject Container_Singles;
	public GameObject Container_Gauge;

	public GameObject spawner;
	public GameObject Tutorials;
	public GameObject spriteStarMiddle;
	public GameObject handIcon;

	// Re-Spin pop-up
	public GameObject SpinAgainButton;
	public GameObject CollectButton;
	public GameObject NextDialogueButton;

	/// <summary>
	/// Targets registered by AddHighlightObject; DelayRedCircles adds a red highlight child under
	/// each one.
	/// </summary>
	private ArrayList highlightObjects = new ArrayList();
	/// <summary>
	/// The highlight children created by DelayRedCircles, kept so ClearHighlightObjects can destroy
	/// them.
	/// </summary>
	private ArrayList addedHighlightObjects = new ArrayList();

	/// <summary>
	/// Object whose position the FriendSelection1 step reads for the focus and the hand; it must be
	/// set through SetHighlightObject before that step starts.
	/// </summary>
	private GameObject highlightObject;
	/// <summary>
	/// Cached "Focus" child of Container_Focus, read only by StartTutorial; the coroutines look it
	/// up again locally.
	/// </summary>
	private GameObject focus;

	/// <summary>
	/// Name of the active tutorial step. StartDialogue pairs it with prevDialogueKey to decide when
	/// a step's dialogue ends and what the hand does next.
	/// </summary>
	private string currentTutorial = string.Empty;
	
	// Variables With Handling Behaviours
	public bool bLockPress;
	/// <summary>
	/// Index used to build "..._StartN" keys when StartDialogue gets a null key; NextDialogue
	/// increments it before each automatic advance.
	/// </summary>
	private int ctrDialogue = 1;

	//Player
	private Player player;

	/// <summary>
	/// Portrait of the last speaker. Depth 51 raises it above others and 49 returns it to default;
	/// the stay field of its line decides how it is dismissed.
	/// </summary>
	private GameObject previousChar;

	/// <summary>
	/// Fields of the last parsed line. Of these, only prev_stayStr is read, to choose how the
	/// previous speaker is greyed out or faded.
	/// </summary>
	private string prev_dialogueStr = string.Empty;
	private string prev_ownerStr = string.Empty;
	private string prev_sideStr = string.Empty;
	private string prev_positionStr = string.Empty;
	private string prev_stayStr = string.Empty;

	/// <summary>
	/// Key of the last line that got through parsing; it is not updated when the lookup returns
	/// null or on the level-summary key.
	/// </summary>
	private string prevDialogueKey = string.Empty;

	// Use this for initialization
	void Start () {
		// Finds the scene object named "Player"; StartDialogue repeats this lookup on every call.
		player = GameObject.Find( "Player" ).GetComponent< Player >();

		// Gauge is hidden together with Container_Singles, so when Container_Singles is assigned
		// Container_Gauge must be too.
		if ( Container_Singles != null )
		{
			Container_Singles.SetActive( false );
			Container_Gauge.SetActive( false );
		}

		// Cached once here for StartTutorial; it throws if Container_Focus has no child named
		// "Focus".
		focus = Container_Focus.transform.FindChild( "Focus" ).gameObject;
	}

	// Hide Hand Instantly when Respin Pop-up appears
	public void RespinPressed()
	{
		handIcon.SetActive( false );
	}

	// Hide Hand Instantly when Ruslet Button Pressed
	public void RuletStarted()
	{
		handIcon.SetActive( false );
	}

	public void EnableHand( bool enable )
	{
		handIcon.SetActive( enable );
	}

	public void SetHighlightObject( GameObject obj )
	{
		highlightObject = obj;
	}

	/// <summary>
	/// Duplicates are not filtered, so the same object added twice gets two red highlights.
	/// </summary>
	public void AddHighlightObject( GameObject obj )
	{
		highlightObjects.Add( obj );
	}

	public void ClearHighlightObjects()
	{
		// Destroys only the spawned highlight children, not the targets, then forgets both lists
		// so the next DelayRedCircles starts empty.
		foreach( GameObject obj in addedHighlightObjects )
		{
			Destroy( obj );
		}

		addedHighlightObjects.Clear();
		highlightObjects.Clear();
	}

	public void FadeOutDisable_Container()
	{
		// Fades the whole tutorial container from 1 to 0 over 0.5 s using scaled time; it leaves
		// the object active.
		TweenAlpha tween = Container_Tutorial.GetComponent< TweenAlpha >();
		tween.enabled = false;
		tween.delay = 0.0f;        
		tween.duration = 0.5f;
		tween.ignoreTimeScale = false;
		tween.from = 1.0f;
		tween.to = 0.0f;        
		tween.ResetToBeginning();
		tween.enabled = true;
	}

	/// <summary>
	/// Activates the container first, because a tween on an inactive object does not run, then
	/// fades 0 to 1 after the given delay; the duration is whatever the tween already holds.
	/// </summary>
	public void FadeInEnable_Container( float delay )
	{
		Container_Tutorial.SetActive( true );

		TweenAlpha tween = Container_Tutorial.GetComponent< TweenAlpha >();
		tween.enabled = false;		
		tween.delay = delay;
		tween.ignoreTimeScale = false;
		tween.from = 0.0f;
		tween.to = 1.0f;        
		tween.ResetToBeginning();
		tween.enabled = true;
	}


	/// <summary>
	/// Runs after RuletEnded's delay: marks the Respin1 step, frames the spin-again button and
	/// opens the dialogue with the Respin1 key, which then waits for the player.
	/// </summary>
	private IEnumerator RuletEnded_Coroutine( float waitTime )
	{
		yield return new WaitForSeconds( waitTime );

		currentTutorial = "Respin1";	


		// Focus Part
		GameObject focus = Container_Focus.transform.FindChild( "Focus" ).gameObject;

		// Scale grows from zero to (3, 0.5), a wide, flat highlight around the button.
		focus.transform.position = SpinAgainButton.transform.position;
		
		TweenScale tween = focus.GetComponent< TweenScale >();
		tween.enabled = false;        
		tween.duration = 1.0f;
		tween.from = new Vector3( 0.0f, 0.0f, 0.0f );
		tween.to = new Vector3( 3.0f, 0.5f, 0.0f );        
		tween.ResetToBeginning();
		tween.enabled = true;				

		TweenAlpha tweenAlpha = Container_Focus.GetComponent< TweenAlpha >();
		tweenAlpha.enabled = false;		
		tweenAlpha.from = 0.0f;
		tweenAlpha.to = 1.0f;        
		tweenAlpha.ResetToBeginning();
		tweenAlpha.enabled = true;

		// Dialogue Part
		Container_Dialogue.SetActive( true );
		// Each tween is disabled, reconfigured, reset and re-enabled so it replays from its start
		// instead of continuing from its old state.
		tweenAlpha = Container_Dialogue.GetComponent< TweenAlpha >();
		tweenAlpha.enabled = false;
		tweenAlpha.from = 0.0f;
		tweenAlpha.to = 1.0f;        
		tweenAlpha.ResetToBeginning();
		tweenAlpha.enabled = true;

		// Moves the dialogue box to y = -180 in local units and hides the bottom fade for this
		// step.
		Vector3 pos = Texture_Dialogue.transform.localPosition;
		Texture_Dialogue.transform.localPosition = new Vector3( pos.x, -180.0f, pos.z );
		Texture_FadeBottom.SetActive( false );

		StartDialogue( "Dialogue1_1_Fire_6_Respin1" );
	}

	public void RuletEnded()
	{
		// A coroutine cannot start on an inactive object, so nothing happens then; otherwise the
		// focus is shown at once and the dialogue comes 1.5 s later.
		if ( gameObject.activeSelf == true )
		{
			StartCoroutine( "RuletEnded_Coroutine", 1.5f );

			Container_Focus.SetActive( true );
		}
	}


	// After Pressed Collect Button

	private IEnumerator RuletEnded2_Coroutine( float waitTime )
	{
		// Same as the Respin1 coroutine but frames the collect button and starts the Respin2 key.
		yield return new WaitForSeconds( waitTime );

		currentTutorial = "Respin2";		

		// Focus Part
		GameObject focus = Container_Focus.transform.FindChild( "Focus" ).gameObject;

		focus.transform.position = CollectButton.transform.position;
	
		TweenScale tween = focus.GetComponent< TweenScale >();
		tween.enabled = false;        
		tween.duration = 1.0f;
		tween.from = new Vector3( 0.0f, 0.0f, 0.0f );
		tween.to = new Vector3( 3.0f, 0.5f, 0.0f );        
		tween.ResetToBeginning();
		tween.enabled = true;				

		TweenAlpha tweenAlpha = Container_Focus.GetComponent< TweenAlpha >();
		tweenAlpha.enabled = false;		
		tweenAlpha.from = 0.0f;
		tweenAlpha.to = 1.0f;        
		tweenAlpha.ResetToBeginning();
		tweenAlpha.enabled = true;

		// Dialogue Part
		Container_Dialogue.SetActive( true );
		tweenAlpha = Container_Dialogue.GetComponent< TweenAlpha >();
		tweenAlpha.enabled = false;
		tweenAlpha.from = 0.0f;
		tweenAlpha.to = 1.0f;        
		tweenAlpha.ResetToBeginning();
		tweenAlpha.enabled = true;

		Vector3 pos = Texture_Dialogue.transform.localPosition;
		Texture_Dialogue.transform.localPosition = new Vector3( pos.x, -180.0f, pos.z );
		Texture_FadeBottom.SetActive( false );

		StartDialogue( "Dialogue1_1_Fire_6_Respin2" );
	}

	public void RuletEnded2()
	{
		// Unlike RuletEnded, this does not check that the object is active before starting the
		// coroutine.
		StartCoroutine( "RuletEnded2_Coroutine", 1.5f );

		Container_Focus.SetActive( true );
	}

	/// <summary>
	/// Frames a fixed local spot, (197.647, 2.384766), with the focus scaling 2 to 3.5, then opens
	/// the IngredientsRoulette1 dialogue.
	/// </summary>
	private IEnumerator ShowIngredientsRoulette01( float waitTime )
	{
		yield return new WaitForSeconds( waitTime );

		GameObject focus = Container_Focus.transform.FindChild( "Focus" ).gameObject;

		focus.transform.localPosition = new Vector3( 197.647f, 2.384766f, 0.0f );
		
		TweenScale tween = focus.GetComponent< TweenScale >();
		tween.enabled = false;        
		tween.duration = 1.0f;
		tween.from = new Vector3( 2.0f, 2.0f, 2.0f );
		tween.to = new Vector3( 3.5f, 3.5f, 3.5f );        
		tween.ResetToBeginning();
		tween.enabled = true;				

		TweenAlpha tweenAlpha = Container_Focus.GetComponent< TweenAlpha >();
		tweenAlpha.enabled = false;		
		tweenAlpha.from = 0.0f;
		tweenAlpha.to = 1.0f;        
		tweenAlpha.ResetToBeginning();
		tweenAlpha.enabled = true;

		Container_Dialogue.SetActive( true );
		tweenAlpha = Container_Dialogue.GetComponent< TweenAlpha >();
		tweenAlpha.enabled = false;
		tweenAlpha.from = 0.0f;
		tweenAlpha.to = 1.0f;        
		tweenAlpha.ResetToBeginning();
		tweenAlpha.enabled = true;

		StartDialogue( "Dialogue1_1_Fire_6_IngredientsRoulette1" );		
	}

	public void IngredientsRoulette01_Start()
	{
		// The step name is set before the 1.5 s wait, so the key-and-step match in StartDialogue
		// already holds when the dialogue begins.
		currentTutorial = "IngredientsRoulette01";
		Container_Focus.SetActive( true );
		StartCoroutine( "ShowIngredientsRoulette01", 1.5f );
	}


	/// <summary>
	/// Hands the Attack1 step to the child object named "Attack1" and its Tutorial_Attack1
	/// component.
	/// </summary>
	public void Attack1_Char_Selected()
	{
		currentTutorial = "Attack1";
		GameObject tutorial = Tutorials.transform.FindChild( "Attack1" ).gameObject;		
		tutorial.GetComponent< Tutorial_Attack1 > ().CharSelected ();
	}

	/// <summary>
	/// Frames a fixed local spot, (197.647, 297.558), scaling 1 to 2, then opens the ClearScore1
	/// dialogue.
	/// </summary>
	private IEnumerator ShowClearScore_Tutorial( float waitTime )
	{
		yield return new WaitForSeconds( waitTime );

		GameObject focus = Container_Focus.transform.FindChild( "Focus" ).gameObject;

		focus.transform.localPosition = new Vector3( 197.647f, 297.558f, 0.0f );
		
		TweenScale tween = focus.GetComponent< TweenScale >();
		tween.enabled = false;        
		tween.duration = 1.0f;
		tween.from = new Vector3( 1.0f, 1.0f, 1.0f );
		tween.to = new Vector3( 2.0f, 2.0f, 2.0f );        
		tween.ResetToBeginning();
		tween.enabled = true;				

		TweenAlpha tweenAlpha = Container_Focus.GetComponent< TweenAlpha >();
		tweenAlpha.enabled = false;		
		tweenAlpha.from = 0.0f;
		tweenAlpha.to = 1.0f;        
		tweenAlpha.ResetToBeginning();
		tweenAlpha.enabled = true;

		Container_Dialogue.SetActive( true );
		tweenAlpha = Container_Dialogue.GetComponent< TweenAlpha >();
		tweenAlpha.enabled = false;
		tweenAlpha.from = 0.0f;
		tweenAlpha.to = 1.0f;        
		tweenAlpha.ResetToBeginning();
		tweenAlpha.enabled = true;

		StartDialogue( "Dialogue1_1_Fire_5_ClearScore1" );
	}

	public void ClearScore_LevelFinish()
	{
		// The focus container and step name are set even when the object is inactive; only the
		// delayed dialogue is skipped then.
		Container_Focus.SetActive( true );
		currentTutorial = "ClearScore1";
		if ( gameObject.activeSelf == true )
			StartCoroutine( "ShowClearScore_Tutorial", 1.5f );
	}

	// Tutorial 4 - Stamina
	public void StaminaShown()
	{
		// Only records the step; the Stamina1 dialogue key must be started from elsewhere for
		// StartDialogue's Stamina1 branch to match.
		currentTutorial = "Stamina1";		
	}

	// Tutorial 6 - FriendSelection
	
	public void Enable_TutorialIntro( bool enable )
	{
		// Looks up Panel_Tutorial/Tutorial_Intro under the tutorial container and throws if either
		// child is missing.
		GameObject obj = Container_Tutorial.transform.FindChild( "Panel_Tutorial" ).FindChild( "Tutorial_Intro" ).gameObject;
		obj.SetActive( enable );
	}

	private IEnumerator DelayRedCircles( float waitTime )
	{
		// Waits first, then loads the "Prefabs/RedHighlight" resource once per target and adds an
		// instance as a child of that target.
		yield return new WaitForSeconds( waitTime );

		foreach( GameObject obj in highlightObjects )
		{
			GameObject addedObj = NGUITools.AddChild( obj, (GameObject)Resources.Load( "Prefabs/RedHighlight" ) );
			addedHighlightObjects.Add( addedObj );
		}
	}

	/// <summary>
	/// Entry point for steps that start from outside the dialogue chain. It restores the focus
	/// alpha, which earlier fade-outs leave at 0, fades the container in after 1 s, does per-key
	/// setup and then hands the key to StartDialogue.
	/// </summary>
	public void StartTutorial( string dialogue )
	{
		Container_Focus.GetComponent< UIWidget >().alpha = 1.0f;
		Container_Focus.SetActive( true );

		FadeInEnable_Container( 1.0f );

		if ( dialogue == "Dialogue1_1_Fire_8_FriendSelection1" )
		{
			// FriendSelection1 centres the focus on highlightObject and hides the "Asadra"
			// portrait under RightChars. It also forces the dialogue panel to full alpha without
			// tweening.
			EnableHand( false );

			// Find The Asadra Scroll Image

			Transform parent = highlightObject.transform.parent;
			// The highlight object is briefly moved under "UI Root" to read its position, then put
			// back under its original parent.
			highlightObject.transform.parent = GameObject.Find( "UI Root" ).transform;
    
			focus.transform.position = highlightObject.transform.position;

			highlightObject.transform.parent = parent;

			RightChars.transform.FindChild( "Asadra" ).gameObject.SetActive( false );
			
			Container_Dialogue.GetComponent<TweenAlpha>().enabled = false;
			Container_Dialogue.GetComponent<UIWidget>().alpha = 1.0f;
			Container_Dialogue.SetActive( true );

			currentTutorial = "FriendSelection1";
		}

		if( dialogue == "Dialogue1_2_Fire_1_Elements1" )
		{
			// Elements1 shows no focus; after 1 s DelayRedCircles marks every registered highlight
			// target.
			Container_Focus.SetActive( false );
			Texture_Dialogue.SetActive( true );

			StartCoroutine( "DelayRedCircles", 1.0f );


			Container_Dialogue.GetComponent<TweenAlpha>().enabled = false;
			Container_Dialogue.GetComponent<UIWidget>().alpha = 1.0f;
			Container_Dialogue.SetActive( true );

			currentTutorial = "Elements1";
		}

		if( dialogue == "Dialogue1_2_Fire_1_Elements2" )
		{
			// Elements2 and LongPressMenu1 only hide the hand and focus and show the panel at
			// once; their hand placement happens in StartDialogue after their text.
			EnableHand( false );

			Container_Focus.SetActive( false );
			Texture_Dialogue.SetActive( true );
			
			Container_Dialogue.GetComponent<TweenAlpha>().enabled = false;
			Container_Dialogue.GetComponent<UIWidget>().alpha = 1.0f;
			Container_Dialogue.SetActive( true );

			currentTutorial = "Elements2";
		}

		if( dialogue == "Dialogue1_2_Fire_2_LongPressMenu1" )
		{
			EnableHand( false );

			Container_Focus.SetActive( false );
			Texture_Dialogue.SetActive( true );

			Container_Dialogue.GetComponent<TweenAlpha>().enabled = false;
			Container_Dialogue.GetComponent<UIWidget>().alpha = 1.0f;
			Container_Dialogue.SetActive( true );

			currentTutorial = "LongPressMenu1";
		}

		StartDialogue( dialogue );
	}

	// Tutorials
	public void HitPointBar_Show( Vector3 position )
	{
		// Delegates the bar display to the "HitPoint" child, then fades the dialogue in and starts
		// the HitPointBar1 key.
		GameObject tutorial = Tutorials.transform.FindChild( "HitPoint" ).gameObject;		
		tutorial.GetComponent< Tutorial_HitPoint > ().HitPointBar_Show( position );

		TweenAlpha tween = Container_Dialogue.GetComponent<TweenAlpha>();
		tween.enabled = false;
		tween.from = 0.0f;
		tween.to = 1.0f;
		tween.ResetToBeginning();
		tween.enabled = true;

		// Previous character is now default depth
		previousChar.GetComponent<UITexture>().depth = 49;

		// From and to are equal, so this tween only holds the focus at scale (1, 0.5).
		GameObject focus = Container_Focus.transform.FindChild( "Focus" ).gameObject;

		TweenScale tweenscale = focus.GetComponent< TweenScale >();
		tweenscale.enabled = false;        
		tweenscale.duration = 1.0f;
		tweenscale.from = new Vector3( 1.0f, 0.5f, 0.0f );
		tweenscale.to = new Vector3( 1.0f, 0.5f, 0.0f );        
		tweenscale.ResetToBeginning();
		tweenscale.enabled = true;

		currentTutorial = "HitPointBar1";

		// Requires previousChar to be set by an earlier line, since its depth is reset above
		// without a null check.
		StartDialogue( "Dialogue1_1_Fire_3_HitPointBar1" );
	}

	/// <summary>
	/// Deactivates the object after waitTime, used to switch off containers once their fade-out
	/// should be over.
	/// </summary>
	private IEnumerator DisableWhenFinish( GameObject gameobject, float waitTime )
	{
		yield return new WaitForSeconds(waitTime);

		gameobject.SetActive( false );
	}

	/// <summary>
	/// True while a TypewriterEffect is still revealing the current line; a press then finishes the
	/// text instead of advancing.
	/// </summary>
	bool bTextAnimating = false;

	/// <summary>
	/// Typewriter finish callback, also called directly for lines with no text. It keeps the chain
	/// going with a 1.5 s NextDialogue unless the last key is one of the listed step keys; those
	/// wait for game events.
	/// </summary>
	void textAnimFinish()
	{
		bTextAnimating = false;

		//These dialogue tutorials wait instead of continuing
		if ( prevDialogueKey != "Dialogue1_1_Fire_3_HitPointBar1" 
		    && prevDialogueKey != "Dialogue1_1_Fire_4_SpeedBar1" 
		    && prevDialogueKey != "Dialogue1_1_Fire_5_ClearScore1"
		    && prevDialogueKey != "Dialogue1_1_Fire_6_IngredientsRoulette1"
		    && prevDialogueKey != "Dialogue1_1_Fire_6_Respin1"
		    && prevDialogueKey != "Dialogue1_1_Fire_6_Respin2"
		    && prevDialogueKey != "Dialogue1_1_Fire_7_Stamina1"
		    && prevDialogueKey != "Dialogue1_1_Fire_7_Quest1"
		    && prevDialogueKey != "Dialogue1_1_Fire_8_FriendSelection1"
		    && prevDialogueKey != "Dialogue1_2_Fire_1_Elements1" 
		    && prevDialogueKey != "Dialogue1_2_Fire_1_Elements2" 
		    && prevDialogueKey != "Dialogue1_2_Fire_2_LongPressMenu1" 
		    )
		{
			StartCoroutine( "NextDialogue", 1.5f );
		}
	}

	public void NextDialogue_Pressed()
	{
		// When no text is animating, a pending automatic advance is stopped and replaced by an
		// immediate one. Otherwise the press only completes the current line's text.
		if ( bTextAnimating == false )
		{
			StopCoroutine( "NextDialogue" );
			StartCoroutine( "NextDialogue", 0.0f );
		}
		else
		{
			bTextAnimating = false;
			labelText.GetComponent<TypewriterEffect>().Finish();
		}
	}

	/// <summary>
	/// Central step: resolves the key, handles step transitions, then shows one localized line. A
	/// null argument builds the next start key from the current map and ctrDialogue.
	/// </summary>
	public void StartDialogue( string dialogueString )
	{
		// Makes sure the button, this object, the dialogue container and the dialogue texture are
		// active before any tween or coroutine runs below.
		if ( NextDialogueButton.activeSelf == false )
			NextDialogueButton.SetActive( true );

		if ( gameObject.activeSelf == false )
			gameObject.SetActive( true );

		if ( Container_Dialogue.activeSelf == false )
			Container_Dialogue.SetActive( true );

		player = GameObject.Find( "Player" ).GetComponent< Player >();

		CBaseMap cBaseMap = player.getCurrentMap().cBaseMap;

		if ( Texture_Dialogue.activeSelf == false )
			Texture_Dialogue.SetActive( true );

		// Without a current map, a default of world 1, area 1, element type 1 and map 1 is used,
		// so keys resolve as "Fire".
		if ( cBaseMap == null )
		{
			cBaseMap = new CBaseMap();
			cBaseMap.world = 1;
			cBaseMap.area = 1;
			cBaseMap.elementType = 1;
			cBaseMap.map = 1;
		}

		// Element types other than 1 to 4 leave the element empty: world 1, area 1, map 2 and
		// counter 3 give "Dialogue1_1__2_Start3".
		string element = string.Empty;
		if ( cBaseMap.elementType == 1 ) element = "Fire";
		else if ( cBaseMap.elementType == 2 ) element = "Water";
		else if ( cBaseMap.elementType == 3 ) element = "Life";
		else if ( cBaseMap.elementType == 4 ) element = "Stone";

		string stringTextKey = string.Empty;
		// Example with a null key: world 1, area 1, Fire, map 1 and ctrDialogue 5 give
		// "Dialogue1_1_Fire_1_Start5".
		if ( dialogueString == null )
			stringTextKey = "Dialogue" + cBaseMap.world + "_" + cBaseMap.area + "_" + element + "_" + cBaseMap.map + "_Start" + ctrDialogue;
		else
			stringTextKey = dialogueString;

		Tools.General.DebugLog ("PREV -" + prevDialogueKey + " NOW -" + stringTextKey );
		Tools.General.DebugLog ("currentTutorial "+currentTutorial);

		// Redirects the start sequence at index 16 into the Attack1 key, and forces the line after
		// HitPointBar1 to be SpeedBar1 whatever key was passed.
		if ( stringTextKey == "Dialogue1_1_Fire_1_Start16" )
			stringTextKey = "Dialogue1_1_Fire_2_Attack1";
		
		if ( prevDialogueKey == "Dialogue1_1_Fire_3_HitPointBar1" )
			stringTextKey = "Dialogue1_1_Fire_4_SpeedBar1";
		
		// Each pair is the last line of a step (prevDialogueKey) seen again while that step is
		// still current. On a match, the dialogue and focus fade 1 to 0 and both are deactivated
		// once the focus tween's delay plus duration has passed. The HitPoint step ends on its
		// SpeedBar1 line.
		if ( ( prevDialogueKey == "Dialogue1_1_Fire_4_SpeedBar1" && currentTutorial == "HitPointBar1" )
		    || ( prevDialogueKey == "Dialogue1_1_Fire_5_ClearScore1" && currentTutorial == "ClearScore1" )
		    || ( prevDialogueKey == "Dialogue1_1_Fire_6_IngredientsRoulette1" && currentTutorial == "IngredientsRoulette01" )
		    || ( prevDialogueKey == "Dialogue1_1_Fire_6_Respin1" && currentTutorial == "Respin1" )
		    || ( prevDialogueKey == "Dialogue1_1_Fire_6_Respin2" && currentTutorial == "Respin2" )
		    || ( prevDialogueKey == "Dialogue1_1_Fire_7_Stamina1" && currentTutorial == "Stamina1" )
		    || ( prevDialogueKey == "Dialogue1_1_Fire_7_Quest1" && currentTutorial == "Quest1" )
		    || ( prevDialogueKey == "Dialogue1_1_Fire_8_FriendSelection1" && currentTutorial == "FriendSelection1" )
		    || ( prevDialogueKey == "Dialogue1_2_Fire_1_Elements1" && currentTutorial == "Elements1" )
		    || ( prevDialogueKey == "Dialogue1_2_Fire_1_Elements2" && currentTutorial == "Elements2" )
		    || ( prevDialogueKey == "Dialogue1_2_Fire_2_LongPressMenu1" && currentTutorial == "LongPressMenu1" )
		    )
		{			
			TweenAlpha tweenAlpha = Container_Dialogue.GetComponent< TweenAlpha >();
			tweenAlpha.enabled = false;		
			tweenAlpha.from = 1.0f;
			tweenAlpha.to = 0.0f;        
			tweenAlpha.ResetToBeginning();
			tweenAlpha.enabled = true;

			// Previous character is now default depth
			if ( previousChar != null )
				previousChar.GetComponent<UITexture>().depth = 49;

			tweenAlpha = Container_Focus.GetComponent< TweenAlpha >();
			tweenAlpha.enabled = false;		
			tweenAlpha.from = 1.0f;
			tweenAlpha.to = 0.0f;        
			tweenAlpha.ResetToBeginning();
			tweenAlpha.enabled = true;			

			StartCoroutine( DisableWhenFinish( Container_Dialogue, tweenAlpha.delay + tweenAlpha.duration ) );			
			StartCoroutine( DisableWhenFinish( Container_Focus, tweenAlpha.delay + tweenAlpha.duration ) );			
		}

		// Sends the hand along a fixed vertical path from y 143 to y -77.81 at x 306.3 in local
		// units.
		if ( prevDialogueKey == "Dialogue1_1_Fire_6_IngredientsRoulette1" && currentTutorial == "IngredientsRoulette01" )
		{
			TweenPosition tweenPosition = handIcon.GetComponent< TweenPosition >();
			tweenPosition.enabled = false;		
			tweenPosition.from = new Vector3( 306.3f, 143.0f );
			tweenPosition.to = new Vector3( 306.3f, -77.81f );        
			tweenPosition.ResetToBeginning();
			tweenPosition.enabled = true;

			handIcon.SetActive( true );
		}

		// Points the hand at the spin-again button, moved 40 local units right and rotated 110
		// degrees about z, with a small 0.5 to 0.55 pulse.
		if ( prevDialogueKey == "Dialogue1_1_Fire_6_Respin1" && currentTutorial == "Respin1" )
		{
			TweenPosition tweenPosition = handIcon.GetComponent< TweenPosition >();
			tweenPosition.enabled = false;
			handIcon.transform.position = SpinAgainButton.transform.position;

			TweenScale tweenscale = handIcon.GetComponent< TweenScale >();
			tweenscale.enabled = false;        
			tweenscale.duration = 1.0f;
			tweenscale.from = new Vector3( 0.5f, 0.5f );
			tweenscale.to = new Vector3( 0.55f, 0.55f );        
			tweenscale.ResetToBeginning();
			tweenscale.enabled = true;

			Vector3 pos = handIcon.transform.localPosition;
			pos.x += 40.0f;
			handIcon.transform.localPosition = pos;
			handIcon.transform.eulerAngles = new Vector3( 0.0f, 0.0f, 110.0f );

			handIcon.SetActive( true );
		}

		// Reached when RuletEnded2 starts Respin2 while the last line is still Respin1. It moves
		// the hand to the collect button, then carries on below to show the Respin2 line.
		if ( prevDialogueKey == "Dialogue1_1_Fire_6_Respin1" && currentTutorial == "Respin2" )
		{
			TweenPosition tweenPosition = handIcon.GetComponent< TweenPosition >();
			tweenPosition.enabled = false;
			handIcon.transform.position = CollectButton.transform.position;

			Vector3 pos = handIcon.transform.localPosition;
			pos.x += 40.0f;
			handIcon.transform.localPosition = pos;

			TweenScale tweenscale = handIcon.GetComponent< TweenScale >();
			tweenscale.enabled = false;        
			tweenscale.from = new Vector3( 0.5f, 0.5f );
			tweenscale.to = new Vector3( 0.55f, 0.55f );        
			tweenscale.ResetToBeginning();
			tweenscale.enabled = true;

			handIcon.SetActive( true );
		}

		// Ends Stamina1 by hiding the text box and fading the container in after 1.5 s. ShowMap2
		// runs when the focus alpha tween next finishes; no line is shown.
		if ( prevDialogueKey == "Dialogue1_1_Fire_7_Stamina1" && currentTutorial == "Stamina1" )
		{
			Texture_Dialogue.SetActive( false );

			FadeInEnable_Container( 1.5f );

			TweenAlpha tween = Container_Focus.GetComponent< TweenAlpha >();			
			tween.SetOnFinished( new EventDelegate( ShowMap2 ) );
			return;
		}

		// Places the hand on the last object tagged "TutorialItem" and named "0"; with none found,
		// the hand keeps its old position.
		if ( prevDialogueKey == "Dialogue1_1_Fire_7_Quest1" && currentTutorial == "Quest1" )
		{
			handIcon.SetActive( true );

			GameObject[] items = GameObject.FindGameObjectsWithTag( "TutorialItem" );

			foreach( GameObject item in items )
			{
				if ( item.name == "0" )
				{
					Vector3 pos = item.transform.position;
					handIcon.transform.position = pos;
				}
			}
			return;
		}

		if ( prevDialogueKey == "Dialogue1_1_Fire_8_FriendSelection1" && currentTutorial == "FriendSelection1" )
		{
			handIcon.SetActive( true );

			Transform parent = highlightObject.transform.parent;
			highlightObject.transform.parent = GameObject.Find( "UI Root" ).transform;
    
			handIcon.transform.position = highlightObject.transform.position;

			highlightObject.transform.parent = parent;
			return;
		}

		// Hand loops between points 1 world unit above the first "Ally" and the first "Enemy"
		// found. If either tag has no object, that point stays at the world origin.
		if ( prevDialogueKey == "Dialogue1_2_Fire_1_Elements1" && currentTutorial == "Elements1" )
		{
			Vector3 pos = Vector3.zero;
			Vector3 pos2 = Vector3.zero;

			GameObject[] characters = GameObject.FindGameObjectsWithTag( "Ally" );

			for ( int ctrChar = 0; ctrChar < characters.Length; ctrChar++ )
			{
				if ( ctrChar == 0 )
				{
					GameObject character = characters[ ctrChar ];
					pos = character.transform.position;
					pos.y += 1;
				}
			}

			characters = GameObject.FindGameObjectsWithTag( "Enemy" );

			for ( int ctrChar = 0; ctrChar < characters.Length; ctrChar++ )
			{
				if ( ctrChar == 0 )
				{
					GameObject character = characters[ ctrChar ];
					pos2 = character.transform.position;
					pos2.y += 1;
				}
			}


			UIRoot root = GameObject.Find( "UI Root" ).GetComponent< UIRoot >();

			Vector3 pt = Camera.main.WorldToScreenPoint( pos );
			// World to UI conversion: scale screen pixels to the UIRoot manual size, then shift to
			// a centred origin. Example: UI size 1280x720, screen 640x360 (factor 2), screen point
			// (480, 90) becomes (960, 180), minus (640, 360), giving (320, -180).
			float pixelDifX = ( float )root.manualWidth / ( float )Screen.width;
			float pixelDifY = ( float )root.manualHeight / ( float )Screen.height;
			pt.x *= pixelDifX;
			pt.y *= pixelDifY;
			pt.x -= ( Screen.width * 0.5f ) * pixelDifX;
			pt.y -= ( Screen.height * 0.5f ) * pixelDifY;


			Vector3 pt2 = Camera.main.WorldToScreenPoint( pos2 );
			pixelDifX = ( float )root.manualWidth / ( float )Screen.width;
			pixelDifY = ( float )root.manualHeight / ( float )Screen.height;
			pt2.x *= pixelDifX;
			pt2.y *= pixelDifY;
			pt2.x -= ( Screen.width * 0.5f ) * pixelDifX;
			pt2.y -= ( Screen.height * 0.5f ) * pixelDifY;

			TweenPosition tweenPosition = handIcon.GetComponent< TweenPosition >();
			tweenPosition.enabled = false;		
			tweenPosition.delay = 0;
			tweenPosition.from = pt;
			tweenPosition.to = pt2;     
			// Loop style makes the hand keep travelling from the ally point to the enemy point.
			tweenPosition.style = UITweener.Style.Loop;
			tweenPosition.ResetToBeginning();
			tweenPosition.enabled = true;

			handIcon.SetActive( true );
			return;
		}

		if ( prevDialogueKey == "Dialogue1_2_Fire_1_Elements2" && currentTutorial == "Elements2" )
		{
			// Elements2 leads straight into the LongPressMenu1 step without showing another line.
			StartTutorial( "Dialogue1_2_Fire_2_LongPressMenu1" );
			return;
		}

		if ( prevDialogueKey == "Dialogue1_2_Fire_2_LongPressMenu1" && currentTutorial == "LongPressMenu1" )
		{
			Vector3 pos = Vector3.zero;

			// Uses the second "Ally" found (index 1); with fewer than two allies the hand goes to
			// the screen position of the world origin.
			GameObject[] characters = GameObject.FindGameObjectsWithTag( "Ally" );

			for ( int ctrChar = 0; ctrChar < characters.Length; ctrChar++ )
			{
				if ( ctrChar == 1 )
				{
					GameObject character = characters[ ctrChar ];
					pos = character.transform.position;
					pos.y += 1;
				}
			}

			UIRoot root = GameObject.Find( "UI Root" ).GetComponent< UIRoot >();

			Vector3 pt = Camera.main.WorldToScreenPoint( pos );
			float pixelDifX = ( float )root.manualWidth / ( float )Screen.width;
			float pixelDifY = ( float )root.manualHeight / ( float )Screen.height;
			pt.x *= pixelDifX;
			pt.y *= pixelDifY;
			pt.x -= ( Screen.width * 0.5f ) * pixelDifX;
			pt.y -= ( Screen.height * 0.5f ) * pixelDifY;
			
			handIcon.SetActive( true );
			handIcon.transform.localPosition = pt;
			return;
		}

		// Keys from here on are plain lines; the localization manager maps the key to a
		// '_'-separated line.
		string dialogue = player.localizationManager.GetDialogueString( stringTextKey );

		// Start of Level Summary
		if ( stringTextKey == "Dialogue1_1_Fire_1_Start18" )
		{
			// The level-summary key starts the Attack1 tutorial, places allies and enemies for it
			// and hides all portraits after 1 s. It returns before prevDialogueKey is updated.
			GameObject tutorial = Tutorials.transform.FindChild( "Attack1" ).gameObject;		
			tutorial.GetComponent< Tutorial_Attack1 > ().Begin ();

			Container_Dialogue.GetComponent< TweenAlpha >().PlayForward();

			spawner.GetComponent< Battle_Spawner >().PositionAllyEnemy_Tutorial();

			StartCoroutine( "DisableCharacters", 1.0f );
			return;
		}

		// A missing line ends the chain here: no text, no portrait change and no further automatic
		// advance.
		if ( dialogue == null )
			return;

		// Line format is owner_side_position_stay, optionally preceded by the text; any other part
		// count leaves all fields empty and no portrait is shown.
		string[] split = dialogue.Split( '_' );
		
		string prefixStr = string.Empty;
		string ownerStr = string.Empty;
		string sideStr = string.Empty;
		string positionStr = string.Empty;
		string stayStr = string.Empty;

		// Four parts mean no text: the label is cleared and the finish handler runs at once.
		// prevDialogueKey still holds the earlier key at that point.
		if ( split.Length == 4 )
		{
			ownerStr = split[ 0 ];
			sideStr = split[ 1 ];
			positionStr = split[ 2 ];
			stayStr = split[ 3 ];

			labelText.GetComponent< UILabel >().text = string.Empty;

			textAnimFinish();
		}

		if ( split.Length == 5 )
		{
			prefixStr = split[ 0 ];
			ownerStr = split[ 1 ];
			sideStr = split[ 2 ];
			positionStr = split[ 3 ];
			stayStr = split[ 4 ];

			// The old TypewriterEffect is destroyed and a fresh one added so the new text reveals
			// from the start at three times the component's default speed. Its finish callback is
			// wired to textAnimFinish.
			labelText.SetActive( false );
			labelText.GetComponent< UILabel >().text = prefixStr;
			Destroy( labelText.GetComponent< TypewriterEffect >() );
			TypewriterEffect typeWriter = labelText.AddComponent< TypewriterEffect >();
			typeWriter.charsPerSecond *= 3;
			EventDelegate.Set( typeWriter.onFinished, textAnimFinish );
			bTextAnimating = true;
			labelText.SetActive( true );
		}

		// Recorded only after parsing, so the step checks above always compare against the line
		// shown before this one.
		prevDialogueKey = stringTextKey;

		// Stage 1 -> Determine Character Lists ( Left / Right )

		GameObject listOfChars = null;

		// Grey Out Previous Character
		if ( previousChar )
		{
			// Change to default depth when just jut came out before
			if ( previousChar.name != ownerStr && prev_stayStr == "Stay" )
			{
				// A different new speaker after a "Stay" line: the old portrait's tween is
				// replayed from its start and its depth drops back to 49.
				TweenAlpha tweenAlpha = previousChar.GetComponent< TweenAlpha >();
				tweenAlpha.enabled = false;		
				tweenAlpha.PlayForward();
				tweenAlpha.ResetToBeginning();
				tweenAlpha.enabled = true;

				// Previous character is now default depth
				previousChar.GetComponent<UITexture>().depth = 49;
			}

			// It is fade animation
			if ( prev_stayStr == "Fade" )
			{			
				// A "Fade" line always fades its speaker 1 to 0 over 0.5 s on the next line, even
				// when the same owner speaks again.
				TweenAlpha tweenAlpha = previousChar.GetComponent< TweenAlpha >();
				tweenAlpha.enabled = false;		
				tweenAlpha.from = 1.0f;
				tweenAlpha.duration = 0.5f;
				tweenAlpha.to = 0.0f;        
				tweenAlpha.ResetToBeginning();
				tweenAlpha.enabled = true;
				tweenAlpha.PlayForward();

				// Previous character is now default depth
				previousChar.GetComponent<UITexture>().depth = 49;
			}
		}

		// Side must be "Left" or "Right" for any known owner below, otherwise the child lookup
		// runs on a null list.
		if ( sideStr == "Left" )
			listOfChars = LeftChars;

		if ( sideStr == "Right" )
			listOfChars = RightChars;

		//-----------------------------------------------
		
		// Now Show Same character next to same character animation, 
		// Find whether animate or not

		bool sameChar = false;
		
		// Same speaker twice in a row skips the fade-in so the portrait does not flicker.
		if ( previousChar && previousChar.name == ownerStr )
			sameChar = true;

		// Each owner block below shows the portrait, fades it in with a reverse play when the
		// speaker is new, puts it on depth 51 and detaches its anchors so the position set here
		// sticks.
		if ( ownerStr == "Hollgram" )
		{
			GameObject hollGram = listOfChars.transform.FindChild( ownerStr ).gameObject;
			hollGram.SetActive( true );

			if ( sameChar == false )
			{
				TweenAlpha tween = hollGram.GetComponent< TweenAlpha >();
				tween.enabled = false;				
				tween.PlayReverse();
				tween.ResetToBeginning();
				tween.enabled = true;
			}
			
			// This character will be bigger than others
			hollGram.GetComponent<UITexture>().depth = 51;
			// Anchors are cleared so the manual local x below is not overridden by anchoring.
			hollGram.GetComponent<UITexture>().ResetAndUpdateAnchors();
			hollGram.GetComponent<UITexture>().SetAnchor( ( GameObject )null );
			

			// Position
			Vector3 pos = hollGram.transform.localPosition;		
			
			// Position must parse as an integer; each step moves the portrait 100 units toward the
			// centre. Example: Left position 2 gives -366 + 200 = -166, Right gives 166.
			if ( sideStr == "Left" )
				pos.x = -366 + ( 100 * int.Parse( positionStr ) );		

			if ( sideStr == "Right" )
				pos.x = 366 - ( 100 * int.Parse( positionStr ) );	

			hollGram.transform.localPosition = pos;

			previousChar = hollGram;
		}

		if ( ownerStr == "Ethraban" )
		{
			GameObject Ethraban = listOfChars.transform.FindChild( ownerStr ).gameObject;
			Ethraban.SetActive( true );
			
			if ( sameChar == false )
			{
				TweenAlpha tween = Ethraban.GetComponent< TweenAlpha >();
				tween.enabled = false;				
				tween.PlayReverse();
				tween.ResetToBeginning();
				tween.enabled = true;
			}

			// This character will be bigger than others
			Ethraban.GetComponent<UITexture>().depth = 51;
			Ethraban.GetComponent<UITexture>().ResetAndUpdateAnchors();
			Ethraban.GetComponent<UITexture>().SetAnchor( ( GameObject )null );

			// Position
			Vector3 pos = Ethraban.transform.localPosition;		
			
			// Same layout with a base of 323.088 and 50 units per position step.
			if ( sideStr == "Left" )
				pos.x = -323.088f + ( 50 * int.Parse( positionStr ) );		

			if ( sideStr == "Right" )
				pos.x = 323.088f - ( 50 * int.Parse( positionStr ) );	

			Ethraban.transform.localPosition = pos;

			previousChar = Ethraban;
		}

		if ( ownerStr == "Rogue" )
		{
			GameObject Rogue = listOfChars.transform.FindChild( ownerStr ).gameObject;
			Rogue.SetActive( true );
			
			if ( sameChar == false )
			{
				TweenAlpha tween = Rogue.GetComponent< TweenAlpha >();
				tween.enabled = false;				
				tween.PlayReverse();
				tween.ResetToBeginning();
				tween.enabled = true;
			}

			// This character will be bigger than others
			Rogue.GetComponent<UITexture>().depth = 51;
			Rogue.GetComponent<UITexture>().ResetAndUpdateAnchors();
			Rogue.GetComponent<UITexture>().SetAnchor( ( GameObject )null );

			// Position
			Vector3 pos = Rogue.transform.localPosition;		
			
			// Same layout with a base of 411.088 and 150 units per position step.
			if ( sideStr == "Left" )
				pos.x = -411.088f + ( 150 * int.Parse( positionStr ) );		

			if ( sideStr == "Right" )
				pos.x = 411.088f - ( 150 * int.Parse( positionStr ) );	

			Rogue.transform.localPosition = pos;

			previousChar = Rogue;
		}

		if ( ownerStr == "Asadra" )
		{
			GameObject Asadra = listOfChars.transform.FindChild( ownerStr ).gameObject;
			Asadra.SetActive( true );
			
			if ( sameChar == false )
			{
				TweenAlpha tween = Asadra.GetComponent< TweenAlpha >();
				tween.enabled = false;				
				tween.PlayReverse();
				tween.ResetToBeginning();
				tween.enabled = true;
			}

			// This character will be bigger than others
			Asadra.GetComponent<UITexture>().depth = 51;
			Asadra.GetComponent<UITexture>().ResetAndUpdateAnchors();
			Asadra.GetComponent<UITexture>().SetAnchor( ( GameObject )null );

			// Position
			Vector3 pos = Asadra.transform.localPosition;		
			
			// Same layout with a base of 382 and 50 units per position step.
			if ( sideStr == "Left" )
				pos.x = -382.0f + ( 50 * int.Parse( positionStr ) );		

			if ( sideStr == "Right" )
				pos.x = 382.0f - ( 50 * int.Parse( positionStr ) );	

			Asadra.transform.localPosition = pos;

			previousChar = Asadra;
		}


		// Stored for the next call, which uses prev_stayStr to dismiss this speaker.
		prev_dialogueStr = prefixStr;
		prev_ownerStr = ownerStr;
		prev_sideStr = sideStr;
		prev_positionStr = positionStr;
		prev_stayStr = stayStr;
	}

	// Tutorial 5 - Quest
	private IEnumerator ShowMap2_Coroutine( float waitTime )
	{
		// Runs 0.5 s after ShowMap2. It fades the container in without delay, then for the
		// tutorial item named "0" frames it with a focus scaling 0 to (4, 2) and starts the Quest1
		// dialogue.
		yield return new WaitForSeconds( waitTime );
				
		Texture_Dialogue.SetActive( true );
		Container_Focus.SetActive( true );
		FadeInEnable_Container( 0.0f );

		GameObject focus = Container_Focus.transform.FindChild( "Focus" ).gameObject;

		GameObject[] items = GameObject.FindGameObjectsWithTag( "TutorialItem" );

		foreach( GameObject item in items )
		{
			if ( item.name == "0" )
			{
				Vector3 pos = item.transform.position;
				focus.transform.position = pos;
				
				TweenScale tweenscale = focus.GetComponent< TweenScale >();
				tweenscale.enabled = false;        
				tweenscale.duration = 1.0f;
				tweenscale.from = new Vector3( 0.0f, 0.0f, 0.0f );
				tweenscale.to = new Vector3( 4.0f, 2.0f, 0.0f );        
				tweenscale.ResetToBeginning();
				tweenscale.enabled = true;				

				TweenAlpha tweenAlpha = Container_Focus.GetComponent< TweenAlpha >();
				tweenAlpha.enabled = false;		
				tweenAlpha.from = 0.0f;
				tweenAlpha.to = 1.0f;        
				tweenAlpha.ResetToBeginning();
				tweenAlpha.enabled = true;
				
				Container_Dialogue.SetActive( true );
				tweenAlpha = Container_Dialogue.GetComponent< TweenAlpha >();
				tweenAlpha.enabled = false;
				tweenAlpha.from = 0.0f;
				tweenAlpha.to = 1.0f;        
				tweenAlpha.ResetToBeginning();
				tweenAlpha.enabled = true;

				currentTutorial = "Quest1";
				// If several tagged items are named "0", each one starts the dialogue again in
				// turn.
				StartDialogue( "Dialogue1_1_Fire_7_Quest1" );
			}
		}
	}

	/// <summary>
	/// Focus tween finish handler registered by the Stamina1 step; it unregisters itself so the
	/// Quest1 focus fade-in does not call it again.
	/// </summary>
	private void ShowMap2()
	{
		StartCoroutine( "ShowMap2_Coroutine", 0.5f );

		TweenAlpha tween = Container_Focus.GetComponent< TweenAlpha >();
		tween.RemoveOnFinished( new EventDelegate( ShowMap2 ) );
	}

	/// <summary>
	/// Hides every direct child of both portrait lists once the level-summary dialogue has faded.
	/// </summary>
	private IEnumerator DisableCharacters( float waitTime )
	{
		yield return new WaitForSeconds( waitTime );

		for ( int i = 0; i < LeftChars.transform.childCount; i++ )
		{
			GameObject child = LeftChars.transform.GetChild( i ).gameObject;
			child.SetActive( false );
		}

		for ( int i = 0; i < RightChars.transform.childCount; i++ )
		{
			GameObject child = RightChars.transform.GetChild( i ).gameObject;
			child.SetActive( false );
		}
	}

	/// <summary>
	/// Advancing the counter before the null-key call is what makes the next "..._StartN" key be
	/// built.
	/// </summary>
	private IEnumerator NextDialogue( float waitTime )
	{
		yield return new WaitForSeconds( waitTime );

		ctrDialogue++;

		StartDialogue( null );		
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
