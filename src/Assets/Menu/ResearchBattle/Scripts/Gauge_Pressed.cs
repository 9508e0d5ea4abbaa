/*
 * Lets the player drag a skill icon off the battle gauge onto a target to cast the acting unit's
 * mask skill. On the first drag frame it clones the gauge sprite that matches the unit's mask
 * rarity into the UI root and asks Interpreter_Battle to draw rings under valid targets. Each
 * later drag frame moves the clone and raycasts from the mouse to choose selectedChar, growing the
 * clone over a valid target and shrinking it over ground. On mouse-button release, Update removes
 * the rings and clears the Controls_Battle drag flag. If a target is held it casts through
 * CurrentUnit_UseMaskSkill, then destroys the clone.
 */
using System;
using UnityEngine;
using GARNOREN.MotM;

public class Gauge_Pressed : MonoBehaviour
{
	/// <summary>
	/// Set by the first drag frame and cleared by OnPress. While it is false, the next OnDrag
	/// builds a new clone and Update may destroy the existing one.
	/// </summary>
	private bool isDragged = false;
    private GameObject createdLabel;
    /// <summary>
    /// Zero-based: OnDrag checks whether skill index+1 is available.
    /// </summary>
    public int index;
    /// <summary>
    /// Object that carries Manager_Gauge, Interpreter_Battle and Manager_Battle, all reached
    /// through GetComponent.
    /// </summary>
    public GameObject Manager;
	/// <summary>
	/// Target under the mouse on the latest drag frame, or null. Update casts on it at release.
	/// </summary>
	GameObject selectedChar;
	GameObject controls;
	GameObject uiRoot;
	GameObject manager;
	bool bPressed;
	GameObject cloneGameObject;

    // Use this for initialization
	void Start () 
    {
		controls = GameObject.Find("Controls");
		uiRoot = GameObject.Find("UI Root");
	}
	
	/// <summary>
	/// A press sets bPressed and clears isDragged. A release after a drag does the same, so Update
	/// still runs at mouse-up and, with isDragged now false, destroys the clone. A release with no
	/// drag only clears bPressed.
	/// </summary>
	void OnPress(bool pressed)
    {
		if (pressed == false)
		{
			bPressed = false;
		}
		if (pressed == false && isDragged == false)
		{

		}
		else
		{
			bPressed = true;
			isDragged = false;
		}
	}
	
	void OnDrop(GameObject drag)
    {
	}
	
	void OnDrag(Vector2 delta)
    {
		// Raised before the availability check, so it is set even for an unavailable skill. Only
		// Update clears it, at mouse-up.
		controls.GetComponent<Controls_Battle>().bGaugeDragging = true;
		bool bAvailable = Manager.GetComponent<Manager_Gauge>().isSkillAvailable(index+1);

		if (bAvailable == false)
        {
            return;
        }
		
		if (!isDragged)
        {
            GameObject sprite = gameObject.transform.parent.gameObject;
            GameObject unit = Manager.GetComponent<Interpreter_Battle>().GetCurrentUnit();
            int rarity = unit.GetComponent<Char>().GetUnit().mask.cBaseEquipment.rarity;
            GameObject original = sprite.transform.FindChild("Skill" + rarity.ToString() + "_Sprite").gameObject;
			createdLabel = NGUITools.AddChild(uiRoot, original);
			// Parenting to this object first makes the scale and offset relative to the gauge
			// icon. Moving it back under the UI root keeps that world placement, because setting
			// transform.parent preserves world position.
			createdLabel.transform.parent = transform;
			createdLabel.transform.localScale = new Vector3(1f, 1f, 1f);
            createdLabel.transform.localPosition = new Vector3(0, -5.928925f, 0);
            createdLabel.transform.parent = uiRoot.transform;
			createdLabel.transform.FindChild("Orange").gameObject.SetActive(true);
			createdLabel.transform.FindChild("GraySprite").gameObject.SetActive(false);

			Player player = Manager.GetComponent<Manager_Battle>().player;
			GameObject currentUnit = Manager.GetComponent<Interpreter_Battle>().GetCurrentUnit();
			SkillTargetType skillTargetType = player.localizationManager.GetSkillTargetType(currentUnit.GetComponent<Char>().GetSkillMaskType().ToString());
			Manager.GetComponent<Interpreter_Battle>().ActivateGaugeFeetColors(skillTargetType);
        }
		
		isDragged = true;
        // The drag delta is in screen pixels. The pixel size adjustment converts it to UI units so
        // the clone follows the pointer.
        createdLabel.transform.localPosition = createdLabel.transform.localPosition + (Vector3)(delta * UIRoot.GetPixelSizeAdjustment(createdLabel));


        Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
        // Cleared on every drag frame, so a release over nothing valid casts nothing.
        selectedChar = null;
        RaycastHit hit;
        if (Physics.Raycast(ray, out hit))
        {
			bool bAlliesFeetColored = Manager.GetComponent<Interpreter_Battle>().bAlliesFeetColored;
			string feetColoredTag = "Enemy";
			if (bAlliesFeetColored)
			{
				feetColoredTag = "Ally";
			}
			Player player = Manager.GetComponent<Manager_Battle>().player;
			GameObject currentUnit = Manager.GetComponent<Interpreter_Battle>().GetCurrentUnit();
			SkillTargetType skillTargetType = player.localizationManager.GetSkillTargetType(currentUnit.GetComponent<Char>().GetSkillMaskType().ToString());
			// Self skills accept only the acting unit. Other types accept only the tag that
			// Interpreter_Battle ringed: Ally if bAlliesFeetColored, else Enemy.
			if(skillTargetType == SkillTargetType.STT_SELF)
			{
				if(hit.transform.gameObject == currentUnit)
				{
					selectedChar = hit.transform.gameObject;
					Vector3 scale = createdLabel.transform.localScale;
					// The thresholds sit just above 0.5 and just below 0.75. The tween restarts
					// only when the clone is at the opposite size, so hovering does not retrigger
					// it each frame.
					if(scale.x < 0.51f)
					{
						TweenScale widget = createdLabel.GetComponent<TweenScale>();
						widget.enabled = false;
						widget.from = new Vector3(0.5f, 0.5f, 0.5f);
						widget.to = new Vector3(0.75f, 0.75f, 0.75f);
						widget.ResetToBeginning();
						widget.enabled = true;
					}
				}
				else
				{
					Vector3 scale = createdLabel.transform.localScale;
					if(scale.x > 0.7499f)
					{
						TweenScale widget = createdLabel.GetComponent<TweenScale>();
						widget.enabled = false;
						widget.from = new Vector3(0.75f, 0.75f, 0.75f);
						widget.to = new Vector3( 0.5f, 0.5f, 0.5f);
						widget.ResetToBeginning();
						widget.enabled = true;
					}
				}
			}
			else if(hit.transform.gameObject.tag == feetColoredTag)
            {
                selectedChar = hit.transform.gameObject;
				Vector3 scale = createdLabel.transform.localScale;
				if(scale.x < 0.51f)
				{
					TweenScale widget = createdLabel.GetComponent<TweenScale>();
					widget.enabled = false;
					widget.from = new Vector3(0.5f, 0.5f, 0.5f);
					widget.to = new Vector3(0.75f, 0.75f, 0.75f);
					widget.ResetToBeginning();
					widget.enabled = true;
				} 
            }
            else if (hit.transform.gameObject.tag == "Ground")
			{
              	Vector3 scale  = createdLabel.transform.localScale;
            	if (scale.x > 0.74999f)
            	{
            		TweenScale widget = createdLabel.GetComponent<TweenScale>();
    				widget.enabled = false;
    				widget.from = new Vector3(0.75f, 0.75f, 0.75f );
    				widget.to = new Vector3( 0.5f, 0.5f, 0.5f ); 
    				widget.ResetToBeginning();
    		    	widget.enabled = true;	
            	} 
				selectedChar = null;
            }
        }
	}
	
	void Update ()
	{
		if (!bPressed)
		{
			return;
		}
		if (Input.GetMouseButtonUp(0))
		{
			bPressed = false;
			Manager.GetComponent<Interpreter_Battle>().CancelGaugeFeetColors();
			controls.GetComponent<Controls_Battle>().bGaugeDragging = false;
			if (selectedChar)
            {
				controls.GetComponent<Controls_Battle>().bSkipFrame = true;

				GameObject unit = Manager.GetComponent<Interpreter_Battle>().GetCurrentUnit();
            	int rarity = unit.GetComponent<Char>().GetUnit().mask.cBaseEquipment.rarity;
                // Passing rarity - 1 lets CurrentUnit_UseMaskSkill add 1 back. For example, rarity
                // 3 gives gauge index 2, which uses skill 3.
                Manager.GetComponent<Interpreter_Battle>().CurrentUnit_UseMaskSkill(selectedChar, rarity - 1);
				selectedChar = null;
			}
		}
		
		// Reached only while bPressed is set, because of the early return above.
		if (!isDragged && createdLabel != null)
		{
			Destroy(createdLabel);
			createdLabel = null;
		}
	}
}
