/*
 * Handles presses on quest map areas and on the back button. Holding an area lights its glow.
 * Releasing it without a drag opens the map panel for levelNO and hides the back-to-home button,
 * while a drag instead closes the panel, restores that button and clears the glow. Releasing the
 * back button closes the map panel and shows back-to-home.
 */
using UnityEngine;

public class QuestMenu_Area_Pressed : MonoBehaviour 
{
	public int levelNO;
	
	private bool isDragged = false;
	private GARNOREN.MotM.Player player;
	
	// Use this for initialization
	void Start () 
	{
	
	}
	
	void OnDrag()
	{
		isDragged = true;
	}
	
	void OnPress (bool pressed) 
	{
		player = GameObject.Find("Player").GetComponent<GARNOREN.MotM.Player>();
		
		// An undragged press on an area stops here after lighting the glow. A press on the back
		// button falls through to the final else, which only clears isDragged.
		if (pressed && !isDragged) 
		{
			if(transform.gameObject.name == "BackToWorldButton")
			{
				// do nothing
				
			}
			else
			{
				transform.gameObject.transform.FindChild("Sprite").FindChild("SpriteGlow").gameObject.SetActive(true);
				return;
			}
		}
		if (pressed == false && isDragged == false) 
		{
			if(transform.gameObject.name == "BackToWorldButton")
			{
				player.GetSoundManager().PlaySound("Sound/Sfx/SE_47_BackBtn.akb");
				
				GameObject.Find("HomeMenu_Manager").GetComponent<MainMenu_Controller>().CloseMapPanel();
				QuestMenu_Controller q = GameObject.Find("QuestMenu_Manager").GetComponent<QuestMenu_Controller>();
				q.backtoHomeButton.SetActive(true);
			}
			else
			{	
				player.GetSoundManager().PlaySound("Sound/Sfx/SE_46_FrwdBtn.akb");
				
				transform.gameObject.transform.FindChild("Sprite").FindChild("SpriteGlow").gameObject.SetActive(false);
				MainMenu_Controller mainMenu = GameObject.Find("HomeMenu_Manager").GetComponent<MainMenu_Controller>();			
				mainMenu.OpenMapPanel (levelNO);
				
				QuestMenu_Controller q = GameObject.Find("QuestMenu_Manager").GetComponent<QuestMenu_Controller>();
				q.backtoHomeButton.SetActive(false);	
				
				// custom tutorial quest code, only for the first time quest...
				if(player.tutorialManager.bTutorial2_Quest == true)
				{
					player.tutorialManager.mapFire_Pressed();
				}
			}
		}
		else 
		{
			if(transform.gameObject.name != "BackToWorldButton")
			{
				QuestMenu_Controller q = GameObject.Find("QuestMenu_Manager").GetComponent<QuestMenu_Controller>();
				q.backtoHomeButton.SetActive(true);
				
				GameObject.Find("HomeMenu_Manager").GetComponent<MainMenu_Controller>().CloseMapPanel();
				transform.gameObject.transform.FindChild("Sprite").FindChild("SpriteGlow").gameObject.SetActive(false);
			}	
			
			isDragged = false;
		}
		
	}
}
