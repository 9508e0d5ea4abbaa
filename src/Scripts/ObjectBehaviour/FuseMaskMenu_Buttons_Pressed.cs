/*
 * Handles NGUI press and drag events for the mask-fusion screen's buttons and mask entries. Each
 * action is chosen by the GameObject's name and handed to FuseMaskMenu_Manager, along with a sound
 * and, during the mask-compose tutorial, a tutorial step. A release counts as a click only if no
 * drag happened since the press. Pressing down shows the pressed image on the Confirm, Fuse and
 * Skip buttons, and any release hides it again.
 */
using UnityEngine;
using GARNOREN.MotM;

public class FuseMaskMenu_Buttons_Pressed : MonoBehaviour {

	public bool isAvailableToFuse = true;
	/// <summary>
	/// Index and equipment of a listed mask entry; both are handed to SetSelectedMask when that
	/// entry is clicked.
	/// </summary>
	public int equipmentIndex;
	public Equipment selectedEquipment;
	/// <summary>
	/// Set by OnDrag and cleared on the next press-down or dragged release, so a drag between press
	/// and release cancels the click.
	/// </summary>
	bool isDragged;
	Player player;

	// Use this for initialization
	void Start () {

	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	void OnDrag()
	{
		isDragged = true;
	}
	
	void OnPress(bool pressed)
	{
		// Both lookups run on every press and release and need active objects named
		// FuseMaskMenu_Manager and Player.
		FuseMaskMenu_Manager MaskMgr = GameObject.Find("FuseMaskMenu_Manager").GetComponent<FuseMaskMenu_Manager>();
		player = GameObject.Find("Player").GetComponent<Player>();
		
		if(!pressed && !isDragged) {
			switch(transform.name) {
			case "Sprite_FuseButton":
				player.GetSoundManager().PlaySound("Sound/Sfx/SE_46_FrwdBtn.akb");
				// Hides the pressed image before moving on to confirmation. The tutorial hook is
				// notified only after the manager call.
				MaskMgr.EnabePressedButtonImages(transform, false);
				MaskMgr.ProceedToConfirmFuseMask();
				if(player.tutorialManager.bTutorial6_MaskCompose){
					player.tutorialManager.MaskFuseButton_Pressed();
				}
				break;
			case "BackToHomeMenu_WeaponAndShield_Button":
				break;
			case "Sprite_ConfirmButton":
				player.GetSoundManager().PlaySound("Sound/Sfx/SE_46_FrwdBtn.akb");
				MaskMgr.EnabePressedButtonImages(transform, false);
				MaskMgr.RequestFuseMask();
				break;
				
			// Instantiated mask entries share this name, so the fields on each copy tell the
			// manager which mask was picked.
			case "Sprite_Fuse_Mask(Clone)":
				player.GetSoundManager().PlaySound("Sound/Sfx/SE_46_FrwdBtn.akb");
				MaskMgr.SetSelectedMask(transform, equipmentIndex, selectedEquipment);
				if(player.tutorialManager.bTutorial6_MaskCompose){
					player.tutorialManager.MaskSelectedForFuse();
				}
				break;
				
			case "Button_BackToHomeFromFuseMask":
				player.GetSoundManager().PlaySound("Sound/Sfx/SE_47_BackBtn.akb");
				MaskMgr.DisableMaskFusePanel();
				break;
				
			case "Button_ResetToBack":
				player.GetSoundManager().PlaySound("Sound/Sfx/SE_46_FrwdBtn.akb");
				MaskMgr.ResetFuseMask();
				if(player.tutorialManager.bTutorial6_MaskCompose){
					player.tutorialManager.MaskFuse_BackPressed();
				}
				break;
				
			case "Button_BackToFuseTop":
				player.GetSoundManager().PlaySound("Sound/Sfx/SE_46_FrwdBtn.akb");
				MaskMgr.ProceedToTopFuseMask();
				break;
				
			// Filters 1 to 4 pass their own number straight to SetCreateMaskFilter.
			case "Sprite_Filter_1":
				player.GetSoundManager().PlaySound("Sound/Sfx/SE_46_FrwdBtn.akb");
				MaskMgr.SetCreateMaskFilter(1);
				break;
			case "Sprite_Filter_2":
				player.GetSoundManager().PlaySound("Sound/Sfx/SE_46_FrwdBtn.akb");
				MaskMgr.SetCreateMaskFilter(2);
				break;
			case "Sprite_Filter_3":
				player.GetSoundManager().PlaySound("Sound/Sfx/SE_46_FrwdBtn.akb");
				MaskMgr.SetCreateMaskFilter(3);
				break;
			case "Sprite_Filter_4":
				player.GetSoundManager().PlaySound("Sound/Sfx/SE_46_FrwdBtn.akb");
				MaskMgr.SetCreateMaskFilter(4);
				break;
				
			case "Sprite_MaskSlotSource":
				player.GetSoundManager().PlaySound("Sound/Sfx/SE_46_FrwdBtn.akb");
				MaskMgr.RemoveSourceMask();
				break;
				
			case "Sprite_MaskSlotIngredient":
				player.GetSoundManager().PlaySound("Sound/Sfx/SE_46_FrwdBtn.akb");
				MaskMgr.RemoveIngredientMask();
				break;
				
			case "Sprite_SkipButton":
				player.GetSoundManager().PlaySound("Sound/Sfx/SE_46_FrwdBtn.akb");
				MaskMgr.EnabePressedButtonImages(transform, false);
				MaskMgr.SkipFuseProcess();
				break;
				
			default:
				break;
			}
		}else{
			isDragged = false;
			switch(transform.name) {
			case "Sprite_ConfirmButton":
				MaskMgr.EnabePressedButtonImages(transform, false);
				break;
			case "Sprite_FuseButton":
				MaskMgr.EnabePressedButtonImages(transform, false);
				break;
			case "Sprite_SkipButton":
				MaskMgr.EnabePressedButtonImages(transform, false);
				break;
			default:
				break;
			}
		}
		
		// On press-down the branch above has just hidden the image, so this shows it again. The
		// net effect is that the pressed image stays visible while the button is held.
		if(pressed) {
			switch(transform.name) {
			case "Sprite_ConfirmButton":
				MaskMgr.EnabePressedButtonImages(transform, true);
				break;
			case "Sprite_FuseButton":
				MaskMgr.EnabePressedButtonImages(transform, true);
				break;
			case "Sprite_SkipButton":
				MaskMgr.EnabePressedButtonImages(transform, true);
				break;
			default:
				break;
			}
		}
	}
}
