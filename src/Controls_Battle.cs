/*
 * Handles pointer input during battle. A press held on an ally or enemy opens a skill-information
 * popup after 0.25 s, unless the pointer moves first. Tapping a selectable ally selects it and
 * shows its circle and a ground marker. Dragging draws a line from that ally to the point under
 * the pointer, and snaps the line to an enemy when the pointer reaches one. Releasing while
 * snapped sends an attack to Interpreter_Battle. Flags kept across frames carry the press and drag
 * state from one Update to the next.
 */
using UnityEngine;

using System.Collections;


class Controls_Battle : MonoBehaviour
{
	/// <summary>
	/// Ally picked by the last tap on an "Ally" object, or set through setSelectedChar. Nothing in
	/// this class clears it.
	/// </summary>
	private GameObject selected_char;

	public GameObject Circle_Selection_Prefab;

	/// <summary>
	/// The selected ally's own circle widget, fetched from Char.GetCircleWidget. It is shown and
	/// hidden, never destroyed here.
	/// </summary>
	private GameObject Circle_Selection;

	/// <summary>
	/// Circle widget of the enemy currently snapped to, fetched from that enemy's Char.
	/// </summary>
	private GameObject Circle_Selection_Enemy;

	/// <summary>
	/// Ground marker instantiated from a Resources prefab each time an ally is selected. The
	/// previous instance is destroyed first. The marker is also destroyed when an attack is issued.
	/// </summary>
	private GameObject Circle_Selection_Ground;

	/// <summary>
	/// True from tapping an ally until the release of that press; it gates line drawing and
	/// ground-marker movement.
	/// </summary>
	private bool bCharacterSelected;

	/// <summary>
	/// True while the drag is snapped to an enemy. A release while it is true issues the attack.
	/// </summary>
	private bool bStickToEnemy;

	private bool bMouseDownHold;

	private bool bStickToAlly;

	private GameObject selectedEnemy;

	public Color blueColor;

	public Color greenColor;

	public Color lightGreen;

	private bool bOpenedDebugTool;

	public GameObject panel_DebugToolContainer;

	public GameObject Battle_Manager;

	public bool bGaugeDragging;

	/// <summary>
	/// When another component sets this, the next Update clears it and skips all click handling for
	/// that frame.
	/// </summary>
	public bool bSkipFrame;

	public bool bAutoAttack;

	/// <summary>
	/// Enemy most recently snapped to. Hovering that same enemy again does not reset the snap, so
	/// the snap setup is not repeated.
	/// </summary>
	private GameObject lastStickedEnemy;

	/// <summary>
	/// Popup instance. It is non-null only while the popup is shown, and it is destroyed on
	/// release.
	/// </summary>
	private GameObject skillInfoObj;

	/// <summary>
	/// Unit under the pointer at press time, read later by CharacterSelected_Coroutine.
	/// </summary>
	private GameObject selected_char_skillInfo;



	private bool bDebugToolAnim_Completed = true;

	/// <summary>
	/// When false, taps no longer select allies, but the skill popup still works.
	/// </summary>
	public bool bUnitSelectionAvailable = true;

	/// <summary>
	/// Gates selection, dragging and attacking. The popup handling earlier in Update runs
	/// regardless.
	/// </summary>
	public bool bPlayerCanControl = true;

	private LineRenderer lineRenderer;

	private GARNOREN.MotM.Player player;

	private Vector3 tmpMousePosition = Vector3.zero;

	/// <summary>
	/// Last raycast point on the ground or on the selected ally while dragging.
	/// </summary>
	private Vector3 destination_point = Vector3.zero;

	/// <summary>
	/// Prevents starting a second popup coroutine while one is pending.
	/// </summary>
	private bool bCharacterSelected_CoroutineRunning;

	/// <summary>
	/// Set once per press so that holding the button does not restart the popup timer; cleared on
	/// release.
	/// </summary>
	private bool bCoroutineStarted;

	private bool bFingerPressed;

	/// <summary>
	/// Set when the pointer moves before the popup appears; it blocks the popup until release.
	/// </summary>
	private bool bSkillShowDenied;

	private bool bFingerPressedMoved;

	/// <summary>
	/// blueColor is overwritten with this object's material color, so any Inspector value for it is
	/// replaced. The Player lookup needs an object named "Player", or GetComponent is called on
	/// null.
	/// </summary>
	void Start()
	{
		Application.targetFrameRate = 60;
		this.blueColor = this.renderer.material.color;
		this.greenColor = new Color(0.537254918f, 0.882352948f, 0.0862745121f);
		this.player = GameObject.Find("Player").GetComponent<GARNOREN.MotM.Player>();
		// Update uses this LineRenderer without a null check, so it must sit on the same
		// GameObject.
		this.lineRenderer = base.GetComponent<LineRenderer>();
	}


	public GameObject getSelectedChar()
	{
		return this.selected_char;
	}

	public GameObject getSelectedEnemy()
	{
		return this.selectedEnemy;
	}

	public void setSelectedChar(GameObject selected)
	{
		this.selected_char = selected;
	}

	/// <summary>
	/// Hides the panel only when the tween's target alpha is below 0.1, which means a fade-out; a
	/// fade-in leaves the panel active.
	/// </summary>
	public void DebugToolAnimCompleted()
	{
		this.bDebugToolAnim_Completed = true;
		TweenAlpha component = this.panel_DebugToolContainer.GetComponent<TweenAlpha>();
		if (component.to < 0.1f)
		{
			this.panel_DebugToolContainer.SetActive(false);
		}
	}

	/// <summary>
	/// Update passes half the shrink tween's duration (0.25 s of 0.5 s), so the enemy circle
	/// disappears midway through shrinking.
	/// </summary>
	private IEnumerator CircleEnemyAnimFinished(float waitTime)
	{
		yield return new WaitForSeconds(waitTime);
        this.Circle_Selection_Enemy.SetActive(false);
	}

	/// <summary>
	/// After the delay, builds the popup for the pressed unit under "UI Root", centred at half
	/// scale. It adds one row per active skill behaviour that is not a shield, stacked 70 units
	/// apart (0, -70, -140, …). UpdateBorder then runs after all rows exist.
	/// </summary>
	private IEnumerator CharacterSelected_Coroutine(float waitTime)
	{
        yield return new WaitForSeconds (waitTime);
		Char character = this.selected_char_skillInfo.GetComponent<Char>();
		Unit unitChar = character.GetUnit ();
		// A skill subType of 0 produces no popup at all.
		if (unitChar.mask.skill.subType != 0) {
			this.skillInfoObj = NGUITools.AddChild (GameObject.Find ("UI Root"), (GameObject)Resources.Load ("Prefabs/CraftEquipment/Skill_Information_Popup_Battle"));
			this.skillInfoObj.transform.GetComponent<Skill_Information> ().SetSkillInformations (1, unitChar.mask.skill.subType, unitChar.mask.cEquipment.skillLevel);
			this.skillInfoObj.transform.localPosition = new Vector3 (0f, 0f, 0f);
			this.skillInfoObj.transform.localScale = new Vector3 (0.5f, 0.5f, 0.5f);
			this.skillInfoObj.transform.GetComponent<Skill_Information> ().DeleteSkillEffects ();
			float YOffset = 0f;
			foreach (ActiveSkillBehaviour asb in character.activeSkillBehaviours) {
				if (asb.equipmentType != EquipmentType.ET_SHIELD) {
					string iconSpriteStr = player.localizationManager.GetSkillBehaviorStatusSprite (asb.skillBehaviour.ToString ());
					string behaviourDesc = player.localizationManager.GetSkillBehaviorDescription (asb.skillBehaviour.ToString ());
					float param = player.localizationManager.GetSkillBehaviourParameter (asb.skillEquipmentType, asb.skillBehaviour, asb.strength, asb.skillLevel);
					bool skillStrengthAvailable = player.localizationManager.bSkillStrengthAvailable (asb.skillEquipmentType, asb.skillBehaviour, asb.strength);
					string strElementAdv = string.Empty;
					// Writes "Medium" back onto the behaviour itself, so neither branch below runs
					// and no elemental-advantage text is added.
					if (!skillStrengthAvailable) {
						asb.strength = "Medium";
					}
					// Shows the gain over the Medium value in green, using NGUI colour tags.
					// Example: param 30 and Medium 25 gives "+5".
					if (asb.strength == "High") {
						float paramMed = player.localizationManager.GetSkillBehaviourParameter (asb.skillEquipmentType, asb.skillBehaviour, "Medium", asb.skillLevel);
						float diff = param - paramMed;
						strElementAdv = "([3ECF1C]+" + diff + "[-] Elemental Adv.)";
					}
					// Shows the loss in red as a magnitude. Example: param 20 and Medium 25 gives
					// diff -5, which becomes Abs 5 and is shown as "-5".
					if (asb.strength == "Low") {
						float paramMed = player.localizationManager.GetSkillBehaviourParameter (asb.skillEquipmentType, asb.skillBehaviour, "Medium", asb.skillLevel);
						float diff = param - paramMed;
						diff = Mathf.Abs (diff);
						strElementAdv = "([FC4242]-" + diff + "[-] Elemental Adv.) ";
					}
					int nofTurns = asb.GetTurnCounter ();
					// With a (p2) placeholder, (p2) receives the elemental text plus the turn
					// count and (p1) receives the parameter. Otherwise (p1) receives the turn
					// count.
					if (behaviourDesc.Contains ("(p2)")) {
						behaviourDesc = behaviourDesc.Replace ("(p2)", strElementAdv + nofTurns.ToString ());
						behaviourDesc = behaviourDesc.Replace ("(p1)", param.ToString ());
					} else {
						behaviourDesc = behaviourDesc.Replace ("(p1)", nofTurns.ToString ());
					}

					GameObject skillEffectItem = this.skillInfoObj.transform.GetComponent<Skill_Information> ().CreateSkillEffect_Item (iconSpriteStr, behaviourDesc);
					Vector3 pos = skillEffectItem.transform.localPosition;
					pos.y = YOffset;
					skillEffectItem.transform.localPosition = pos;
					YOffset -= 70f;
				}
			}
			this.skillInfoObj.transform.GetComponent<Skill_Information> ().UpdateBorder ();
		}
	}

	/// <summary>
	/// Movement is checked before the bSkipFrame return, so moving still cancels a pending popup on
	/// a skipped frame.
	/// </summary>
	void Update()
	{
		float axis = Input.GetAxis ("Mouse X");
		float axis2 = Input.GetAxis ("Mouse Y");
		if (Mathf.Abs (axis) > 0.3f || Mathf.Abs (axis2) > 0.3f) {
			// Movement only denies a popup that has not appeared yet; a popup already shown stays
			// until release.
			if (this.bFingerPressed && this.skillInfoObj == null) {
				this.bSkillShowDenied = true;
				base.StopCoroutine ("CharacterSelected_Coroutine");
				this.bCharacterSelected_CoroutineRunning = false;
			}
			if (this.bFingerPressed) {
				this.bFingerPressedMoved = true;
			}
		}
		if (this.bSkipFrame)
		{
			this.bSkipFrame = false;
			return;
		}
		if (Input.GetMouseButtonDown (0)) {
			this.bFingerPressed = true;
			Ray ray = Camera.main.ScreenPointToRay (Input.mousePosition);
			RaycastHit raycastHit;
			if (Physics.Raycast (ray, out raycastHit) && (raycastHit.transform.gameObject.tag == "Ally" || raycastHit.transform.gameObject.tag == "Enemy")) {
				this.selected_char_skillInfo = raycastHit.transform.gameObject;
				if (!this.bFingerPressedMoved && !this.bCoroutineStarted && !this.bSkillShowDenied) {
					if (!this.bCharacterSelected_CoroutineRunning) {
						base.StartCoroutine ("CharacterSelected_Coroutine", 0.25f);
						this.bCharacterSelected_CoroutineRunning = true;
					}
					this.bCoroutineStarted = true;
				}
			}
		}
		// Release always cancels any pending popup, destroys a shown one and resets every
		// per-press flag.
		if (Input.GetMouseButtonUp (0)) {
			base.StopCoroutine ("CharacterSelected_Coroutine");
			this.bCharacterSelected_CoroutineRunning = false;
			if (this.skillInfoObj != null) {
				NGUITools.Destroy (this.skillInfoObj);
				this.skillInfoObj = null;
			}
			this.bCoroutineStarted = false;
			this.bFingerPressed = false;
			this.bSkillShowDenied = false;
			this.bFingerPressedMoved = false;
		}
		if (this.bPlayerCanControl)
		{
			if (Input.GetMouseButtonDown(0) && this.bUnitSelectionAvailable)
			{
				Ray ray2 = Camera.main.ScreenPointToRay(Input.mousePosition);
				RaycastHit raycastHit2;

				if (Physics.Raycast(ray2, out raycastHit2))
				{
					if (raycastHit2.transform.gameObject.tag == "Ally")
					{
						this.selected_char = raycastHit2.transform.gameObject;
						// An unselectable ally ends this Update early, which also skips the
						// circle-follow step at the end of this frame.
						if(!this.selected_char.GetComponent<Char_Ally>().GetSelectable()) return;

						this.selected_char.GetComponent<Char_Ally>().Selected_By_User();
						// Hides the previously selected ally's circle before switching to the new
						// one.
						if (this.Circle_Selection && this.Circle_Selection.activeSelf)
						{
							this.Circle_Selection.SetActive(false);
						}
						Vector3 position = this.selected_char.transform.position;
						position.y = 0.0001f;
						this.Circle_Selection = this.selected_char.GetComponent<Char>().GetCircleWidget();
						this.Circle_Selection.GetComponent<TweenScale>().duration = 1f;
						this.Circle_Selection.GetComponent<TweenScale>().enabled = true;
						this.Circle_Selection.SetActive(true);
						this.bCharacterSelected = true;
						this.Circle_Selection.renderer.material.SetColor("_Color", this.blueColor);
						if (this.Circle_Selection_Ground)
						{
							UnityEngine.Object.Destroy(this.Circle_Selection_Ground);
							this.Circle_Selection_Ground = null;
						}
						// The marker starts at the ally's position; during the drag it follows the
						// pointer.
						this.Circle_Selection_Ground = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("Prefabs/Circle_SelectionAlly"), position, Quaternion.identity);
					}
				}
			}
			Vector3 mousePosition = Input.mousePosition;
			Vector3 mouseDelta = mousePosition - this.tmpMousePosition;
			if (mouseDelta.x != 0f || mouseDelta.y != 0f)
			{
				// Releasing while snapped to an enemy attacks. The enemy circle shrinks from its
				// current scale to zero over 0.5 s, the ground marker is destroyed and the ally
				// circle is hidden.
				if (Input.GetMouseButtonUp(0))
				{
					if (this.selected_char && this.bStickToEnemy)
					{
						// An unselectable ally returns before Attack, so this release leaves the
						// markers and the line as they are.
						if (!selected_char.GetComponent<Char_Ally>().GetSelectable()) return;
						this.Battle_Manager.GetComponent<Interpreter_Battle>().Attack(this.selected_char, this.selectedEnemy, true);
						if (this.Circle_Selection_Enemy.activeSelf)
						{
							TweenScale component = this.Circle_Selection_Enemy.GetComponent<TweenScale>();
							component.enabled = false;
							component.from = this.Circle_Selection_Enemy.transform.localScale;
							component.to = component.from * 0f;
							component.duration = 0.5f;
							component.ResetToBeginning();
							component.enabled = true;
							base.StartCoroutine("CircleEnemyAnimFinished", component.duration * 0.5f);

						}
						if (this.Circle_Selection_Ground)
						{
							UnityEngine.Object.Destroy(this.Circle_Selection_Ground);
							this.Circle_Selection_Ground = null;
						}
						if (this.Circle_Selection.activeSelf)
						{
							this.Circle_Selection.SetActive(false);
						}
					}
					// A marker that survived, meaning no attack was made, plays a burst tween from
					// half its scale to 2.5 times that. Example: scale 1 tweens from 0.5 to 1.25.
					if (this.Circle_Selection_Ground)
					{
						TweenScale component1 = this.Circle_Selection_Ground.GetComponent<TweenScale>();
						component1.enabled = false;
						component1.from = this.Circle_Selection_Ground.transform.localScale * 0.5f;
						component1.to = 2.5f * component1.from;
						component1.ResetToBeginning();
						component1.enabled = true;
					}
					this.lineRenderer.enabled = false;
					this.bCharacterSelected = false;
					this.bMouseDownHold = false;
				}
				if (this.selected_char)
				{
					Ray ray3 = Camera.main.ScreenPointToRay(Input.mousePosition);
					RaycastHit raycastHit3;
					if (Physics.Raycast(ray3, out raycastHit3))
					{
						// Unsnaps when the pointer is over the ground, over the selected ally, or
						// over a different enemy. Example: moving from enemy A to enemy B first
						// clears bStickToEnemy here, so the block below snaps to B. Returning to A
						// right after snapping to it matches nothing here, so the snap stays.
						if (raycastHit3.transform.gameObject.tag == "Ground" || raycastHit3.transform.gameObject == this.selected_char || raycastHit3.transform.gameObject.tag == "Enemy" && this.lastStickedEnemy != raycastHit3.transform.gameObject)
						{
							this.bStickToEnemy = false;
							this.bStickToAlly = false;
							// Leaving an enemy hides its circle and restarts the ally circle's
							// tween.
							if (this.Circle_Selection_Enemy != null && this.Circle_Selection_Enemy.activeSelf)
							{
								this.Circle_Selection_Enemy.SetActive(false);
								TweenScale tweenScale = this.Circle_Selection.GetComponent<TweenScale>();
								tweenScale.enabled = true;
								this.bStickToEnemy = false;

							}
							if (!this.lineRenderer.enabled && this.bCharacterSelected) {
								lineRenderer.enabled = true;
							}
							// The line starts on the ground plane, pushed toward the pointer by
							// 0.65 of the ally circle's radius. Example: a circle scale x of 2
							// gives radius 1 and an offset of 0.65. The line ends 0.24 short of
							// the hit point at height 0.03.
							if (this.bCharacterSelected) {
								Vector3 from_point = this.selected_char.transform.position;
								Vector3 hit_point = raycastHit3.point;
								from_point.y = 0f;
								hit_point.y = 0f;
								Vector3 direction = raycastHit3.point - from_point;
								direction.Normalize();
							
								GameObject selected_circle_widget = this.selected_char.GetComponent<Char>().GetCircleWidget();		

								float radius = selected_circle_widget.transform.localScale.x * 0.5f;
								from_point += direction * radius * 0.65f;
								hit_point -= direction * 0.24f;
								hit_point.y = 0.03f;
								lineRenderer.SetPosition (0, from_point);
								lineRenderer.SetPosition (1, hit_point);							
								this.destination_point = raycastHit3.point;
							}
						}
						if(raycastHit3.transform.gameObject.tag == "Enemy" && !this.bStickToEnemy && this.bCharacterSelected)
						{
							this.lastStickedEnemy = raycastHit3.transform.gameObject;
							this.Circle_Selection.renderer.material.SetColor("_Color", Color.red);
							this.renderer.material.SetColor("_Color", Color.red);
							this.bStickToEnemy = true;
							this.selectedEnemy = raycastHit3.transform.gameObject;
							if (this.Circle_Selection_Enemy)
							{
								this.Circle_Selection_Enemy.SetActive(false);
							}
							this.Circle_Selection_Enemy = this.selectedEnemy.GetComponent<Char>().GetCircleWidget();
							this.Circle_Selection_Enemy.SetActive(true);
							this.Circle_Selection_Enemy.renderer.material.color = Color.red;
							this.Circle_Selection_Enemy.GetComponent<TweenScale>().enabled = false;
							Vector3 from = this.Circle_Selection_Enemy.GetComponent<TweenScale>().from;
							this.Circle_Selection_Enemy.transform.localScale = from;
							this.Circle_Selection.GetComponent<TweenScale>().enabled = false;
							from = this.Circle_Selection.GetComponent<TweenScale>().from;
							this.Circle_Selection.transform.localScale = from;

							Vector3 charPos = this.selected_char.transform.position;
							charPos.y = 0f;
							Vector3 direction = this.selectedEnemy.transform.position - charPos;
							direction.Normalize ();
							Vector3 lineEnd = this.selectedEnemy.transform.position - direction * 0.3f;
							lineRenderer.SetPosition (1, lineEnd);

							this.selectedEnemy.GetComponent<Char>().Selected_By_User();
							if (Circle_Selection_Ground)
							{
								this.Circle_Selection_Ground.SetActive(false);
							}
						}
						// Over an enemy or another ally, only the line start is re-aimed each
						// frame; the end comes from the snap code.
						if (raycastHit3.transform.gameObject.tag == "Enemy" && this.selected_char) {
							Vector3 from_position = this.selected_char.transform.position;
							from_position.y = 0f;
							Vector3 direction = raycastHit3.point - from_position;
							direction.Normalize ();
							GameObject selected_circle_widget = this.selected_char.GetComponent<Char>().GetCircleWidget();
							float radius = selected_circle_widget.transform.localScale.x * 0.5f;
							from_position += direction * radius * 0.65f;
							lineRenderer.SetPosition (0, from_position);
						}
						if (raycastHit3.transform.gameObject.tag == "Ally" && raycastHit3.transform.gameObject != this.selected_char && this.selected_char) {
							Vector3 from_position = this.selected_char.transform.position;
							from_position.y = 0f;
							Vector3 direction = raycastHit3.point - from_position;
							direction.Normalize ();
							GameObject selected_circle_widget = this.selected_char.GetComponent<Char>().GetCircleWidget();
							float radius = selected_circle_widget.transform.localScale.x * 0.5f;
							from_position += direction * radius * 0.65f;
							lineRenderer.SetPosition (0, from_position);
						}
						// Back on the ground or on the ally, colours return to blue and the enemy
						// is told it is unselected. The ground marker reappears, and it moves to
						// the pointer only while the ally is still selected.
						if (raycastHit3.transform.gameObject.tag == "Ground" || raycastHit3.transform.gameObject == this.selected_char)
						{
							Vector3 point = raycastHit3.point;
							if (this.Circle_Selection != null && this.Circle_Selection.activeSelf) {
								this.Circle_Selection.renderer.material.SetColor ("_Color", this.blueColor);
							}
							this.renderer.material.SetColor("_Color", this.blueColor);
							if (this.selectedEnemy)
							{
								this.selectedEnemy.GetComponent<Char>().UnSelected_By_User();
							}
							if (this.Circle_Selection_Ground)
							{
								if (!this.Circle_Selection_Ground.activeSelf)
								{
									this.Circle_Selection_Ground.SetActive(true);
								}
								if (this.bCharacterSelected)
								{
									point.y = 0.03f;
									this.Circle_Selection_Ground.transform.position = point;
								}
							}
						}
					}
				}
			}
			this.tmpMousePosition = mouseDelta;
			// While snapped, recomputes the line end every frame from the enemy's current
			// position, pulled back by 0.65 of the enemy circle's radius, so the line stays
			// attached to a moving enemy.
			if (this.bStickToEnemy && this.selectedEnemy != null && this.selected_char != null)
			{
				Vector3 targetPos = this.selectedEnemy.transform.position;
				targetPos.y = 0f;
				Vector3 charPos = this.selected_char.transform.position;
				charPos.y = 0f;
				Vector3 direction = targetPos - charPos;
				direction.Normalize();
				GameObject selected_circle_widget = this.selectedEnemy.GetComponent<Char>().GetCircleWidget();
				float radius = selected_circle_widget.transform.localScale.x * 0.5f;
				Vector3 lineEnd = targetPos - direction * radius * 0.65f;
				if (this.Circle_Selection_Enemy.activeSelf)
				{
					this.Circle_Selection_Enemy.transform.position = targetPos;
				}
				lineRenderer.SetPosition (1, lineEnd);

			}
			if (this.bStickToAlly && this.selectedEnemy != null)
			{
				Vector3 targetPos = this.selectedEnemy.transform.position;
				targetPos.y = 0f;
				Vector3 charPos = this.selected_char.transform.position;
				charPos.y = 0f;
				Vector3 direction = targetPos - charPos;
				direction.Normalize();
				GameObject selected_circle_widget = this.selectedEnemy.GetComponent<Char>().GetCircleWidget();
				float radius = selected_circle_widget.transform.localScale.x * 0.5f;
				Vector3 lineEnd = targetPos - direction * radius * 0.65f;
				if (this.Circle_Selection_Enemy.activeSelf)
				{
					this.Circle_Selection_Enemy.transform.position = targetPos;
				}
				lineRenderer.SetPosition (1, lineEnd);

			}
		}
		// Keeps the ally circle under the ally every frame, even while control is disabled.
		if (this.selected_char)
		{
			Vector3 position = this.selected_char.transform.position;
			position.y = 0.0001f;
			if (Circle_Selection != null && this.Circle_Selection.activeSelf)
			{
				this.Circle_Selection.transform.position = position;
			}
		}
	}

	/// <summary>
	/// Ends a drag the same way a release without attack does: the ground marker plays its burst
	/// tween and the line is hidden. bCharacterSelected is left unchanged.
	/// </summary>
	public void DisableLineRenderer() {
		if (this.Circle_Selection_Ground)
		{
			TweenScale component1 = this.Circle_Selection_Ground.GetComponent<TweenScale>();
			component1.enabled = false;
			component1.from = this.Circle_Selection_Ground.transform.localScale * 0.5f;
			component1.to = 2.5f * component1.from;
			component1.ResetToBeginning();
			component1.enabled = true;
		}
		this.lineRenderer.enabled = false;
	}
}
