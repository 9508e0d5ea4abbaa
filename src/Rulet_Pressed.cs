/*
 * Drives a roulette with one script shared by the wheel, a respin button named SpriteSpin and a
 * collect button named Button_Collect; the buttons reach the wheel's state through SpinWheel.
 * Releasing the wheel spins it toward a stop angle set by the map indicator, and Update eases the
 * rotation. When the wheel settles, ShowCollectables picks three neighbouring items by angle and
 * tweens them to the loot slots. The respin button puts those items back and asks for a new spin,
 * and the collect button ends the battle or the tutorial.
 */
using UnityEngine;
using GARNOREN.MotM;
using System.Collections;
using System;

public class Rulet_Pressed : MonoBehaviour
{

    public GameObject SpinWheel;
    public GameObject Loot_Sprite_1;
    public GameObject Loot_Sprite_2;
    public GameObject Loot_Sprite_3;
    public GameObject Collect_Button;
    public GameObject[] sprites;
    /// <summary>
    /// Indices into the wheel's sprites, -1 until a spin has finished. The buttons copy them from
    /// the wheel, so they must not be pressed before that.
    /// </summary>
    public int collectedItem1 = -1;
    public int collectedItem2 = -1;
    public int collectedItem3 = -1;
    /// <summary>
    /// Parent and transforms of the three picked sprites before they moved to the loot slots; the
    /// respin button uses them to put the sprites back.
    /// </summary>
    Transform prev_Parent;
    Vector3[] prev_Positions = new Vector3[3];
    Vector3[] prev_Angles = new Vector3[3];


    /// <summary>
    /// bRuletUpdate drives the easing in Update, and bLockRullet stops a press from starting
    /// another spin. bRespun lets only the first finished spin re-enable the spin button.
    /// </summary>
    bool bRuletUpdate = false;
    bool bLockRullet = false;
    bool bRespun = false;
    bool bRuletCompleted = false;

    // Use this for initialization
    void Start()
    {
    }

    void OnPress(bool pressed)
    {
        if (!pressed)
        {

            if (gameObject.name == "SpriteSpin")
            {

                gameObject.transform.FindChild("Pressed").gameObject.SetActive(true);

                collectedItem1 = SpinWheel.GetComponent<Rulet_Pressed>().collectedItem1;
                collectedItem2 = SpinWheel.GetComponent<Rulet_Pressed>().collectedItem2;
                collectedItem3 = SpinWheel.GetComponent<Rulet_Pressed>().collectedItem3;

                GameObject go_Sprite1 = SpinWheel.GetComponent<Rulet_Pressed>().sprites[collectedItem1];
                GameObject go_Sprite2 = SpinWheel.GetComponent<Rulet_Pressed>().sprites[collectedItem2];
                GameObject go_Sprite3 = SpinWheel.GetComponent<Rulet_Pressed>().sprites[collectedItem3];
                
                // Reparents first, then restores the world angle and the local position saved
                // relative to that parent. Only the first sprite's parent was saved, and all three
                // go back under it.
                SpinWheel.GetComponent<Rulet_Pressed>().sprites[collectedItem1].transform.parent = SpinWheel.GetComponent<Rulet_Pressed>().prev_Parent;
                SpinWheel.GetComponent<Rulet_Pressed>().sprites[collectedItem2].transform.parent = SpinWheel.GetComponent<Rulet_Pressed>().prev_Parent;
                SpinWheel.GetComponent<Rulet_Pressed>().sprites[collectedItem3].transform.parent = SpinWheel.GetComponent<Rulet_Pressed>().prev_Parent;
                
                go_Sprite1.transform.eulerAngles = SpinWheel.GetComponent<Rulet_Pressed>().prev_Angles[0];
                go_Sprite2.transform.eulerAngles = SpinWheel.GetComponent<Rulet_Pressed>().prev_Angles[1];
                go_Sprite3.transform.eulerAngles = SpinWheel.GetComponent<Rulet_Pressed>().prev_Angles[2];
                
                go_Sprite1.transform.localPosition = SpinWheel.GetComponent<Rulet_Pressed>().prev_Positions[0];
                go_Sprite2.transform.localPosition = SpinWheel.GetComponent<Rulet_Pressed>().prev_Positions[1];
                go_Sprite3.transform.localPosition = SpinWheel.GetComponent<Rulet_Pressed>().prev_Positions[2];
                

                //lock re-press
                bLockRullet = true;
                // Returns the wheel to 0 degrees so the next spin's end angle maps onto the bands
                // in ShowCollectables.
                SpinWheel.transform.localEulerAngles = new Vector3(0, 0, 0);
				Player player = GameObject.Find("Player").GetComponent<Player>();
		 		// Tutorial 1 always respins to indicator 3. Other battles send a respin request
		 		// with the map ID instead of spinning here.
		 		if(player.tutorialManager.bTutorial1_Battle)
				{
					player.tutorialManager.respinPressed();
					Manager_Battle battleManager = GameObject.Find("Manager").GetComponent<Manager_Battle>();
					Rulet_Pressed rp = battleManager.Container_Rulet.transform.FindChild("Anchor_Right").FindChild("Rulet").FindChild("Rulet").GetComponent<Rulet_Pressed>();
					rp.SpinRulet(3);
				}else{
					Map map = player.getCurrentMap();
					player.RequestSpinBattleRoulette(map.cBaseMap.mapID);	
				}


                // Hiding the button stops another respin until something shows it again.
                gameObject.SetActive(false);
            }
            else if (gameObject.name == "Button_Collect")
            {
              	// Adds a loading panel under UI Root and stops the background track before ending
              	// the battle or tutorial.
              	NGUITools.AddChild(GameObject.Find("UI Root"),  Resources.Load("Prefabs/LoadingPanel") as GameObject);
				
				Player player = GameObject.Find("Player").GetComponent<Player>();
				player.GetSoundManager().StopSound("Upbeat.akb");
                gameObject.transform.FindChild("Pressed").gameObject.SetActive(true);

                collectedItem1 = SpinWheel.GetComponent<Rulet_Pressed>().collectedItem1;
                collectedItem2 = SpinWheel.GetComponent<Rulet_Pressed>().collectedItem2;
                collectedItem3 = SpinWheel.GetComponent<Rulet_Pressed>().collectedItem3;
                if(player.tutorialManager.bTutorial1_Battle)
				{
					player.tutorialManager.Finish_Tutorial1_Battle();
				}else if(player.tutorialManager.bTutorial3_Battle2)
				{
					player.tutorialManager.End_Tutorial3_Battle2();
				}else{
					// Each team unit becomes equipmentID:totalXp:level, for example 12:340:5, in
					// one of four slots that default to "0". The array has four slots, so the loop
					// expects at most four units.
					ArrayList teamUnits = player.GetTeamUnits();
					string unit1UpdateString = "0";
					string unit2UpdateString = "0";
					string unit3UpdateString = "0";
					string unit4UpdateString = "0";
					
					string[] unitUpdateStrings = new string[4];
					unitUpdateStrings[0] = unit1UpdateString;
					unitUpdateStrings[1] = unit2UpdateString;
					unitUpdateStrings[2] = unit3UpdateString;
					unitUpdateStrings[3] = unit4UpdateString;
					for (int i=0; i<teamUnits.Count; i++)
					{
						Unit tempUnit = (Unit)teamUnits[i];
						string tempUnitString = tempUnit.mask.cEquipment.equipmentID.ToString() + ":" + tempUnit.mask.cEquipment.totalXp + ":" + tempUnit.mask.cEquipment.level;;
						unitUpdateStrings[i] =  tempUnitString;	
					}
					
					player.achievementManager.SendAchievement();
					string mapID = player.getCurrentMap().cBaseMap.mapID;
					//CLEAR TURN RATING
					int nofStars = GameObject.Find("Manager").GetComponent<Manager_Battle>().GetNofStars();
					player.Send_EndBattle(mapID, nofStars.ToString());
					
				}
                return;
            }
        }


        
        // Reached by the wheel itself, and by a button after its branch unless it returned. The
        // respin button has just set its own lock, so it never spins here.
        if (!pressed && !bLockRullet)
        {
			Player player = GameObject.Find("Player").GetComponent<Player>();
			Map map = player.getCurrentMap();
            SpinRulet(map.indicator);
			// once_RuletStarted is static, so the tutorial's spin notice fires for the first spin
			// across all instances and is not reset afterwards.
			if (Rulet_Pressed.once_RuletStarted) {
				if(player.tutorialManager.bTutorial1_Battle)
				{
					player.tutorialManager.spinPressed();
				}
				Rulet_Pressed.once_RuletStarted = false;
			}
        }
        
    }
	static bool once_RuletStarted = true;
	/// <summary>
	/// Per-instance guards, so tweenAnimFinish reports the first spin and the respin to the
	/// tutorial once each.
	/// </summary>
	bool once_RuletEnded = true;
	bool once_RuletEnded2 = true;
    /// <summary>
    /// Eases the wheel from 0 to an end angle ten full turns back plus a shift from the indicator,
    /// locks the wheel and starts the spin sound. Indicator 1 gives shift 0; otherwise item = 10 -
    /// indicator and shift = (item - 1) * 45. So indicator 3 gives item 7, shift 270 and end -3870,
    /// which settles at 90 degrees and picks items 1, 2 and 3.
    /// </summary>
    public void SpinRulet(int indicator)
    {
        Rulet_Pressed rp = SpinWheel.GetComponent<Rulet_Pressed>();

        float shift = 0;

        int item = 0;

		if (indicator == 1) {
			shift = 0;
		}else {
			item = 10 - indicator;
			shift = ((item - 1) * 45);
		}

        rp.bRuletUpdate = true;
        rp.bLockRullet = true;
        rp.start = 0;
        rp.end = -3600 - shift;
		GameObject.Find("Player").GetComponent<Player>().GetSoundManager().PlaySound("Sound/Sfx/SE_49_RouletSpin_loop_b.akb");
		// StopAllCoroutines affects only this instance, while the sound coroutine runs on the
		// wheel's component.
		StopAllCoroutines();
		// Started by name, so the 1.3 second delay is passed as the coroutine's single argument.
		rp.StartCoroutine("RouletteSpinCoroutine", 1.3f);
    }
	
	/// <summary>
	/// After the delay, swaps the looping spin sound for the end sound, without waiting for the
	/// wheel to stop.
	/// </summary>
	public IEnumerator RouletteSpinCoroutine(float waitTime) {
		yield return new WaitForSeconds(waitTime);
		
		Player player = GameObject.Find("Player").GetComponent<Player>();
		player.GetSoundManager().StopSound("Sound/Sfx/SE_49_RouletSpin_loop_b.akb");
		player.GetSoundManager().PlaySound("Sound/Sfx/SE_49_RouletEnd.akb");
	}

    void Update()
    {
        if (bRuletUpdate)
        {
            // Velocity is reset to zero each frame, so each step depends only on the distance left
            // and the frame time. The spin counts as done once the reported velocity is above
            // -1.2, when the wheel has nearly reached end.
            float currentRotationVelocity = 0f;
            start = Mathf.SmoothDamp(start, end, ref currentRotationVelocity, 0.15f);

            SpinWheel.GetComponent<UISprite>().transform.localEulerAngles = new Vector3(0, 0, start);

            if (currentRotationVelocity > -1.2)
            {
                bRuletUpdate = false;
                bRuletCompleted = true;
                //show collectables
                ShowCollectables();

                //re-press
				Manager_Battle manager = GameObject.Find("Manager").GetComponent<Manager_Battle>();
                // Only the first finished spin re-enables the spin button; later ones, such as a
                // respin, leave it alone.
                if (!bRespun)
				{
					manager.enableSpinButton(true);
				}
                bRespun = true;
            }
        }
    }

    float start = 0;
    float end = 0;

    /// <summary>
    /// Reads the final angle, which Unity reports between 0 and 360, and maps each band of about 45
    /// degrees to three neighbouring item indices, wrapping from 7 to 0. The bands cover the full
    /// circle.
    /// </summary>
    private void ShowCollectables()
    {
        float rulletRotation = SpinWheel.GetComponent<UISprite>().transform.localEulerAngles.z;

        if (rulletRotation >= 335 || rulletRotation < 20)
        {
            collectedItem1 = 7;
            collectedItem2 = 0;
            collectedItem3 = 1;
        }
        else if (rulletRotation >= 20 && rulletRotation < 65)
        {
            collectedItem1 = 0;
            collectedItem2 = 1;
            collectedItem3 = 2;
        }
        else if (rulletRotation >= 65 && rulletRotation < 110)
        {
            collectedItem1 = 1;
            collectedItem2 = 2;
            collectedItem3 = 3;
        }
        else if (rulletRotation >= 110 && rulletRotation < 154)
        {
            collectedItem1 = 2;
            collectedItem2 = 3;
            collectedItem3 = 4;
        }
        else if (rulletRotation >= 154 && rulletRotation < 199)
        {
            collectedItem1 = 3;
            collectedItem2 = 4;
            collectedItem3 = 5;
        }
        else if (rulletRotation >= 199 && rulletRotation < 244)
        {
            collectedItem1 = 4;
            collectedItem2 = 5;
            collectedItem3 = 6;
        }
        else if (rulletRotation >= 244 && rulletRotation < 290)
        {
            collectedItem1 = 5;
            collectedItem2 = 6;
            collectedItem3 = 7;
        }
        else if (rulletRotation >= 290 && rulletRotation < 335)
        {
            collectedItem1 = 6;
            collectedItem2 = 7;
            collectedItem3 = 0;
        }


        // Always 3, so all three blocks below run.
        int length = 3;

        // sprite 1
        if (length > 0)
        {
            GameObject collectedGO1 = sprites[collectedItem1];
            // Saves the position in the old parent's local space and the angle in world space,
            // matching how the respin button restores them.
            prev_Positions[0] = collectedGO1.transform.localPosition;
            prev_Angles[0] = collectedGO1.transform.eulerAngles;
            prev_Parent = collectedGO1.transform.parent;

            // Each sprite moves under its loot slot's grandparent, then tweens to the slot
            // parent's local position while rotating to zero.
            collectedGO1.transform.parent = Loot_Sprite_1.transform.parent.parent;

            TweenPosition tp = collectedGO1.GetComponent<TweenPosition>();
            tp.enabled = false;
            tp.from = collectedGO1.transform.localPosition;
            tp.to = Loot_Sprite_1.transform.parent.localPosition;
            tp.ResetToBeginning();
            tp.enabled = true;

            TweenRotation tr = collectedGO1.GetComponent<TweenRotation>();
            tr.enabled = false;
            tr.from = collectedGO1.transform.localEulerAngles;
            tr.to = Vector3.zero;
            tr.ResetToBeginning();
            tr.enabled = true;

            // When the first sprite's tween finishes it fills the labels; when the third one's
            // finishes it shows the collect button.
            tp.SetOnFinished(new EventDelegate.Callback(TweenFinishes));

        }

        //shift to next spot by one
        // sprite 2
        if (length > 1)
        {
            GameObject collectedGO2 = sprites[collectedItem2];
            prev_Positions[1] = collectedGO2.transform.localPosition;
            prev_Angles[1] = collectedGO2.transform.eulerAngles;
            collectedGO2.transform.parent = Loot_Sprite_2.transform.parent.parent;


            TweenPosition tp = collectedGO2.GetComponent<TweenPosition>();
            tp.enabled = false;
            tp.from = collectedGO2.transform.localPosition;
            tp.to = Loot_Sprite_2.transform.parent.localPosition;
            tp.ResetToBeginning();
            tp.enabled = true;

            TweenRotation tr = collectedGO2.GetComponent<TweenRotation>();
            tr.enabled = false;
            tr.from = collectedGO2.transform.localEulerAngles;
            tr.to = Vector3.zero;
            tr.ResetToBeginning();
            tr.enabled = true;

        }

        //shift to next spot by one
        // sprite 3
        if (length > 2)
        {
            GameObject collectedGO3 = sprites[collectedItem3];
            prev_Positions[2] = collectedGO3.transform.localPosition;
            prev_Angles[2] = collectedGO3.transform.eulerAngles;
            collectedGO3.transform.parent = Loot_Sprite_3.transform.parent.parent;


            TweenPosition tp = collectedGO3.GetComponent<TweenPosition>();
            tp.enabled = false;
            tp.from = collectedGO3.transform.localPosition;
            tp.to = Loot_Sprite_3.transform.parent.localPosition;
            tp.ResetToBeginning();
            tp.enabled = true;

            TweenRotation tr = collectedGO3.GetComponent<TweenRotation>();
            tr.enabled = false;
            tr.from = collectedGO3.transform.localEulerAngles;
            tr.to = Vector3.zero;
            tr.ResetToBeginning();
            tr.enabled = true;

            tp.SetOnFinished(new EventDelegate.Callback(tweenAnimFinish));;
        }


    }

    /// <summary>
    /// Shows the collect button. In tutorial 1, the first call reports the end of the spin and the
    /// second the end of the respin; later calls report nothing.
    /// </summary>
    public void tweenAnimFinish()
    {
        Collect_Button.SetActive(true);

		Player player = GameObject.Find("Player").GetComponent<Player>();
		if(player.tutorialManager.bTutorial1_Battle)
		{
			if(once_RuletEnded)
			{
				player.tutorialManager.spinFinish();
				once_RuletEnded = false;
			}else if(once_RuletEnded2)
			{
				player.tutorialManager.respinFinish();
				once_RuletEnded2 = false;
			}
		}

    }

    /// <summary>
    /// Writes a localized name into the Label beside each loot slot, using the sprite name split at
    /// Sozai. For example, OreSozai3 gives Ore and 3 and the key ING_Equip_Ore3, and names other
    /// than Ore, Wood, Bone and Leather use ING_Mask_. A sprite name without Sozai shows Arena
    /// Ticket.
    /// </summary>
    public void TweenFinishes()
    {
		 Player player = GameObject.Find("Player").GetComponent<Player>();
		GameObject select1 = sprites[collectedItem1];
        GameObject select2 = sprites[collectedItem2];
        GameObject select3 = sprites[collectedItem3];

        ArrayList Select = new ArrayList();
        Select.Add(select1);
        Select.Add(select2);
        Select.Add(select3);

        ArrayList Sprite = new ArrayList();
        Sprite.Add(Loot_Sprite_1);
        Sprite.Add(Loot_Sprite_2);
        Sprite.Add(Loot_Sprite_3);
        
		string[] separators = {"Sozai"};

        for (int i = 0; i < 3; i++)
        {
            GameObject selectedSprite = (GameObject)Select[i];
            string tempName = selectedSprite.GetComponent<UISprite>().spriteName;
            
			string[] tempArray = tempName.Split(separators, StringSplitOptions.None);
			
			if(tempArray.Length >1){
				string Recipe_ItemName = tempArray[0];
				string Recipe_ItemNumber = tempArray[1];
				
            	int partType = 0;
				if(Recipe_ItemName == "Ore" ||Recipe_ItemName == "Wood" || Recipe_ItemName == "Bone" || Recipe_ItemName == "Leather"){
					partType = 0;
				}else{ 
					partType = 1;
				}

				string Ingredient_ItemName = string.Empty;
				if(partType == 0){
					Ingredient_ItemName = player.localizationManager.GetDialogueString("ING_Equip_"+ Recipe_ItemName + Recipe_ItemNumber);
				}else{
					Ingredient_ItemName = player.localizationManager.GetDialogueString("ING_Mask_"+ Recipe_ItemName + Recipe_ItemNumber);	
				}
	            
				
	            GameObject lootSprite = (GameObject)Sprite[i];
	            // The Label is a child of the loot sprite's grandparent.
	            lootSprite.transform.parent.parent.FindChild("Label").GetComponent<UILabel>().text = Ingredient_ItemName;

			
			}else{
				GameObject lootSprite = (GameObject)Sprite[i];
				 lootSprite.transform.parent.parent.FindChild("Label").GetComponent<UILabel>().text = "Arena Ticket";
			}

        }
    }
}
