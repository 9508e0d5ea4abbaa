/*
 * Runs a staged, guided tutorial as one persistent component that outlives scene loads. It keeps a
 * flag for each stage and reacts in two ways: to scene loads, through OnLevelWasLoaded, and to
 * calls from battle and menu scripts, through its public handlers. It draws dialogue boxes whose
 * text comes from localization keys. It also places arrows, a focus rectangle, and a looping hand
 * pointer that leaves a trail of circles. UpdateLabelText records the key of the shown line in
 * currentKeyDialogue. NextPressed, bound to the dialogue's next button by ShowDialogue, branches
 * on that key to move on. Finished stages clear their flag, set the next one, and write a
 * "Finished" entry under the stage's name.
 */
using UnityEngine;
using System.Collections;
using GARNOREN.MotM;

public class TutorialManager : MonoBehaviour {
	#region Variables
	#region Public
	public bool bTutorial_Enabled = true;
	/// <summary>
	/// Stage flags. Finishing a stage clears its own flag and sets the next one. OnLevelWasLoaded
	/// checks the flags from the third stage onward when scene index 2 loads, and resumes whichever
	/// ones are set.
	/// </summary>
	public bool bTutorial1_Battle;
	public bool bTutorial2_Quest;
	public bool bTutorial3_Battle2;
	public bool bTutorial4_MaskCreation;
	public bool bTutorial4_1_MaskCreation;
	public bool bTutorial4_2_MaskCreation;
	/// <summary>
	/// Set by AssignSkillButton_Pressed and cleared by MainMenuBack_spinPressed or by a scene load
	/// while the mask equip stage is set. It marks the gap between assigning a skill and returning
	/// to the main menu.
	/// </summary>
	public bool bTutorial4_MaskCreation_Finishing;
	public bool bTutorial5_MaskEquip;
	public bool bTutorial6_MaskCompose;
	public bool bTutorial7_CampfireOrientation;
	#endregion
	#region Private
	/// <summary>
	/// Built on first use from the PanelTutorialItems prefab under "UI Root". It holds, as direct
	/// children, the hand, the circle and arrow templates, the focus container and the long-press
	/// texture.
	/// </summary>
	GameObject panelTutorialItems;
	/// <summary>
	/// Every circle clone spawned by CreateCircle; DeleteCircles destroys each one listed here.
	/// </summary>
	ArrayList circles = new ArrayList();
    /// <summary>
    /// The container clone, not the inner arrow, from every CreateArrow overload; DeleteArrows
    /// destroys these so each step can clear the previous pointers.
    /// </summary>
    ArrayList arrows = new ArrayList();
	/// <summary>
	/// Used for sounds and for localized dialogue strings. The quest branch of OnLevelWasLoaded
	/// looks it up again from the "Player" object.
	/// </summary>
	public Player player;
	/// <summary>
	/// Built on first use by ShowDialogue or UpdateLabelText. CloseAllChars and FadeOutChar assume
	/// it already exists.
	/// </summary>
	GameObject containerDialogue;
	/// <summary>
	/// Assigned only inside ShowDialogue. Handlers that focus its Background before calling
	/// ShowDialogue, such as spinFinish and CreateMask_Show, rely on an earlier ShowDialogue having
	/// set it.
	/// </summary>
	GameObject dialogueButton;
	/// <summary>
	/// False while the typewriter is still revealing a line. NextPressed then finishes the text
	/// instead of moving to the next line.
	/// </summary>
	bool bTextAnimFinished = true;
	/// <summary>
	/// Key of the line shown last, and the tutorial's main state: NextPressed, Ally_Returned,
	/// EquipPanel_Arrived, EquipPanel_Closes and MaskSelectedForFuse all branch on it.
	/// </summary>
	string currentKeyDialogue = string.Empty;
	/// <summary>
	/// Stored by CreateMask_Show so that NextPressed can point at this object once the
	/// CreationProcess4 line is confirmed.
	/// </summary>
	GameObject recipe;
	/// <summary>
	/// Skill subtype picked in the MaskCompose1 branch of NextPressed; the MaskCompose2 branch
	/// searches the mask list for an item with the same subtype.
	/// </summary>
	int skillSavedFuse;
	#endregion
	#endregion
	#region Main Methods
	void Start () {
		// Keeping this object across scene loads keeps the stage flags alive, so OnLevelWasLoaded
		// in the next scene can resume the tutorial.
		DontDestroyOnLoad(this.gameObject);
	}
	#endregion
	#region Public Methods
	public void EnableTutorial( bool enable ){
		// Only the first battle stage is toggled; the other stage flags are left as they are.
		bTutorial1_Battle = enable;
	}
	public void Start_Tutorial1_Battle(){
		// Hides the bonus gauge container at the start of the first battle. The EXGaugeSkillOne1
		// branch of NextPressed later activates Manager_Battle.Container_Gauge.
		GameObject bonusPanel = GameObject.Find("Manager").GetComponent<Interpreter_Battle>().containerGauge;
        bonusPanel.SetActive( false );

		Battle_Spawner spawner = GameObject.Find ( "Spawner" ).GetComponent<Battle_Spawner>();
		spawner.PositionAllyEnemy_Tutorial();

		player.GetSoundManager().StopSound( "Upbeat.akb" );
		// The integer overload of Random.Range excludes its maximum, so rnd is 0 or 1 and each
		// battle track is equally likely.
		int rnd = Random.Range( 0, 2 );
		if ( rnd == 0 ) {
			player.GetSoundManager().PlaySound( "Battle1_A.akb" );
		}
		else{
			player.GetSoundManager().PlaySound( "Battle1_B.akb" );
		}

		//Position hand initial
		StartCoroutine( "Position_Hand_Tutorial1_Battle", 2.0f );
	}
	/// <summary>
	/// Unity scene-load message; only scene index 2 is handled. The stage blocks below are separate
	/// ifs, so every set flag runs its block in order.
	/// </summary>
	public void OnLevelWasLoaded( int levelIndex ){
		MainMenu_Controller mainMenu;

		if ( levelIndex == 2 ) {
			if ( bTutorial2_Quest == true ) {
				player.GetSoundManager().PlaySound( "Map.akb" );
				player.GetSoundManager().StopSound( "Sound/Sfx/SE_37_AmbBG_loop_c.akb" );

				GameObject holder = GameObject.Find("HomeMenu_Manager");
				//Disable 3D Scene
				holder.GetComponent<MainMenu_Controller>().EnableBattlePanel();
				holder.GetComponent<MainMenu_Controller>().DisableScene();
				holder.GetComponent<MainMenu_Controller>().StartCoroutine( "Disable3DScene_Coroutine", 0f );

				//Create Elements
				GameObject.Find ( "QuestMenu_Manager" ).GetComponent<QuestMenu_Controller>().CreateElementIcons();
				GameObject.Find ( "QuestMenu_Manager" ).GetComponent<QuestMenu_Controller>().UpdateMapPanelColliders();

				mainMenu = GameObject.Find ( "HomeMenu_Manager" ).GetComponent<MainMenu_Controller>();
				// Clears every entry under the friends panel's Grid before the quest tutorial
				// starts.
				GameObject Grid_MapDots = mainMenu.panel_Friends.transform.FindChild( "Scroll View" ).FindChild( "Grid" ).gameObject;
				foreach ( Transform child in Grid_MapDots.transform ) {
					NGUITools.Destroy( child.gameObject );
				}

				player = GameObject.Find("Player").GetComponent<Player>();
				if ( bTutorial2_Quest == true ) {
					geoQuest_Pressed();
				}

				// Marks the coming battle as a quest battle rather than PvP.
				player.bPressedQUESTorPVP = BattleType.BT_Quest;
			}//if bTutorial2_Quest==true
			if ( bTutorial4_MaskCreation == true ) {
                GameObject holder = GameObject.Find( "ObjectsWithCollider" );
                // Turns off clicks on the 3D scene objects so that only the dialogue button
                // responds. The activeSelf check reads the child's own state, since the collider's
                // gameObject is the child itself; inactive children keep their collider as it was.
                foreach ( Transform child in holder.transform ) {
                    if ( child.gameObject.GetComponent<BoxCollider>().gameObject.activeSelf ) {
                        child.gameObject.GetComponent<BoxCollider>().enabled = false;
                        
                    }
                }

				ShowDialogue( "Ethraban", "Left" );
				UpdateLabelText( "Dialogue1_3_CampFire_1_CreationProcess1" );
				// Draws the focus rectangle over the next-dialogue button; dialogueButton was just
				// assigned by ShowDialogue above.
				FocusObject( dialogueButton.transform.FindChild( "Background" ).gameObject );
			}//if bTutorial4_MaskCreation==true
			if ( bTutorial5_MaskEquip == true ) {
				//Setting the variables approproately as level was loaded
				bTutorial4_MaskCreation_Finishing = false;
				bTutorial5_MaskEquip = true;

				//Disabling 3D scene
				GameObject holder = GameObject.Find( "HomeMenu_Manager" ); 
				holder.GetComponent<MainMenu_Controller>().EnableDisable3DObjects( false );

				ShowDialogue( "Asadra", "Right" );
				UpdateLabelText( "Dialogue1_3_CampFire_3_MaskEquip1" );
				FocusObject( dialogueButton.transform.FindChild( "Background" ).gameObject );
			}//if bTutorial5_MaskEquip==true
			if ( bTutorial6_MaskCompose == true ) {
				// Resumes the composition stage: opens the campfire for clicks and places an arrow
				// at the campfire's on-screen position.
				HideDialogue();
				bTutorial5_MaskEquip = false;
				bTutorial6_MaskCompose = true;
				//Enable Campfire Column
                
				GameObject campfire = GameObject.Find ( "SELMETEC_CampfireScene_W1_01_campfire02" );
				campfire.GetComponent<BoxCollider>().enabled = true;

				GameObject arrow = CreateArrow();
				// Projects the campfire's world position into UI coordinates relative to the
				// arrow, then uses the result as the arrow's local position.
				Vector3 pos2D = Get3DObject2DPosition( arrow, campfire.transform.position );
				arrow.transform.localPosition = pos2D;
                pos2D.y += 20;
			}//if bTutorial6_MaskCompose==true
			if ( bTutorial7_CampfireOrientation == true ) {
				GameObject holder = GameObject.Find( "HomeMenu_Manager" ); 
				holder.GetComponent<MainMenu_Controller>().EnableDisable3DObjects( false );

				HideDialogue();
				// Clears arrows from earlier steps and points 20 UI units above the Options
				// button, which the orientation stage leads to.
				DeleteArrows();
				GameObject optionsButton = GameObject.Find( "Button_Options" );
				CreateArrow( new Vector3( 0, 20, 0 ), optionsButton );
				FocusObject( optionsButton );
			}
		}//if levelIndex==2
	}
	public void Start_Tutorial3_Battle2(){
        // Blocks clicks on every ally and enemy so the second battle cannot be played until the
        // dialogue hands control back.
        GameObject[] allies = GameObject.FindGameObjectsWithTag( "Ally" );
        foreach ( GameObject ally in allies ) {
            ally.GetComponent<BoxCollider>().enabled = false;
        }
        
        GameObject[] enemies = GameObject.FindGameObjectsWithTag( "Enemy" );
        foreach ( GameObject enemy in enemies ) {
            enemy.GetComponent<BoxCollider>().enabled = false;
        }

		GameObject autoAttack = GameObject.Find( "Button_AutoAttack" );
		if ( autoAttack != null ) {
			autoAttack.SetActive( false );
		}
		//Halt time, go for dialogues
		StartCoroutine( "Start_Tutorial3_Battle2_Coroutine" , 2.0f );
	}
	/// <summary>
	/// WaitForSeconds counts scaled time, so the wait ends before timeScale is set to 0. After
	/// that, any scaled-time wait started while the game is paused only completes once NextPressed
	/// restores timeScale to 1.
	/// </summary>
	IEnumerator Start_Tutorial3_Battle2_Coroutine( float waitTime ) {
		yield return new WaitForSeconds( waitTime );

		Time.timeScale = 0;

		ShowDialogue( "System", "Right" );
		UpdateLabelText( "Dialogue1_2_Fire_1_Elements1" );

		GameObject[] allies = GameObject.FindGameObjectsWithTag( "Ally" );
		GameObject[] enemies = GameObject.FindGameObjectsWithTag( "Enemy" );

		GameObject enemyLife = null;
		// Picks the enemy whose mask element is life; when several match, the last one in the
		// array is kept. The scene must contain at least one such enemy, because its position is
		// read below.
		for ( int i=0; i<enemies.Length; i++ ) {
			GameObject enemy = enemies[ i ];
			if ( enemy.GetComponent<Char_Enemy>().GetUnit().mask.cBaseEquipment.element == (int)ElementType.ET_LIFE ) {
				enemyLife = enemy;
			}
		}

		// Uses whichever ally FindGameObjectsWithTag returns first; the scene needs at least one
		// ally.
		GameObject allyHuman = allies[ 0 ];

		GameObject arrow1 = CreateArrow();
		GameObject arrow2 = CreateArrow();

		Vector3 pos2D_Human = Get3DObject2DPosition( arrow1, allyHuman.transform.position );
		Vector3 pos2D_Enemy = Get3DObject2DPosition( arrow2, enemyLife.transform.position );

		// Lifts both arrows 160 UI units so they sit above the character models instead of over
		// them.
		pos2D_Human.y += 160.0f;
		pos2D_Enemy.y += 160.0f;
		arrow1.transform.localPosition = pos2D_Human;
		arrow2.transform.localPosition = pos2D_Enemy;
	}
	public void geoQuest_Pressed(){
		// Clears any arrows left from before, then points at the fire element's sprite on the
		// quest map.
		DeleteArrows();

		GameObject questMenu = GameObject.Find( "HomeMenu_Manager" ).GetComponent<MainMenu_Controller>().panel_QuestMenu;
		GameObject elementFire = questMenu.transform.FindChild( "Anchor_Center" ).FindChild( "ScrollView" ).FindChild( "Panel" ).FindChild( "Element1" ).transform.FindChild( "Sprite" ).gameObject;
		// The arrow and the collider enable are both delayed by 0.7 s, so the fire element becomes
		// clickable when the arrow appears. The arrow targets the Sprite child, while the collider
		// is on its parent Element1.
		StartCoroutine( CreateArrow_Delayed( 0.7f, new Vector3( 0, 20, 0 ), elementFire ) );
		FocusObject( elementFire ); //fire

		StartCoroutine( "UpdateColliderFireMap", 0.7f );
	}
	/// <summary>
	/// Turns on the fire element's collider after the delay, so the map element only takes presses
	/// once the tutorial has pointed at it.
	/// </summary>
	public IEnumerator UpdateColliderFireMap( float waitTime ){
		yield return new WaitForSeconds( waitTime );
		GameObject questMenu = GameObject.Find( "HomeMenu_Manager" ).GetComponent<MainMenu_Controller>().panel_QuestMenu;
		GameObject elementFire = questMenu.transform.FindChild( "Anchor_Center" ).FindChild( "ScrollView" ).FindChild( "Panel" ).FindChild( "Element1" ).gameObject;
		elementFire.GetComponent<BoxCollider>().enabled = true;
	}// UpdateColliderFireMap
	/// <summary>
	/// Loops the hand between pos1 and pos2 and starts a circle trail. If the two positions are
	/// equal the hand stays still, which the SkillRoulette1 branch uses for a long-press hint.
	/// </summary>
	void PositionHand( Vector3 pos1, Vector3 pos2 ) {
		StartCoroutine ( "CreateCircle", 0.0f );

		GameObject handObject = GetHand();
		TweenPosition tweenPos = handObject.GetComponent<TweenPosition>();
		// The tween is disabled before its values are set, then ResetToBeginning and re-enabling
		// restart it from the new 'from' position rather than where it was.
		tweenPos.enabled = false;
		tweenPos.delay = 0;
		tweenPos.from = pos1;
		tweenPos.to = pos2;
		tweenPos.style = UITweener.Style.Loop;
		tweenPos.ResetToBeginning();
		tweenPos.enabled = true;

		handObject.SetActive( true );
	}
	public void mapFire_Pressed(){
		DeleteArrows();
	}

	/// <summary>
	/// Turns a world position into an overlay position for a UI object, using the main camera and
	/// NGUI's UI camera. Every caller assigns the result as that object's localPosition.
	/// </summary>
	public Vector3 Get3DObject2DPosition( GameObject obj2D, Vector3 position3D ){
		Vector3 pos = NGUIMath.OverlayPosition_LAS( obj2D.transform, position3D, Camera.main, UICamera.mainCamera );
		return pos;
	}
	#region Hand Tutorial
	/// <summary>
	/// Builds the tutorial panel if needed and returns its Texture_Hand child; this hand is what
	/// the tweens and circle trail follow.
	/// </summary>
	public GameObject GetHand(){
		if ( panelTutorialItems == null ) {
			panelTutorialItems = NGUITools.AddChild( GameObject.Find( "UI Root" ), (GameObject)Resources.Load( "Prefabs/Tutorial/PanelTutorialItems" ) );
		}
		GameObject obj = panelTutorialItems.transform.FindChild( "Texture_Hand" ).gameObject;
		return obj;
	}
	/// <summary>
	/// Same lazy creation as GetHand, but returns the whole tutorial panel.
	/// </summary>
	GameObject GetTutorialItems(){
		if ( panelTutorialItems == null ) {
			panelTutorialItems = NGUITools.AddChild( GameObject.Find( "UI Root" ), (GameObject)Resources.Load( "Prefabs/Tutorial/PanelTutorialItems" ) );
		}
		return panelTutorialItems;
	}
	/// <summary>
	/// Drags the hand from the first ally to the first enemy, one world unit above each. The loops
	/// only act at index 0, so with no allies or enemies the position stays at the world origin.
	/// </summary>
	IEnumerator Position_Hand_Tutorial1_Battle( float waitTime ){
		yield return new WaitForSeconds( waitTime );

		panelTutorialItems = GetTutorialItems();
		GameObject handObject = GetHand();
		EnableHand( true, true );
		Vector3 allyPos = Vector3.zero;
		Vector3 enemyPos = Vector3.zero;
		GameObject[] allies = GameObject.FindGameObjectsWithTag( "Ally" );

		GameObject ally = null;
		for ( int i=0; i<allies.Length; i++ ) {
			if ( i == 0 ) {
				ally = allies[ i ];
				allyPos = ally.transform.position;
				allyPos.y += 1;
			}
		}
		GameObject[] enemies = GameObject.FindGameObjectsWithTag( "Enemy" );
		GameObject enemy = null;
		for ( int i=0; i<enemies.Length; i++ ) {
			if ( i == 0 ) {
				enemy = enemies[ i ];
				// The enemy end point comes from Char_Enemy.GetStartPos rather than its current
				// transform position, so the gesture ends on the enemy's starting spot.
				enemyPos = enemy.GetComponent<Char_Enemy>().GetStartPos();
				enemyPos.y += 1;
			}
		}
		Vector3 pos2D = NGUIMath.OverlayPosition_LAS( handObject.transform, allyPos, Camera.main, UICamera.mainCamera );
		Vector3 pos2D_End = NGUIMath.OverlayPosition_LAS( handObject.transform, enemyPos, Camera.main, UICamera.mainCamera );
		TweenPosition tweenPos = handObject.GetComponent<TweenPosition>();
		tweenPos.enabled = false;
		tweenPos.delay = 0;
		tweenPos.from = pos2D;
		tweenPos.to = pos2D_End;
		tweenPos.style = UITweener.Style.Loop;
		tweenPos.ResetToBeginning();
		tweenPos.enabled = true;

		handObject.SetActive( true );

		// HandArrived fires once per tween duration and restarts the circle trail at each loop of
		// the drag.
		StartCoroutine( "HandArrived", tweenPos.duration );
	}
	#endregion ends Hand Tutorial

	/// <summary>
	/// Shows the localized line for keyValue with a typewriter effect and records the key. The
	/// localized string is split on '_'. With 4 parts the shown line is "..."; with 5 parts it is
	/// the first part, so "Hello_R_Asadra_L_x" shows "Hello". Any other count types an empty line.
	/// </summary>
	public void UpdateLabelText( string keyValue ){
		if ( containerDialogue == null ) {
			containerDialogue = NGUITools.AddChild( GameObject.Find( "UI Root" ), (GameObject)Resources.Load( "Prefabs/Tutorial/Container_DialogueTutorial" ) );
		}
		GameObject Label = containerDialogue.transform.FindChild( "Panel" ).FindChild( "Texture_Dialogue" ).FindChild( "Label" ).gameObject;
		// Hides the label while its text and typewriter are replaced, then shows it again at the
		// end of the method.
		Label.SetActive( false );

		string dialogueText = player.localizationManager.GetDialogueString( keyValue );
		string[] splittedString = dialogueText.Split( new char[1]{ '_' } );

		string dialogueLine = string.Empty;
		string speakerPosition = string.Empty;
		string character = string.Empty;
		string chracterPosition = string.Empty;
		string description = string.Empty;

		if ( splittedString.Length == 4 ) {
			dialogueLine = "...";
			speakerPosition = splittedString[ 0 ];
			character = splittedString[ 1 ];
			chracterPosition = splittedString[ 2 ];
			description = splittedString[ 3 ];
		}
		if ( splittedString.Length == 5 ) {
			dialogueLine = splittedString[ 0 ];
			speakerPosition = splittedString[ 1 ];
			character = splittedString[ 2 ];
			chracterPosition = splittedString[ 3 ];
			description = splittedString[ 4 ];
		}


		Label.GetComponent<UILabel>().text = string.Empty;
		// The old TypewriterEffect is replaced by a fresh one, so each line types from the start
		// and has only one completion callback.
		Destroy( Label.GetComponent<TypewriterEffect>() );
		TypewriterEffect tpw = Label.AddComponent<TypewriterEffect>();
		// Triples the component's default speed; for example, a default of 20 characters per
		// second becomes 60.
		tpw.charsPerSecond *= 3;
		// EventDelegate.Set replaces rather than adds the callback, so textAnimFinish is the only
		// finish handler.
		EventDelegate.Set( tpw.onFinished, textAnimFinish );
		tpw.StartTypeWriter( dialogueLine );
		bTextAnimFinished = false;

		Label.SetActive( true );

		// Recorded last; from here on NextPressed and the other key-based handlers treat this line
		// as the current step.
		currentKeyDialogue = keyValue;
	}//UpdateLabelText
	/// <summary>
	/// Hides every portrait under both Left_Chars and Right_Chars. It needs containerDialogue to
	/// exist already.
	/// </summary>
	public void CloseAllChars(){
		{
			int childCount = containerDialogue.transform.FindChild( "Panel" ).FindChild( "Left_Chars" ).childCount;
			for ( int i=0; i<childCount; i++ ) {
				containerDialogue.transform.FindChild( "Panel" ).FindChild( "Left_Chars" ).GetChild( i ).gameObject.SetActive( false );
			}
		}
		{
			int childCount = containerDialogue.transform.FindChild( "Panel" ).FindChild( "Right_Chars" ).childCount;
			for ( int i=0; i<childCount; i++ ) {
				containerDialogue.transform.FindChild( "Panel" ).FindChild( "Right_Chars" ).GetChild( i ).gameObject.SetActive( false );
			}
		}
	}//CloseAllChars
	/// <summary>
	/// Shows the named portrait greyed to RGB 66/255 at full alpha, which marks it as the character
	/// who is not speaking. Side must be "Left" or "Right" to match the "_Chars" child; a name that
	/// is not found only activates the container.
	/// </summary>
	public void FadeOutChar( string character, string side ){
		containerDialogue.SetActive( true );
		Transform charObject = containerDialogue.transform.FindChild( "Panel" ).FindChild( side+"_Chars" ).FindChild( character );
		if ( charObject != null ) {
			Color col = charObject.gameObject.GetComponent<UITexture>().color;
			col.r = 66.0f/255.0f;
			col.g = 66.0f/255.0f;
			col.b = 66.0f/255.0f;
			col.a = 255.0f/255.0f;
            charObject.gameObject.GetComponent<UITexture>().color = col;
			charObject.gameObject.SetActive( true );
		}
	}
	/// <summary>
	/// Shows the speaker's portrait at full white tint. Portraits shown earlier stay visible unless
	/// CloseAllChars or FadeOutChar changes them.
	/// </summary>
	public void ShowDialogue( string character, string side ){
		if ( containerDialogue == null ) {
			containerDialogue = NGUITools.AddChild( GameObject.Find( "UI Root" ), (GameObject)Resources.Load( "Prefabs/Tutorial/Container_DialogueTutorial" ) );
		}
		containerDialogue.SetActive( true );

		Transform charObject = containerDialogue.transform.FindChild( "Panel" ).FindChild( side+"_Chars" ).FindChild( character );
		if ( charObject != null ) {
			charObject.gameObject.SetActive( true );

			Color col = charObject.gameObject.GetComponent<UITexture>().color;
			col.r = 255.0f/255.0f;
			col.g = 255.0f/255.0f;
			col.b = 255.0f/255.0f;
			col.a = 255.0f/255.0f;
			charObject.gameObject.GetComponent<UITexture>().color = col;
		}

		// "System" lines show no portraits at all; this also hides any portrait just activated
		// above.
		if ( character == "System" ) {
			CloseAllChars();
		}

		dialogueButton = containerDialogue.transform.FindChild( "Panel" ).FindChild( "Next Dialogue Button" ).gameObject;
		UIButton button = dialogueButton.GetComponent<UIButton>();
		// Set replaces any earlier click handler, so calling ShowDialogue again never stacks
		// NextPressed twice.
		EventDelegate.Set( button.onClick, NextPressed );

	}//ShowDialogue
	public void HideDialogue(){
		if ( containerDialogue != null ) {
			containerDialogue.SetActive( false );
		}
	}
	/// <summary>
	/// Passing null to FocusObject shrinks the focus rectangle to zero size; the hand and its
	/// circle trail are removed while the roulette spins.
	/// </summary>
	public void spinPressed(){
		FocusObject( null );
		EnableHand( false, false );
	}//spinPressed
	public void respinPressed(){
		FocusObject( null );
		DeleteArrows();
	}//respinPressed
	public void spinFinish(){
		// Uses dialogueButton from an earlier ShowDialogue, since it is reassigned only after this
		// focus call.
		FocusObject( dialogueButton.transform.FindChild( "Background" ).gameObject );
		ShowDialogue( "Asadra", "Right" );
		UpdateLabelText( "Dialogue1_1_Fire_6_Respin1" );
	}//spinFinish
	public void respinFinish(){
		FocusObject( dialogueButton.transform.FindChild( "Background" ).gameObject );
		ShowDialogue( "Asadra", "Right" );
		UpdateLabelText( "Dialogue1_1_Fire_6_Respin2" );
	}//respinFinish
	/// <summary>
	/// Advances from the first battle to the quest stage, records it, and loads HomeMenu. The quest
	/// block in OnLevelWasLoaded runs if that scene has index 2.
	/// </summary>
	public void Finish_Tutorial1_Battle(){
		bTutorial1_Battle = false;
		bTutorial2_Quest = true;
		Tools.General.WriteFile( "bTutorial1_Battle", "Finished", false );
		Application.LoadLevel( "HomeMenu" );
	}
	/// <summary>
	/// Closes the second battle stage and opens mask creation.
	/// </summary>
	public void End_Tutorial3_Battle2(){
		bTutorial3_Battle2 = false;
		bTutorial4_MaskCreation = true;
		Tools.General.WriteFile( "bTutorial3_Battle2", "Finished", false );
	}
	/// <summary>
	/// Points 10 UI units above the battle button and focuses it, replacing any earlier arrows.
	/// </summary>
	public void SetArrowGreenToBattleButton( GameObject battleObj ){
		DeleteArrows();
		FocusObject( battleObj );
		CreateArrow( new Vector3( 0, 10, 0 ), battleObj );
	}

	/// <summary>
	/// Called by the typewriter's onFinished; after this, NextPressed advances instead of finishing
	/// the text.
	/// </summary>
	void textAnimFinish(){
		bTextAnimFinished = true;
	}
	/// <summary>
	/// Moves from the quest stage to the second battle stage and records the quest stage as
	/// finished.
	/// </summary>
	public void Finish_Tutorial3_Battle2(){
		bTutorial2_Quest = false;
		bTutorial3_Battle2 = true;
		Tools.General.WriteFile( "bTutorial2_Quest", "Finished", false );
	}
	public void Start_Dialogue1_1_Fire_8_FriendSelection1(){
		DeleteArrows();
		ShowDialogue( "Asadra", "Left" );
		FocusObject( dialogueButton.transform.FindChild( "Background" ).gameObject );
		UpdateLabelText ("Dialogue1_1_Fire_8_FriendSelection1");
	}//StartDialogue1_1_Fire_8_FriendSelection1
	/// <summary>
	/// Explains stamina: points at the cost label of the first quest, whose TutorialItem is named
	/// "0", and at the energy label.
	/// </summary>
	public void StartDialogue1_1_Fire_7_Stamina1(){
		ShowDialogue( "System", "Right" );
		UpdateLabelText( "Dialogue1_1_Fire_7_Stamina1" );

		GameObject[] gosTutorial = GameObject.FindGameObjectsWithTag( "TutorialItem" );
		foreach ( GameObject item in gosTutorial ) {
			if ( item.name == "0" ) {
				FocusObject( item ); //First quest
				GameObject lbl = item.transform.FindChild( "LabelCost" ).gameObject;
				Transform parent = lbl.transform.parent;
				// The label is moved under UI Root for the size calculation and then put back.
				// UpdateNGUIText loads the label's font settings into NGUIText before
				// CalculatePrintedSize measures the text.
				lbl.transform.parent = GameObject.Find( "UI Root" ).transform;
				lbl.GetComponent<UILabel>().UpdateNGUIText();
				Vector2 dia = NGUIText.CalculatePrintedSize ( lbl.GetComponent<UILabel>().text );
				lbl.transform.parent = parent;
				// Shifts the arrow left by a quarter of the printed width; a label 80 units wide
				// gets an x offset of -20.
				CreateArrow( new Vector3( -dia.x*0.25f, 10, 0 ), lbl );
				break;
			}
		}

		GameObject lblStamina = GameObject.Find( "Label_Energy" );
		GameObject arrow = CreateArrow( new Vector3( 0, -20, 0 ), lblStamina );

		// This arrow sits 20 units below the energy label, so it is turned 180 degrees to face the
		// label.
		Vector3 angles = arrow.transform.localEulerAngles;
		angles.z = 180;
		arrow.transform.localEulerAngles = angles;

		FocusObject( dialogueButton.transform.FindChild( "Background" ).gameObject );
	}//StartDialogue1_1_Fire_7_Stamina1
	/// <summary>
	/// Called when an ally returns. It only acts when one of two battle lines is current, pausing
	/// the game and showing the next line.
	/// </summary>
	public void Ally_Returned(){
		if ( currentKeyDialogue == "Dialogue1_2_Fire_1_Elements1" ) {
            // Locks all units again after the first attack so the player reads the Elements2 line
            // before acting.
            GameObject[] allies = GameObject.FindGameObjectsWithTag( "Ally" );
            foreach ( GameObject ally in allies ) {
                ally.GetComponent<BoxCollider>().enabled = false;
            }
            
            GameObject[] enemies = GameObject.FindGameObjectsWithTag( "Enemy" );
            foreach ( GameObject enemy in enemies ) {
                enemy.GetComponent<BoxCollider>().enabled = false;
            }

			Time.timeScale = 0;
			ShowDialogue( "Asadra", "Right" );
			UpdateLabelText( "Dialogue1_2_Fire_1_Elements2" );
			FocusObject( dialogueButton.transform.FindChild( "Background" ).gameObject );
		}//Dialogue1_2_Fire_1_Elements1
		// After the first skill, pauses again and starts the second-skill explanation.
		if ( currentKeyDialogue == "Dialogue1_2_Fire_3_EXGaugeSkillOne2" ) {
			Time.timeScale = 0;
			ShowDialogue( "Asadra", "Right" );
			UpdateLabelText( "Dialogue1_2_Fire_3_EXGaugeSkillTwo1" );
		}// Dialogue1_2_Fire_3_EXGaugeSkillOne2
	}//Ally_Returned
	public string GetCurrentKeyDialogue(){
		return currentKeyDialogue;
	}
	public void StartDialogue1_1_Fire_6_IngredientsRoulette1(){
		DeleteArrows();
		ShowDialogue( "Asadra", "Right" );
		UpdateLabelText( "Dialogue1_1_Fire_6_IngredientsRoulette1" );
	}//StartDialogue1_1_Fire_6_Roulette1
	public void StartDialogue1_1_Fire_5_ClearScore1(){
		player.GetSoundManager().PlaySound( "Upbeat.akb" );
		ShowDialogue( "Asadra", "Right" );
		FocusObject( dialogueButton.transform.FindChild( "Background" ).gameObject );
		UpdateLabelText( "Dialogue1_1_Fire_5_ClearScore1" );
	}
	/// <summary>
	/// Pauses the first battle to explain the health bar. Clicks, player control and time are all
	/// stopped; the SpeedBar1 branch of NextPressed restores them.
	/// </summary>
	public void StartDialogue_HitPointBar1( GameObject healthBarObj ){
		ShowDialogue( "Asadra", "Right" );
		UpdateLabelText( "Dialogue1_1_Fire_3_HitPointBar1" );
		CreateArrow( new Vector3( 70, 20, 0 ), healthBarObj );
		EnableBoxColliders_AllyEnemy( false );
		Controls_Battle controls = GameObject.Find( "Controls" ).GetComponent<Controls_Battle>();
		controls.bPlayerCanControl = false;
		Time.timeScale = 0;

	}
	/// <summary>
	/// Sets the collider of every ally- and enemy-tagged object to the same state, which decides
	/// whether units can be picked.
	/// </summary>
	void EnableBoxColliders_AllyEnemy( bool enable ){
        GameObject[] allies = GameObject.FindGameObjectsWithTag( "Ally" );
        foreach ( GameObject ally in allies ) {
            ally.GetComponent<BoxCollider>().enabled = enable;
        }
        
        GameObject[] enemies = GameObject.FindGameObjectsWithTag( "Enemy" );
        foreach ( GameObject enemy in enemies ) {
            enemy.GetComponent<BoxCollider>().enabled = enable;
        }
	}

	/// <summary>
	/// Returns the Focus object inside Container_Focus, creating the tutorial panel first if
	/// needed.
	/// </summary>
	GameObject GetFocusObject(){
		panelTutorialItems = GetTutorialItems();

		GameObject focus = panelTutorialItems.transform.FindChild( "Container_Focus" ).FindChild( "Focus" ).gameObject;

		return focus;
	}
	#region Circles/Arrows
	/// <summary>
	/// Delayed wrapper around EnableHand, to be started as a coroutine.
	/// </summary>
	public IEnumerator EnableHand_Delayed( float waitTime, bool enable, bool bMoving ){
		yield return new WaitForSeconds( waitTime );
		EnableHand( enable, bMoving );
	}
	/// <summary>
	/// Shows or hides the hand. The local variable holds the hand object, not the panel. Hiding
	/// stops the circle and HandArrived coroutines by name and destroys the existing circles;
	/// showing starts a new circle trail.
	/// </summary>
	public void EnableHand( bool enable, bool bMoving ){
		GameObject panelTutorialItems = GetHand();
		panelTutorialItems.SetActive( enable );

		if ( !enable ) {
			StopCoroutine( "CreateCircle" );
			StopCoroutine( "HandArrived" );
			DeleteCircles();
		}
		else{
			StartCoroutine ( "CreateCircle", 0.0f );
		}
	}
	/// <summary>
	/// Delayed wrapper for the offset overload of CreateArrow, so an arrow can appear after a panel
	/// has finished opening.
	/// </summary>
	public IEnumerator CreateArrow_Delayed( float waitTime, Vector3 offsetVec, GameObject parentObj ){
		yield return new WaitForSeconds( waitTime );
		CreateArrow( offsetVec, parentObj );
	}
	/// <summary>
	/// Clones the inactive ArrowParent template, activates the clone, and places its first child
	/// relative to obj. Obj is briefly moved under the arrow's parent to read its position in that
	/// space, then returned. Setting the Transform parent keeps the world position, so with obj at
	/// (100,50) there and offset (0,20,0) the arrow lands at (100,70).
	/// </summary>
	GameObject CreateArrow( Vector3 offsetVec, GameObject obj ){
		if ( panelTutorialItems == null ) {
			panelTutorialItems = NGUITools.AddChild( GameObject.Find( "UI Root" ), (GameObject)Resources.Load( "Prefabs/Tutorial/PanelTutorialItems" ) );
		}

		GameObject container = NGUITools.AddChild( panelTutorialItems, panelTutorialItems.transform.FindChild( "ArrowParent" ).gameObject ); //Container, original is inactive, newly created is active
		container.SetActive( true );
		GameObject arrow = container.transform.GetChild( 0 ).gameObject;

		Transform parent = obj.transform.parent;
		// The container is tracked, not the inner arrow, so DeleteArrows removes the whole clone;
		// the inner arrow is returned so callers can rotate or move it.
		arrows.Add( container );

		obj.transform.parent = arrow.transform.parent;
		Vector3 pos = obj.transform.localPosition;
		pos += offsetVec;

		obj.transform.parent = parent;

		arrow.transform.localPosition = pos;

		return arrow;
	}
	/// <summary>
	/// Places the arrow at a position already given in its container's local space.
	/// </summary>
	GameObject CreateArrow( Vector3 position ){
		if ( panelTutorialItems == null ) {
			panelTutorialItems = NGUITools.AddChild( GameObject.Find( "UI Root" ), (GameObject)Resources.Load( "Prefabs/Tutorial/PanelTutorialItems" ) );
		}

		GameObject container = NGUITools.AddChild( panelTutorialItems, panelTutorialItems.transform.FindChild( "ArrowParent" ).gameObject ); //Container, original is inactive, newly created is active
		container.SetActive( true );
		GameObject arrow = container.transform.GetChild( 0 ).gameObject;

		arrow.transform.localPosition = position;

		arrows.Add( container );
		return arrow;
	}
	/// <summary>
	/// Leaves the arrow at the template position; callers then set its localPosition, usually from
	/// Get3DObject2DPosition.
	/// </summary>
	GameObject CreateArrow(){
		if ( panelTutorialItems == null ) {
			panelTutorialItems = NGUITools.AddChild( GameObject.Find( "UI Root" ), (GameObject)Resources.Load( "Prefabs/Tutorial/PanelTutorialItems" ) );
		}
		GameObject container = NGUITools.AddChild( panelTutorialItems, panelTutorialItems.transform.FindChild( "ArrowParent" ).gameObject ); //Container, original is inactive, newly created is active
		container.SetActive( true );
		GameObject arrow = container.transform.GetChild( 0 ).gameObject;

		arrows.Add( container );
		return arrow;
	}
	/// <summary>
	/// Repeats every waitTime: clears the circle trail and restarts it, then schedules itself
	/// again. Only EnableHand(false), which stops it by name, ends the cycle.
	/// </summary>
	IEnumerator HandArrived( float waitTime ){
		yield return new WaitForSeconds( waitTime );

		StopCoroutine ( "CreateCircle" );
		DeleteCircles();
		StartCoroutine ( "CreateCircle", 0.0f );
		StartCoroutine ( "HandArrived", waitTime );
	}
	/// <summary>
	/// Destroys every circle the trail has spawned.
	/// </summary>
	public void DeleteCircles(){
		for ( int i=0; i<circles.Count; i++ ) {
			GameObject circle = (GameObject)circles[ i ];
			Destroy( circle );
		}
	}
	public void DeleteArrows(){
		for ( int i=0; i<arrows.Count; i++ ) {
			GameObject arrow = (GameObject)arrows[ i ];
			Destroy( arrow );
		}
	}
	/// <summary>
	/// Spawns a circle at the hand's current position and schedules another in 0.1 s, so a moving
	/// hand leaves a trail. Circles and hand are both direct children of the panel, so their local
	/// positions share one space.
	/// </summary>
	IEnumerator CreateCircle( float waitTime ){
		yield return new WaitForSeconds( waitTime );

		panelTutorialItems = GetTutorialItems();
		GameObject circle = NGUITools.AddChild( panelTutorialItems, panelTutorialItems.transform.FindChild( "Texture_Circle" ).gameObject );
		circles.Add( circle );
		circle.SetActive( true );

		GameObject handObject = GetHand();
		circle.transform.localPosition = handObject.transform.localPosition;

		StartCoroutine ( "CreateCircle", 0.1f );
	}

	/// <summary>
	/// Moves the focus rectangle over obj and sizes it to match. A null obj collapses it to zero
	/// size at the origin. The container is activated on every call; UnFocusObject deactivates it.
	/// </summary>
	void FocusObject( GameObject obj ){
		panelTutorialItems = GetTutorialItems();
		GameObject focusContainer = panelTutorialItems.transform.FindChild( "Container_Focus" ).gameObject;
		focusContainer.SetActive( true );
		GameObject focusObject = focusContainer.transform.FindChild( "Focus" ).gameObject;

		if ( obj == null ) {
			focusObject.transform.localPosition = Vector3.zero;
			focusObject.GetComponent<UITexture>().width = 0;
			focusObject.GetComponent<UITexture>().height = 0;
			return;
		}

		Transform parent = obj.transform.parent;
		// Like CreateArrow, obj is briefly moved under the focus container to read its position
		// there, then put back.
		obj.transform.parent = focusContainer.transform;
		Vector3 pos = Vector3.zero;
		if ( obj != null ) {
			pos = obj.transform.localPosition;
		}

		// Size sources are checked in order and later ones win: BoxCollider over UITexture over
		// UISprite. Each is scaled by localScale and truncated, so a 200x80 collider at scale 0.5
		// gives a 100x40 focus.
		UISprite spr = obj.GetComponent<UISprite>();
		int width = 0;
		int height = 0;
		if ( spr != null ) {
			width = (int)(spr.width * obj.transform.localScale.x);
			height = (int)(spr.height * obj.transform.localScale.y);
		}
		UITexture uiTexture = obj.GetComponent<UITexture>();
		if ( uiTexture != null ) {
			width = (int)(uiTexture.width * obj.transform.localScale.x);
			height = (int)(uiTexture.height * obj.transform.localScale.y);
		}
		BoxCollider col = obj.GetComponent<BoxCollider>();
		if ( col != null ) {
			width = (int)(col.size.x * obj.transform.localScale.x);
			height = (int)(col.size.y * obj.transform.localScale.y);
		}

		focusObject.transform.localPosition = pos;
		focusObject.GetComponent<UITexture>().width = width;
		focusObject.GetComponent<UITexture>().height = height;

		obj.transform.parent = parent;
	}
	/// <summary>
	/// Hides the focus container; the tutorial panel must already exist.
	/// </summary>
	void UnFocusObject(){
		GameObject focusContainer = panelTutorialItems.transform.FindChild( "Container_Focus" ).gameObject;
		focusContainer.SetActive( false );
	}
	#endregion

	#region Mask Creation

	/// <summary>
	/// Points 30 UI units above the campfire button and focuses it, replacing earlier arrows.
	/// </summary>
	public void CampFire_Pressed( GameObject campfireButton ){
		DeleteArrows();
		CreateArrow( new Vector3( 0, 30, 0 ), campfireButton );
		FocusObject( campfireButton );
	}
	public void CreateMask_Pressed(){
		DeleteArrows();
	}
	public void FuseMask_Pressed(){
		DeleteArrows();
	}
	/// <summary>
	/// Keeps the recipe object for the CreationProcess4 branch of NextPressed, which points at it.
	/// </summary>
	public void CreateMask_Show( GameObject recipe ){
		this.recipe = recipe;
		FocusObject( dialogueButton.transform.FindChild( "Background" ).gameObject );
		ShowDialogue( "System", "Right" );
		UpdateLabelText( "Dialogue1_3_CampFire_1_CreationProcess4" );
	}//CreateMask_Show
	public void Recipe_Selected(){
		DeleteArrows();
		ShowDialogue( "Asadra", "Right" );
		UpdateLabelText( "Dialogue1_3_CampFire_1_CreationProcess5" );
		FocusObject( dialogueButton.transform.FindChild( "Background" ).gameObject );

	}//Recipe_Selected
	/// <summary>
	/// The ingredient steps form a chain: pressing ingredient 1 points at ingredient 2's buy
	/// button, then 3, then 4. Pressing ingredient 4 points at the craft button.
	/// </summary>
	public void Sprite_Sozai1_Pressed(){
		DeleteArrows();
		GameObject buy = GameObject.Find( "Sprite_Sozai_2" ).transform.FindChild( "Sprite_BuyButton" ).gameObject;
		CreateArrow( new Vector3( 0, 10, 0 ), buy );
		FocusObject( buy );
	}
	public void Sprite_Sozai2_Pressed(){
		DeleteArrows();
		GameObject buy = GameObject.Find( "Sprite_Sozai_3" ).transform.FindChild( "Sprite_BuyButton" ).gameObject;
		CreateArrow( new Vector3( 0, 10, 0 ), buy );
		FocusObject( buy );
	}
	public void Sprite_Sozai3_Pressed(){
		DeleteArrows();
		GameObject buy = GameObject.Find( "Sprite_Sozai_4" ).transform.FindChild( "Sprite_BuyButton" ).gameObject;
		CreateArrow( new Vector3( 0, 10, 0 ), buy );
		FocusObject( buy );
	}
	public void Sprite_Sozai4_Pressed(){
		DeleteArrows();
		GameObject createMask = GameObject.Find( "Sprite_CraftButton" );
		// The craft-button arrow sits 30 units below, so it is turned 180 degrees to face the
		// button.
		GameObject arrow = CreateArrow( new Vector3( 0, -30, 0 ), createMask );
		Vector3 angles = arrow.transform.localEulerAngles;
		angles.z = 180;
		arrow.transform.localEulerAngles = angles;

		FocusObject( createMask );
	}//Sprite_Sozai4_Pressed
	public void CreateMaskButton_Pressed(){
		DeleteArrows();
		ShowDialogue( "System", "Left" );
		UpdateLabelText( "Dialogue1_3_CampFire_1_CreationProcess6" );
		FocusObject( dialogueButton.transform.FindChild( "Background" ).gameObject );
	}
	public void CompleteMask_Pressed(){
		DeleteArrows();
	}
	/// <summary>
	/// Points at the add-skill button only when it exists in the scene.
	/// </summary>
	public void MaskImmediately_Crafted(){
		DeleteArrows();
		GameObject addSkillButton = GameObject.Find ( "Sprite_SkillAddButton" );
		if ( addSkillButton != null ) {
			CreateArrow( new Vector3( 0, 10, 0 ), addSkillButton );
			FocusObject( addSkillButton );
		}
	}//MaskImmediately_Crafted
	public void AddSkill_Pressed(){
		DeleteArrows();
	}//AddSkill_Pressed
	/// <summary>
	/// The presence of "SpriteArrow2" selects the step. If it is absent, the skill-roulette
	/// dialogue opens. If it is present, the dialogue and pointers are cleared and the hand swipes
	/// over the roulette.
	/// </summary>
	public void AddSkillPanel_Opened(){
		GameObject setSkillAdded = GameObject.Find ( "SpriteArrow2" );
		if ( setSkillAdded == null ) {
			ShowDialogue( "Asadra", "Right" );
			UpdateLabelText( "Dialogue1_3_CampFire_2_SkillRoulette1" );
			FocusObject( dialogueButton.transform.FindChild( "Background" ).gameObject );
		}
		else{
			DeleteArrows();
			UnFocusObject();
			HideDialogue();

			GameObject Rulet1 = GameObject.Find( "Container_Rulet" ).transform.FindChild( "Anchor_Right" ).FindChild( "Rulet" ).FindChild("Rulet").gameObject;
			GameObject hand = GetHand();
			EnableHand( true, true );
            
			Transform parent = Rulet1.transform.parent;
			// Reads the roulette's position in the hand's parent space. The swipe starts 120 right
			// and 120 up from it and moves 220 down, so a roulette at (300,0) gives a swipe from
			// (420,120) to (420,-100).
			Rulet1.transform.parent = hand.transform.parent;
			Vector3 dest1 = Rulet1.transform.localPosition + new Vector3( 120, 120, 0 );
			Vector3 dest2 = dest1 + new Vector3( 0, -220, 0 );
			TweenPosition tweenPos = hand.GetComponent<TweenPosition>();
			tweenPos.enabled = false;
			tweenPos.delay = 0;
			tweenPos.from = dest1;
			tweenPos.to = dest2;
			tweenPos.style = UITweener.Style.Loop;
			tweenPos.ResetToBeginning();
			tweenPos.enabled = true;
			hand.SetActive( true );
			Rulet1.transform.parent = parent;
		}
		
	}//AddSkillPanel_Opened

	/// <summary>
	/// Shows the long-press hint from the tutorial panel, which must already exist.
	/// </summary>
	public void ShowLongPress(){
		GameObject longPressText = panelTutorialItems.transform.FindChild( "Texture_LongPress" ).gameObject;
		longPressText.SetActive( true );
	}
	public void HideLongPress(){
		GameObject longPressText = panelTutorialItems.transform.FindChild( "Texture_LongPress" ).gameObject;
		longPressText.SetActive( false );
	}
	/// <summary>
	/// Clears pointers, the long-press hint and the hand after the long press, then sets up the
	/// roulette swipe again.
	/// </summary>
	public void AddSkill_LongPressed( GameObject closeButton ){
		DeleteArrows();
		HideLongPress();
		EnableHand( false ,false);
		FocusObject( closeButton );
		ClosesAddSkill_LongPressMenu();
	}
	/// <summary>
	/// Same roulette swipe as in AddSkillPanel_Opened: the dialogue, arrows and focus are cleared,
	/// and the hand loops from 120 right and 120 up of the roulette, moving 220 units down.
	/// </summary>
	public void ClosesAddSkill_LongPressMenu(){
		DeleteArrows();
		UnFocusObject();
		HideDialogue();
		
		GameObject Rulet1 = GameObject.Find( "Container_Rulet" ).transform.FindChild( "Anchor_Right" ).FindChild( "Rulet" ).FindChild("Rulet").gameObject;
		GameObject hand = GetHand();
		EnableHand( true, true );
        
		Transform parent = Rulet1.transform.parent;
		Rulet1.transform.parent = hand.transform.parent;
		Vector3 dest1 = Rulet1.transform.localPosition + new Vector3( 120, 120, 0 );
		Vector3 dest2 = dest1 + new Vector3( 0, -220, 0 );
		TweenPosition tweenPos = hand.GetComponent<TweenPosition>();
		tweenPos.enabled = false;
		tweenPos.delay = 0;
		tweenPos.from = dest1;
		tweenPos.to = dest2;
		tweenPos.style = UITweener.Style.Loop;
		tweenPos.ResetToBeginning();
		tweenPos.enabled = true;
		hand.SetActive( true );
		Rulet1.transform.parent = parent;
	}
	/// <summary>
	/// Removes the hand, its circles and the focus while the skill roulette spins.
	/// </summary>
	public void SkillRoulette_Started(){
		EnableHand( false, false );
		DeleteCircles();
		FocusObject( null );
	}
	public void SkillRoulette_Finished(){
		ShowDialogue( "Asadra", "Right" );
		UpdateLabelText( "Dialogue1_3_CampFire_2_SkillRoulette2" );
		FocusObject( dialogueButton.transform.FindChild( "Background" ).gameObject );

		HideLongPress();
	}
	public void SkillRouletteRespin_Finished(){
		ShowDialogue( "Asadra", "Right" );
		UpdateLabelText( "Dialogue1_3_CampFire_2_SkillRoulette4" );
		FocusObject( dialogueButton.transform.FindChild( "Background" ).gameObject );
	}
	/// <summary>
	/// Ends the main mask creation step. The finishing flag keeps the tutorial going until
	/// MainMenuBack_spinPressed.
	/// </summary>
	public void AssignSkillButton_Pressed(){
		DeleteArrows();

		bTutorial4_MaskCreation = false;
		bTutorial4_MaskCreation_Finishing = true;
		Tools.General.WriteFile( "bTutorial4_MaskCreation", "Finished", false );
	}//AssignSkillButton_Pressed
	public void AddSkill_SelectedFromLeft(){
		GameObject addSkill = GameObject.Find ( "Button_ADDSKILL" );
		DeleteArrows();
		FocusObject( addSkill );
		CreateArrow( new Vector3( 0, 20, 0 ), addSkill );
	}
	/// <summary>
	/// The swipe set up by ClosesAddSkill_LongPressMenu is hidden at once by EnableHand(false),
	/// which also stops the circle and HandArrived coroutines.
	/// </summary>
	public void SkillSpinAgain_Pressed(){
		ClosesAddSkill_LongPressMenu();
		EnableHand( false, true );
	}
	public void ReturnFromAddSkill(){
		GameObject backButton = GameObject.Find( "BackToHomeMenu_Button" );
		FocusObject( backButton );
		CreateArrow( new Vector3( 0, 20, 0 ), backButton );
	}
	public void BackPressed_FromCreateMask( GameObject obj ){
		DeleteArrows();
	}
	public void MainMenuArrived_AfterCreate(){
		GameObject backButton = GameObject.Find( "ButtonBack" );
		FocusObject( backButton );
		CreateArrow( new Vector3( 0, 20, 0 ), backButton );
	}
	/// <summary>
	/// Closes the creation finish step, opens mask equipping, and shows its first line. The mask
	/// creation key is recorded again.
	/// </summary>
	public void MainMenuBack_spinPressed(){
		UnFocusObject();
		DeleteArrows();

		bTutorial4_MaskCreation_Finishing = false;
		bTutorial5_MaskEquip = true;
		Tools.General.WriteFile( "bTutorial4_MaskCreation", "Finished", false );
		ShowDialogue( "Asadra", "Right" );
		UpdateLabelText( "Dialogue1_3_CampFire_3_MaskEquip1" );
		FocusObject( dialogueButton.transform.FindChild( "Background" ).gameObject );

	}
	#endregion

	#region Mask Equip
	public void Dwarf3D_Pressed(){
		DeleteArrows();
	}
	/// <summary>
	/// Entering the equip panel: on MaskEquip1 the last unequipped item in Grid_Mask is
	/// highlighted, and on MaskEquip2 the weapon tab is. The MaskEquip1 path needs at least one
	/// unequipped item, since the arrow reads its transform.
	/// </summary>
	public void EquipPanel_Arrived(){
		if ( currentKeyDialogue == "Dialogue1_3_CampFire_3_MaskEquip1" ) {
			//1st dialogue
			//Highlight mask button from People
			DeleteArrows();
			GameObject unEquippedIcon = null;
			GameObject EquipPartyPanel = GameObject.Find ( "Grid_Mask" );
			for ( int i=0; i<EquipPartyPanel.transform.childCount; i++ ) {
				GameObject itemObj = EquipPartyPanel.transform.GetChild( i ).gameObject;
				GameObject equippedIcon = itemObj.transform.FindChild( "Sprite_Selected_Equiped_BAck" ).gameObject;

				if ( !equippedIcon.activeSelf ) {
					unEquippedIcon = itemObj;
				}
			}
			FocusObject( unEquippedIcon );
			CreateArrow( new Vector3( 0, 20, 0 ), unEquippedIcon );
			return;
		}
		if ( currentKeyDialogue == "Dialogue1_3_CampFire_3_MaskEquip2" ) {
			DeleteArrows();
			GameObject spriteWeapon = GameObject.Find( "Sprite_WeaponTabButton" );
			CreateArrow ( new Vector3( 0, 20, 0 ), spriteWeapon );
			FocusObject( spriteWeapon );
			return;
		}
	}
	/// <summary>
	/// Highlights the last weapon in Grid_Weapon whose equipped marker is active.
	/// </summary>
	public void WeaponTab_Pressed(){
		DeleteArrows();
		GameObject equippedWeapon = null;
		GameObject weaponGrid = GameObject.Find ( "Grid_Weapon" );
		for ( int i=0; i<weaponGrid.transform.childCount; i++ ) {
			GameObject itemObj = weaponGrid.transform.GetChild( i ).gameObject;
			GameObject equippedIcon = itemObj.transform.FindChild( "Sprite_Selected_Equiped_BAck" ).gameObject;

			if ( equippedIcon.activeSelf ) {
				equippedWeapon = itemObj;
			}
		}
		FocusObject( equippedWeapon );
		CreateArrow( new Vector3( 0, 20, 0 ), equippedWeapon );
	}
	public void MaskFromInventory_Selected(){
		DeleteArrows();
		GameObject applyButton = GameObject.Find( "Sprite_Apply" );
		// The arrow sits 20 units below the Apply button, so it is turned 180 degrees to face it.
		GameObject arrow = CreateArrow( new Vector3( 0, -20, 0 ), applyButton );
		Vector3 angles = arrow.transform.localEulerAngles;
		angles.z = 180;
		arrow.transform.localEulerAngles = angles;


		FocusObject( applyButton );
	}
	public void Mask_ApplyPressed(){
		DeleteArrows();
		GameObject backButton = GameObject.Find ( "BackToHomeMenu_Button" );
		CreateArrow( new Vector3( 0, 20, 0 ), backButton );
		FocusObject( backButton );
	}
	/// <summary>
	/// Closing the equip panel moves the dialogue from MaskEquip1 to MaskEquip2, or from MaskEquip2
	/// to the weapon and shield line. Each time the active 3D objects are made unclickable while
	/// the dialogue is up.
	/// </summary>
	public void EquipPanel_Closes(){
		if ( currentKeyDialogue == "Dialogue1_3_CampFire_3_MaskEquip1" ) {
			DeleteArrows();

			ShowDialogue( "Asadra", "Right" );
			UpdateLabelText( "Dialogue1_3_CampFire_3_MaskEquip2" );
			GameObject objectsBoxColliders = GameObject.Find( "ObjectsWithCollider" );
			foreach ( Transform child in objectsBoxColliders.transform ) {
				if ( child.gameObject.GetComponent<BoxCollider>().gameObject.activeSelf ) {
					child.gameObject.GetComponent<BoxCollider>().enabled = false;
				}
			}
			FocusObject( dialogueButton.transform.FindChild( "Background" ).gameObject );
			return;
		}
		if ( currentKeyDialogue == "Dialogue1_3_CampFire_3_MaskEquip2" ) {
			DeleteArrows();

			ShowDialogue( "Asadra", "Right" );
			UpdateLabelText( "Dialogue1_3_CampFire_4_WeaponShieldEquip1" );
			GameObject objectsBoxColliders = GameObject.Find( "ObjectsWithCollider" );
			foreach ( Transform child in objectsBoxColliders.transform ) {
				if ( child.gameObject.GetComponent<BoxCollider>().gameObject.activeSelf ) {
					child.gameObject.GetComponent<BoxCollider>().enabled = false;
				}
			}
			FocusObject( dialogueButton.transform.FindChild( "Background" ).gameObject );
		}
	}
	#endregion Mask Equip

	#region Mask Composition
	public void CampFire_Compose_Pressed( GameObject fuseButton ){
		DeleteArrows();
		CreateArrow( new Vector3( 0, 30, 0 ), fuseButton );
		FocusObject( fuseButton );
	}
	public void FusePanel_Arrived(){
		ShowDialogue( "System", "Right" );
		UpdateLabelText( "Dialogue1_3_CampFire_5_MaskCompose1" );
		FocusObject( dialogueButton.transform.FindChild( "Background" ).gameObject );
	}
	public void FuseButton_Arrived( GameObject fuseButton ){
		DeleteArrows();
		CreateArrow( new Vector3( 0, 20, 0 ), fuseButton );
		FocusObject( fuseButton );
	}
	public void MaskSelectedForFuse(){
		if ( currentKeyDialogue == "Dialogue1_3_CampFire_5_MaskCompose1" ) {
			DeleteArrows();
			ShowDialogue( "System", "Right" );
			UpdateLabelText( "Dialogue1_3_CampFire_5_MaskCompose2" );
			FocusObject( dialogueButton.transform.FindChild( "Background" ).gameObject );
			return;
		}
		if ( currentKeyDialogue == "Dialogue1_3_CampFire_5_MaskCompose2" ) {
			DeleteArrows();
			GameObject fuseButton = GameObject.Find ( "Sprite_FuseButton" );
			FocusObject( fuseButton );
			GameObject arrow = CreateArrow( new Vector3( 0, -20, 0 ), fuseButton );
			Vector3 angles = arrow.transform.localEulerAngles;
			angles.z = 180;
			arrow.transform.localEulerAngles = angles;
			return;
		}
		
	}
	public void MaskRightFuseButton_Pressed(){
		DeleteArrows();
	}
	public void MaskFuseButton_Pressed(){
		DeleteArrows();
	}
	/// <summary>
	/// Records the composition stage as finished here. The stage flags themselves change later, in
	/// MainMenuBack_FuseFinished_Pressed.
	/// </summary>
	public void FuseCompleted(){
		DeleteArrows();
		ShowDialogue( "Asadra", "Right" );
		UpdateLabelText( "Dialogue1_3_CampFire_5_MaskCompose3" );
		FocusObject( dialogueButton.transform.FindChild( "Background" ).gameObject );
		Tools.General.WriteFile( "bTutorial6_MaskCompose", "Finished", false );
	}
	public void MaskFuse_BackPressed(){
		DeleteArrows();
		ShowDialogue( "Asadra", "Right" );
		UpdateLabelText( "Dialogue1_3_CampFire_5_MaskCompose4" );
		FocusObject( dialogueButton.transform.FindChild( "Background" ).gameObject );
	}
	public void BackFromFusePanel_Pressed(){
		DeleteArrows();
		GameObject backButton = GameObject.Find( "ButtonBack" );
		CreateArrow( new Vector3( 0, 20, 0 ), backButton );
		FocusObject( backButton );
	}
	/// <summary>
	/// Back on the main menu after fusing: locks the active 3D objects, moves from composition to
	/// the orientation stage, points at geo_Craft, and shows the first blacksmith line.
	/// </summary>
	public void MainMenuBack_FuseFinished_Pressed(){
		GameObject objectsBoxColliders = GameObject.Find( "ObjectsWithCollider" );
		foreach ( Transform child in objectsBoxColliders.transform ) {
			if ( child.gameObject.GetComponent<BoxCollider>().gameObject.activeSelf ) {
				child.gameObject.GetComponent<BoxCollider>().enabled = false;
			}
		}
		DeleteArrows();
		bTutorial6_MaskCompose = false;
		bTutorial7_CampfireOrientation = true;
		GameObject geo_Craft = GameObject.Find( "geo_Craft" );
		GameObject arrow = CreateArrow();
		Vector3 pos2D = Get3DObject2DPosition( arrow, geo_Craft.transform.position );
		arrow.transform.localPosition = pos2D;

		ShowDialogue( "System", "Left" );
		UpdateLabelText( "Dialogue1_3_CampFire_6_Blacksmith1" );
		FocusObject( dialogueButton.transform.FindChild( "Background" ).gameObject );
	}
	#endregion  Mask Fuse Tutorial

	#region Orientation Campfire
	/// <summary>
	/// Explains the help menu: the arrow goes 5 units above the help button while the focus stays
	/// on the dialogue button.
	/// </summary>
	public void HelpMenu_Arrived(){
		DeleteArrows();
		ShowDialogue( "System", "Left" );
		UpdateLabelText( "Dialogue1_3_CampFire_9_Help1" );

		GameObject helpButton = GameObject.Find ( "Button_Help" );
		CreateArrow( new Vector3( 0, 5, 0 ), helpButton );
		FocusObject( dialogueButton.transform.FindChild( "Background" ).gameObject );
	}
	/// <summary>
	/// Ends the tutorial. The 3D objects that are active become clickable again, the last stage
	/// flag is cleared and recorded, and a "TutorialFinish" tracking event is sent.
	/// </summary>
	public void HelpMenu_Closed(){
		GameObject objectsBoxColliders = GameObject.Find( "ObjectsWithCollider" );
		foreach ( Transform child in objectsBoxColliders.transform ) {
			if ( child.gameObject.GetComponent<BoxCollider>().gameObject.activeSelf ) {
				child.gameObject.GetComponent<BoxCollider>().enabled = true;
			}
		}
		DeleteArrows();
		bTutorial7_CampfireOrientation = false;
		UnFocusObject();
		Tools.General.WriteFile( "bTutorial7_CampfireOrientation", "Finished", false );
		AdXTracking.SendAdXEvent( Login_Manager.AddX_SignatureKey, Login_Manager.AddX_ClientID, "TutorialFinish", string.Empty, string.Empty );
	}
	#endregion
	#endregion Public Methods

	#region Private Methods
	/// <summary>
	/// Click handler of the next-dialogue button. The first press during typing only completes the
	/// line. After that, the current key chooses the next step: either another line, which changes
	/// the key, or hiding the dialogue and pointing at the next control. In the second case the key
	/// stays the same until another handler shows a new line.
	/// </summary>
	void NextPressed(){
		if ( !bTextAnimFinished ) {
			GameObject Label = containerDialogue.transform.FindChild( "Panel" ).FindChild( "Texture_Dialogue" ).FindChild( "Label" ).gameObject;
			// Finish shows the whole line. The typewriter's onFinished then sets
			// bTextAnimFinished, so the next press advances.
			Label.GetComponent<TypewriterEffect>().Finish();
			return;
		}
		if ( currentKeyDialogue == "Dialogue1_1_Fire_3_HitPointBar1" ) {
			UpdateLabelText( "Dialogue1_1_Fire_4_SpeedBar1" );
			return;
		}
		// Undoes StartDialogue_HitPointBar1's pause, lock and control block. The hand drag is
		// scheduled after time runs again, so its 1.5 s wait can finish.
		if ( currentKeyDialogue == "Dialogue1_1_Fire_4_SpeedBar1" ) {
			HideDialogue();
			EnableBoxColliders_AllyEnemy( true );
			Controls_Battle controls = GameObject.Find( "Controls" ).GetComponent<Controls_Battle>();
			controls.bPlayerCanControl = true;
			Time.timeScale = 1;
			DeleteArrows();
			StartCoroutine( "Position_Hand_Tutorial1_Battle", 1.5f );
			//Position hand
			return;
		}
		if ( currentKeyDialogue == "Dialogue1_1_Fire_5_ClearScore1" ) {
			HideDialogue();
			//Call wave complete;
			Manager_Battle manager = GameObject.Find( "Manager" ).GetComponent<Manager_Battle>();
			GameObject buttonVictory = manager.Container_Score.transform.FindChild( "Anchor_BottomRight" ).FindChild( "Button Victory" ).gameObject;
			// Simulates releasing the victory button to close the wave screen, then explains the
			// ingredient roulette.
			buttonVictory.GetComponent<WaveScreen_Pressed>().OnPress( false );
			ShowDialogue( "Asadra", "Right" );
			UpdateLabelText( "Dialogue1_1_Fire_6_IngredientsRoulette1" );
			return;
		}
		// Hands control to the ingredient roulette: the dialogue closes and the hand loops a
		// downward swipe starting 120 right and 120 up from the roulette.
		if ( currentKeyDialogue == "Dialogue1_1_Fire_6_IngredientsRoulette1" ) {
			UnFocusObject();
			HideDialogue();
			GameObject Rulet1 = GameObject.Find( "Container_Rulet" ).transform.FindChild( "Anchor_Right" ).FindChild( "Rulet" ).FindChild("Rulet").gameObject;
			GameObject hand = GetHand();
			EnableHand( true, true );
            
			Transform parent = Rulet1.transform.parent;
			Rulet1.transform.parent = hand.transform.parent;
			Vector3 dest1 = Rulet1.transform.localPosition + new Vector3( 120, 120, 0 );
			Vector3 dest2 = dest1 + new Vector3( 0, -220, 0 );
			TweenPosition tweenPos = hand.GetComponent<TweenPosition>();
			tweenPos.enabled = false;
			tweenPos.delay = 0;
			tweenPos.from = dest1;
			tweenPos.to = dest2;
			tweenPos.style = UITweener.Style.Loop;
			tweenPos.ResetToBeginning();
			tweenPos.enabled = true;
			hand.SetActive( true );
			Rulet1.transform.parent = parent;
			return;
		}
		if ( currentKeyDialogue == "Dialogue1_1_Fire_6_Respin1" ) {
			UnFocusObject();
			HideDialogue();
			GameObject spinButton = GameObject.Find( "SpriteSpin" );
			FocusObject( spinButton );
			CreateArrow( new Vector3( 0, 30, 0 ), spinButton );
			return;
		}
		if ( currentKeyDialogue == "Dialogue1_1_Fire_6_Respin2" ) {
			UnFocusObject();
			HideDialogue();
			GameObject collectButton = GameObject.Find( "Button_Collect" );
			FocusObject( collectButton );
			CreateArrow( new Vector3( 0, 30, 0 ), collectButton );
			return;
		}
		if ( currentKeyDialogue == "Dialogue1_1_Fire_7_Stamina1" ) {
			DeleteArrows();
			ShowDialogue( "Asadra", "Left" );
			UpdateLabelText ("Dialogue1_1_Fire_7_Quest1");
			return;
		}
		// Points at the first quest entry, the TutorialItem named "0"; break stops at the first
		// match.
		if ( currentKeyDialogue == "Dialogue1_1_Fire_7_Quest1" ) {
			DeleteArrows();
			UnFocusObject();
			HideDialogue();
			GameObject[] gosTutorial = GameObject.FindGameObjectsWithTag( "TutorialItem" );
			foreach ( GameObject item in gosTutorial ) {
				if ( item.name == "0" ) {
					FocusObject( item ); //First quest
					CreateArrow( new Vector3( 0, 10, 0 ), item );
					break;
				}
			}
			return;
		}
		if ( currentKeyDialogue == "Dialogue1_1_Fire_8_FriendSelection1" ) {
			HideDialogue();
			// click on ME
			GameObject me = GameObject.Find ( "FriendInfoButtonItem(Clone)" );
			FocusObject( me );
			CreateArrow( new Vector3( 0, 10, 0), me );
			return;
		}
		// Resumes the second battle with only the first ally and the life-element enemy clickable.
		// The hand drags between them 50 UI units above each.
		if ( currentKeyDialogue == "Dialogue1_2_Fire_1_Elements1" ) {
			DeleteArrows();
			HideDialogue();
			Time.timeScale = 1;
            GameObject[] allies = GameObject.FindGameObjectsWithTag( "Ally" );
			allies[0].GetComponent<BoxCollider>().enabled = true;
			
			GameObject lifeEnemy = null;
            
            GameObject[] enemies = GameObject.FindGameObjectsWithTag( "Enemy" );
			foreach ( GameObject enemy in enemies ) {
				if ( enemy.GetComponent<Char_Enemy>().GetUnit().mask.cBaseEquipment.element == (int)ElementType.ET_LIFE ) {
					lifeEnemy = enemy;
				}
			}
			lifeEnemy.GetComponent<BoxCollider>().enabled = true;
			Vector3 ally2D = Get3DObject2DPosition( GetHand(), allies[0].transform.position );
			Vector3 enemy2D = Get3DObject2DPosition( GetHand(), lifeEnemy.transform.position );
			ally2D.y += 50;
			enemy2D.y += 50;
			PositionHand( ally2D, enemy2D );

			return;
		}//Dialogue1_2_Fire_1_Elements1
		// Changes speakers: Ethraban speaks from the left while Asadra stays visible but greyed.
		if ( currentKeyDialogue == "Dialogue1_2_Fire_1_Elements2" ) {
			HideDialogue();
			CloseAllChars();
			ShowDialogue( "Ethraban", "Left" );
			UpdateLabelText( "Dialogue1_2_Fire_3_EXGaugeSkillOne1" );
			FadeOutChar( "Asadra", "Right" );
			return;
		}//Dialogue1_2_Fire_1_Elements2
		// Shows the battle gauge before explaining the first skill, and swaps the speakers back.
		if ( currentKeyDialogue == "Dialogue1_2_Fire_3_EXGaugeSkillOne1" ) {
			Manager_Battle manager = GameObject.Find( "Manager" ).GetComponent<Manager_Battle>();
			manager.Container_Gauge.SetActive( true );

			HideDialogue();
			CloseAllChars();
			ShowDialogue( "Asadra", "Right" );
			UpdateLabelText( "Dialogue1_2_Fire_3_EXGaugeSkillOne2" );
			FadeOutChar( "Ethraban", "Left" );
			return;
		}
		// Resumes time and drags the hand from the first skill icon to the first enemy. The icon's
		// position is read under UI Root, the hand is tilted 45 degrees, and every enemy becomes
		// clickable again.
		if ( currentKeyDialogue == "Dialogue1_2_Fire_3_EXGaugeSkillOne2" ) {
			HideDialogue();
			CloseAllChars();
			Time.timeScale = 1;

			GameObject containerGauge = GameObject.Find("Manager").GetComponent<Interpreter_Battle>().containerGauge;

			GameObject iconSkill1 = containerGauge.transform.FindChild( "Anchor_Bottom" ).FindChild( "Gauge" ).FindChild( "Skill1_Sprite" ).gameObject;

			GameObject[] enemies = GameObject.FindGameObjectsWithTag( "Enemy" );
			Vector3 enemy2D = Get3DObject2DPosition( GetHand(), enemies[0].transform.position );
			enemy2D.y += 50;


			GameObject UIrot = GameObject.Find( "UI Root" );
			Transform parent = iconSkill1.transform.parent;
			iconSkill1.transform.parent = UIrot.transform;
			Vector3 gaugePos = iconSkill1.transform.localPosition;
			iconSkill1.transform.parent = parent;
			
			GameObject hand = GetHand();
			Vector3 rot = hand.transform.localEulerAngles;
			rot.z = 45;
			hand.transform.localEulerAngles = rot;
			PositionHand( gaugePos, enemy2D );

			UnFocusObject();
			for ( int i=0; i<enemies.Length; i++ ) {
				GameObject enemy = enemies[ i ];
				enemy.GetComponent<BoxCollider>().enabled = true;
			}

			return;
		}//Dialogue1_2_Fire_3_EXGaugeSkillOne2
		if ( currentKeyDialogue == "Dialogue1_2_Fire_3_EXGaugeSkillTwo1" ) {
			UpdateLabelText( "Dialogue1_2_Fire_3_EXGaugeSkillTwo3" );
			return;
		}//Dialogue1_2_Fire_3_EXGaugeSkillTwo1
		if ( currentKeyDialogue == "Dialogue1_2_Fire_3_EXGaugeSkillTwo3" ) {
			UpdateLabelText( "Dialogue1_2_Fire_2_Waves1" );
			return;
		}//Dialogue1_2_Fire_3_EXGaugeSkillTwo3
		// Last line of the battle explanations: every unit becomes clickable again and time
		// resumes.
		if ( currentKeyDialogue == "Dialogue1_2_Fire_2_Waves1" ) {
            GameObject[] allies = GameObject.FindGameObjectsWithTag( "Ally" );
            foreach ( GameObject ally in allies ) {
                ally.GetComponent<BoxCollider>().enabled = true;
            }
            
            GameObject[] enemies = GameObject.FindGameObjectsWithTag( "Enemy" );
            foreach ( GameObject enemy in enemies ) {
                enemy.GetComponent<BoxCollider>().enabled = true;
            }
            
			HideDialogue();
			Time.timeScale = 1;

			return;
		}//Dialogue1_2_Fire_2_Waves1
		// Mask creation dialogue: Ethraban greys out and Asadra takes over for the next line.
		if ( currentKeyDialogue == "Dialogue1_3_CampFire_1_CreationProcess1" ) {
			FadeOutChar( "Ethraban", "Left" );
			ShowDialogue( "Asadra", "Right" );
			UpdateLabelText( "Dialogue1_3_CampFire_1_CreationProcess2" );
			return;
		}
		if ( currentKeyDialogue == "Dialogue1_3_CampFire_1_CreationProcess2" ) {
			UpdateLabelText( "Dialogue1_3_CampFire_1_CreationProcess3" );
			return;
		}
		// Ends the creation intro: the campfire becomes clickable and an arrow is placed 20 UI
		// units above its projected position.
		if ( currentKeyDialogue == "Dialogue1_3_CampFire_1_CreationProcess3" ) {
			HideDialogue();
			GameObject campfireColumn = GameObject.Find ( "SELMETEC_CampfireScene_W1_01_campfire02" );
			campfireColumn.GetComponent<BoxCollider>().enabled = true;
			GameObject arrow = CreateArrow();

			Vector3 pos2D = Get3DObject2DPosition( arrow, campfireColumn.transform.position );
			pos2D.y += 20;
			arrow.transform.localPosition = pos2D;
			return;
		}
		// Points at the recipe stored by CreateMask_Show.
		if ( currentKeyDialogue == "Dialogue1_3_CampFire_1_CreationProcess4" ) {
			HideDialogue();
			CreateArrow( new Vector3( 0, 30, 0 ), recipe );
			FocusObject( recipe );
			return;
		}
		// Starts the ingredient buy chain at the first ingredient's buy button; the
		// Sprite_SozaiN_Pressed handlers continue it.
		if ( currentKeyDialogue == "Dialogue1_3_CampFire_1_CreationProcess5" ) {
			HideDialogue();
			GameObject BuyButton = GameObject.Find("Sprite_Sozai_1").transform.FindChild( "Sprite_BuyButton" ).gameObject;
			FocusObject( BuyButton );
			CreateArrow( new Vector3( 0, 10, 0 ), BuyButton );
			return;
		}
		if ( currentKeyDialogue == "Dialogue1_3_CampFire_1_CreationProcess6" ) {
			HideDialogue();
			DeleteArrows();
			GameObject Complete = GameObject.Find ( "Sprite_CompleteButton" );
			FocusObject( Complete );
			CreateArrow( new Vector3( 0, 10, 0 ), Complete );
			return;
		}
		// Long-press hint: the skill icon's position is read under UI Root and passed as both ends
		// to PositionHand, so the hand holds still over the icon.
		if ( currentKeyDialogue == "Dialogue1_3_CampFire_2_SkillRoulette1" ) {
			HideDialogue();
			//HighLight skill
			GameObject skill1 = GameObject.Find ( "Sprite_Skill1" );
			FocusObject( skill1 );
			DeleteCircles();

			GameObject UIrot = GameObject.Find( "UI Root" );
			Transform parent = skill1.transform.parent;
			skill1.transform.parent = UIrot.transform;
			Vector3 pos = skill1.transform.localPosition;
			skill1.transform.parent = parent;
			PositionHand( pos, pos );

			DeleteCircles();

			ShowLongPress();
			return;
		}
		if ( currentKeyDialogue == "Dialogue1_3_CampFire_2_SkillRoulette2" ) {
			UpdateLabelText( "Dialogue1_3_CampFire_2_SkillRoulette3" );
			return;
		}
		if ( currentKeyDialogue == "Dialogue1_3_CampFire_2_SkillRoulette3" ) {
			HideDialogue();
			GameObject spinAgain = GameObject.Find ( "Button_SPINAGAIN" );
			CreateArrow( new Vector3( 0, 20, 0 ), spinAgain );
			FocusObject( spinAgain );
			return;
		}
		// Points at the first skill description, whose press AssignSkillButton_Pressed ends the
		// creation stage.
		if ( currentKeyDialogue == "Dialogue1_3_CampFire_2_SkillRoulette4" ) {
			HideDialogue();
			DeleteArrows();
			GameObject assignSkill = GameObject.Find( "SpriteSKILLDesc1_Back" );
			CreateArrow( new Vector3( 0, 20, 0 ), assignSkill );
			FocusObject( assignSkill );

		}
		// Points 1.5 world units above geo_Unit_003 and disables the other active 3D objects. The
		// name check comes after the disable, so that unit's collider ends up enabled whatever its
		// active state.
		if ( currentKeyDialogue == "Dialogue1_3_CampFire_3_MaskEquip1" ) {
			//1st dialogue
			//Highlight mask button from People
			HideDialogue();
			GameObject mask1Human = GameObject.Find( "geo_Unit_003" );
			Vector3 pos3D = mask1Human.transform.position;
			pos3D.y += 1.5f;
			GameObject arrow = CreateArrow();
			Vector3 arrowPos = Get3DObject2DPosition( arrow, pos3D );
			arrow.transform.localPosition = arrowPos;
			FocusObject(null);
			GameObject objectsBoxColliders = GameObject.Find( "ObjectsWithCollider" );
			foreach ( Transform child in objectsBoxColliders.transform ) {
				if ( child.gameObject.GetComponent<BoxCollider>().gameObject.activeSelf ) {
					child.gameObject.GetComponent<BoxCollider>().enabled = false;
				}
				if ( child.gameObject.name == "geo_Unit_003" ) {
					child.gameObject.GetComponent<BoxCollider>().enabled = true;
				}
			}
			return;
		}
		// Each human unit in the team gets a new Weapon that shares its current weapon's base and
		// equipment data. The new weapon goes into the player's equipment list and the equip
		// scroll view. The same geo_Unit_003 arrow and collider lock as MaskEquip1 follow.
		if ( currentKeyDialogue == "Dialogue1_3_CampFire_3_MaskEquip2" ) {
			//2nd dialogue
			//Highlight weapon button from People
			EquipPartyMenu_Manager equipMenu = GameObject.Find( "EquipPartyMenu_Manager" ).GetComponent<EquipPartyMenu_Manager>();
			FuseMaskMenu_Manager fuseManager = GameObject.Find( "FuseMaskMenu_Manager" ).GetComponent<FuseMaskMenu_Manager>();
			ArrayList teamList =  player.GetTeamUnits();

			for ( int i=0; i<teamList .Count; i++ ) {
				Unit item = ( Unit ) teamList[ i ];
				if ( item.cUnit.race == (int)RaceType.RT_HUMAN ) {
					Weapon weapon = new Weapon();
					weapon.cBaseEquipment = item.weapon.cBaseEquipment;
					weapon.cEquipment = item.weapon.cEquipment;

					ArrayList arrayWeapons = player.GetEquipments();
					arrayWeapons.Add( weapon );
					equipMenu.UpdateEquipmentScrollView( weapon );
				}
			}


			HideDialogue();
			GameObject mask1Human = GameObject.Find( "geo_Unit_003" );
			GameObject arrow = CreateArrow();
			Vector3 pos3D = mask1Human.transform.position;
			pos3D.y += 1.5f;
			Vector3 arrowPos = Get3DObject2DPosition( arrow, pos3D );
			arrow.transform.localPosition = arrowPos;
			FocusObject(null);
			GameObject objectsBoxColliders = GameObject.Find( "ObjectsWithCollider" );
			foreach ( Transform child in objectsBoxColliders.transform ) {
				if ( child.gameObject.GetComponent<BoxCollider>().gameObject.activeSelf ) {
					child.gameObject.GetComponent<BoxCollider>().enabled = false;
				}
				if ( child.gameObject.name == "geo_Unit_003" ) {
					child.gameObject.GetComponent<BoxCollider>().enabled = true;
				}
			}
			return;
		}
		// Closes mask equipping, opens composition, records the step, and points at the campfire
		// again.
		if ( currentKeyDialogue == "Dialogue1_3_CampFire_4_WeaponShieldEquip1" ) {
			HideDialogue();
			bTutorial5_MaskEquip = false;
			bTutorial6_MaskCompose = true;
			Tools.General.WriteFile( "bTutorial5_MaskEquip", "Finished", false );
			HideDialogue();
			//Enable Campfire Column

			GameObject campfire = GameObject.Find ( "SELMETEC_CampfireScene_W1_01_campfire02" );
			campfire.GetComponent<BoxCollider>().enabled = true;

			GameObject arrow = CreateArrow();
			Vector3 pos2D = Get3DObject2DPosition( arrow, campfire.transform.position );
			arrow.transform.localPosition = pos2D;
			pos2D.y += 20;
			FocusObject( null );
			return;
		}
		// Looks for two different entries in Grid_MaskList with the same skill subtype, where the
		// outer entry is unequipped and in the human category. A match saves that subtype and
		// highlights the outer entry's equipped marker. For example, two unequipped human masks
		// with subtype 3 give skillSavedFuse = 3.
		if ( currentKeyDialogue == "Dialogue1_3_CampFire_5_MaskCompose1" ) {
			HideDialogue();
			bool bFoundPlatemail = false;
			GameObject EquipPartyPanel = GameObject.Find ( "Grid_MaskList" );
			for ( int i=0; i<EquipPartyPanel.transform.childCount; i++ ) {
				GameObject itemObj = EquipPartyPanel.transform.GetChild( i ).gameObject;
				GameObject equippedIcon = itemObj.transform.FindChild( "Sprite_Selected_Equiped_BAck" ).gameObject;
				EquipmentCategory category = itemObj.GetComponent<FuseMaskMenu_Buttons_Pressed>().selectedEquipment.cBaseEquipment.category;
				int skillSubType = itemObj.GetComponent<FuseMaskMenu_Buttons_Pressed>().selectedEquipment.skill.subType;
				for ( int j=0; j<EquipPartyPanel.transform.childCount; j++ ) {
					itemObj = EquipPartyPanel.transform.GetChild( j ).gameObject;
					int skillSubType2 = itemObj.GetComponent<FuseMaskMenu_Buttons_Pressed>().selectedEquipment.skill.subType;

					if ( i != j && skillSubType == skillSubType2 && !equippedIcon.activeSelf && category == EquipmentCategory.EC_HUMAN ) {
						skillSavedFuse = skillSubType;
						CreateArrow( new Vector3( 0, 20, 0 ), equippedIcon );
						FocusObject( equippedIcon );


						bFoundPlatemail = true;
						break;
					}
					if ( bFoundPlatemail ) {
						break;
					}
				}
			}//Dialogue1_3_CampFire_5_MaskCompose1
			return;
		}
		// Highlights an unequipped entry whose skill subtype matches the saved one; break stops at
		// the first such entry.
		if ( currentKeyDialogue == "Dialogue1_3_CampFire_5_MaskCompose2" ) {
			HideDialogue();
			GameObject EquipPartyPanel = GameObject.Find ( "Grid_MaskList" );
			for ( int i=0; i<EquipPartyPanel.transform.childCount; i++ ) {
				GameObject itemObj = EquipPartyPanel.transform.GetChild( i ).gameObject;
				GameObject equippedIcon = itemObj.transform.FindChild( "Sprite_Selected_Equiped_BAck" ).gameObject;

				if ( !equippedIcon.activeSelf && itemObj.GetComponent<FuseMaskMenu_Buttons_Pressed>().selectedEquipment.skill.subType == skillSavedFuse ) {
					CreateArrow( new Vector3( 0, 20, 0 ), equippedIcon );
					FocusObject( equippedIcon );
					break;
				}
			}
			return;
		}//Dialogue1_3_CampFire_5_MaskCompose2
		// Points at the fuse manager's reset-to-back button after the fusion line.
		if ( currentKeyDialogue == "Dialogue1_3_CampFire_5_MaskCompose3" ) {
			HideDialogue();
			GameObject fuseMenu = GameObject.Find( "FuseMaskMenu_Manager" );
			FuseMaskMenu_Manager fuseManager = fuseMenu.GetComponent<FuseMaskMenu_Manager>();
			CreateArrow( new Vector3( 0, 20, 0 ), fuseManager.Button_ResetToBack );
			FocusObject( fuseManager.Button_ResetToBack );
			return;
		}
		if ( currentKeyDialogue == "Dialogue1_3_CampFire_5_MaskCompose4" ) {
			HideDialogue();
			GameObject backButton = GameObject.Find( "Button_BackToHomeFromFuseMask" );
			CreateArrow( new Vector3( 0, 20, 0 ), backButton );
			FocusObject( backButton );
			return;
		}
		// Orientation tour: points 20 units above the friend object in the 3D scene and shows the
		// friend line.
		if ( currentKeyDialogue == "Dialogue1_3_CampFire_6_Blacksmith1" ) {
			DeleteArrows();

			GameObject geoFriend = GameObject.Find ( "geo_Friend" );
			GameObject arrow = CreateArrow();
			Vector3 pos2D = Get3DObject2DPosition( arrow, geoFriend.transform.position );
			pos2D.y += 20;
			arrow.transform.localPosition = pos2D;
			ShowDialogue( "System", "Left" );
			UpdateLabelText( "Dialogue1_3_CampFire_7_Friend1" );
			FocusObject( dialogueButton.transform.FindChild( "Background" ).gameObject );
			return;
		}
		// The achievement arrow sits 30 units below its button, so it is turned 180 degrees.
		if ( currentKeyDialogue == "Dialogue1_3_CampFire_7_Friend1" ) {
			DeleteArrows();
			GameObject achievementButton = GameObject.Find ( "Button_Achievement" );
			GameObject arrow = CreateArrow( new Vector3( 0, -30, 0 ), achievementButton );
			Vector3 angles = arrow.transform.localEulerAngles;
			angles.z = 180;
			arrow.transform.localEulerAngles = angles;
			ShowDialogue( "System", "Left" );
			UpdateLabelText( "Dialogue1_3_CampFire_8_Achievements1" );
			FocusObject( dialogueButton.transform.FindChild( "Background" ).gameObject );
			return;
		}
		// Ends the tour at the Options button; the orientation block in OnLevelWasLoaded points
		// there too.
		if ( currentKeyDialogue == "Dialogue1_3_CampFire_8_Achievements1" ) {
			HideDialogue();
			DeleteArrows();
			GameObject options = GameObject.Find ( "Button_Options" );
			CreateArrow( new Vector3( 0, 20, 0 ), options );
			FocusObject( options );
			return;
		}
		// Points at the back button and logs a "Tutorial completed" design event with value 1.
		if ( currentKeyDialogue == "Dialogue1_3_CampFire_9_Help1" ) {
			DeleteArrows();
			HideDialogue();
			GameObject back = GameObject.Find ( "BackButton" );
			CreateArrow( new Vector3( 0, 20, 0 ), back );
			FocusObject( back );

			GA.API.Design.NewEvent( "Tutorial completed", 1f );
			return;
		}//Dialogue1_3_CampFire_9_Help1
	}//NextPressed
	void Update(){
	}
	#endregion
}
