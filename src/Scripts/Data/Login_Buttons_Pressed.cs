/*
 * One script serves several buttons and picks its action from the GameObject's name, acting only
 * on press-down. The login button sends the entered name to the Player component and shows the
 * connect panel. The yes and no buttons pass the user's choice to ResolveAnotherGame.
 */
using System.Collections.Generic;
using UnityEngine;

public class Login_Buttons_Pressed : MonoBehaviour {
	
	public GameObject labelPlayerName;
	public GameObject panelConnect;

	private static Dictionary<string, int> ph;
    private string placeholderText = string.Empty;

    void Start() {
        // Captures the input's initial label text so that an unchanged placeholder is not treated
        // as a name.
        placeholderText = labelPlayerName.GetComponent<UIInput>().label.text;
    }
	
	void Update()
	{

	}
	
	void OnPress(bool press) {
		if( press == false)
			return;
		
		switch(gameObject.name)
		{
		case "Button_Login" :			

			string text = labelPlayerName.GetComponent<UIInput>().label.text;
            text = text.Trim();
            if ((text == string.Empty) || (text == placeholderText)) {
                return;
            }

            // When the text ends in '|', only the part before the first '|' is kept; for example,
            // "Bob|" becomes "Bob".
            if (text[text.Length-1] == '|') {
                string[] strList = text.Split('|');
                text = strList[0];
            }

			// Looks up the GameObject named "Player" on every press; if no object has that name,
			// Find returns null and this line throws.
			GameObject.Find("Player").GetComponent<GARNOREN.MotM.Player>().RegisterNewPlayer(text);

            panelConnect.SetActive(true);			

            break;

		case "Button_Yes" :
			
			GameObject.Find ( "Player" ).GetComponent<GARNOREN.MotM.Player>().ResolveAnotherGame( true );
			
			break;
			
		case "Button_No" :
			
			GameObject.Find ( "Player" ).GetComponent<GARNOREN.MotM.Player>().ResolveAnotherGame( false );
			
			break;
			
		}
		
		
		
		
	}
	
	
}
