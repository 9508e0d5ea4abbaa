/*
 * Handles press events on an equipment menu object and, on release, checks whether the object is
 * named as the edit, back or home-screen button.
 */
using UnityEngine;
using GARNOREN.MotM;

public class Equipment_Pressed : MonoBehaviour 
{
    public GameObject equipManager = null;

	// Use this for initialization
	void Start () 
    {

	}

	void OnPress(bool pressed) 
    {
        // pressed is false on release, so the name checks run only when the touch or click ends.
        if (!pressed)
        {
            if (this.gameObject.name == "Button_Edit_Equipment")
            {
               
            }
            if (this.gameObject.name == "Button Back") // 닫기
            {
                
            }
            if (this.gameObject.name == "Button_BackToHomeScreen")
            {
               
            }
        }
	}

    void Update()
    {
        
    }
}
