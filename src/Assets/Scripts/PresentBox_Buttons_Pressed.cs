/*
 * Highlights a present row while it is held. On press it saves the colours of its four child
 * labels and turns them white; on release it puts the saved colours back.
 */
using UnityEngine;

public class PresentBox_Buttons_Pressed : MonoBehaviour {
	
	/// <summary>
	/// These are only meaningful after a press has captured them; before that they hold their
	/// defaults, white for dateColor and transparent black for the rest.
	/// </summary>
	private Color titleColor;
	private Color descColor;
	private Color dateTitleColor;
	private Color dateColor = Color.white;
	
    void Start () {
	
	}

	void Update () {
	
	}
	
	void OnPress (bool pressed) { 
		if (pressed){
			// get the original colour
			titleColor = transform.FindChild("Label_Present_Title").GetComponent<UILabel>().color;
			descColor = transform.FindChild("Label_Present_Description").GetComponent<UILabel>().color;
			dateTitleColor = transform.FindChild("Label_RecievedDate_Title").GetComponent<UILabel>().color;
			dateColor = transform.FindChild("Label_RecievedDate").GetComponent<UILabel>().color;
			
			// change colour to white
			transform.FindChild("Label_Present_Title").GetComponent<UILabel>().color = Color.white;
			transform.FindChild("Label_Present_Description").GetComponent<UILabel>().color = Color.white;
			transform.FindChild("Label_RecievedDate_Title").GetComponent<UILabel>().color = Color.white;
			transform.FindChild("Label_RecievedDate").GetComponent<UILabel>().color = Color.white;
		}
		else if (!pressed)
		{
			// back to original colour
			transform.FindChild("Label_Present_Title").GetComponent<UILabel>().color = titleColor;
			transform.FindChild("Label_Present_Description").GetComponent<UILabel>().color = descColor;
			transform.FindChild("Label_RecievedDate_Title").GetComponent<UILabel>().color = dateTitleColor;
			transform.FindChild("Label_RecievedDate").GetComponent<UILabel>().color = dateColor;
			
		}
	}
}
