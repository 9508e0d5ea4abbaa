/*
 * At Start, limits the login name input to 16 characters and applies NGUI's Username validation.
 */
using UnityEngine;

public class Login_Controller : MonoBehaviour {
	
	public GameObject input_LoginName;
    private int maxChars = 16;

	void Start() {
		input_LoginName.GetComponent<UIInput>().characterLimit = maxChars;
        input_LoginName.GetComponent<UIInput>().validation = UIInput.Validation.Username;
	}
	
	void Update()
	{

	}
	
}
