/*
 * Shows a message box inside purchaseBox with a caption, a message, and either a centred OK button
 * or both OK and Cancel. ShowMessageBox stores an optional target and reply string. Response then
 * sends that string to the target's MessageBoxHandler, or just hides the box when there is no
 * target.
 */
using UnityEngine;

public class MsgBox : MonoBehaviour {
	
	public GameObject purchaseBox;
	public GameObject responseTo;
	public string responseMessage;
    // Use this for initialization
    void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	/// <summary>
	/// Changes only the OK button text; ShowMessageBox never resets it, so the label carries over
	/// to later boxes.
	/// </summary>
	public void SetButtonLabel(string str){
		purchaseBox.transform.FindChild("ButtonOK").FindChild("Label").GetComponent<UILabel>().text = str;
	}
	
	public void ShowMessageBox(string caption, string message, MessageButtons button, GameObject SendResponse = null, string ResponseMessage = null)
	{
		// Overwritten on every call, so a box shown without a target clears any earlier target.
		responseTo = SendResponse; 
		responseMessage = ResponseMessage;
		purchaseBox.transform.FindChild("Caption").GetComponent<UILabel>().text = caption;
		purchaseBox.transform.FindChild("Message").GetComponent<UILabel>().text = message;
		purchaseBox.gameObject.SetActive(true);
		// Any other button value leaves both buttons positioned and shown as an earlier call set
		// them.
		if(button == MessageButtons.MB_OK)
		{
			purchaseBox.transform.FindChild("ButtonOK").gameObject.SetActive(true);
			Transform trans = purchaseBox.transform.FindChild("ButtonOK").transform;
			Vector3 pos = trans.localPosition;
			pos.x = 0.0f;
			trans.localPosition = pos;

			purchaseBox.transform.FindChild("ButtonCancel").gameObject.SetActive(false);
		}
		else if(button == MessageButtons.MB_OKCancel)
		{
			Transform trans = purchaseBox.transform.FindChild("ButtonOK").transform;
			Vector3 pos = trans.localPosition;
			pos.x = 190.67f;
			trans.localPosition = pos;
			purchaseBox.transform.FindChild("ButtonOK").gameObject.SetActive(true);
			purchaseBox.transform.FindChild("ButtonCancel").gameObject.SetActive(true);
		}
	}
	
	public void Response()
	{
		if (responseTo != null) {
			// The box stays open here, so the receiver has to close it;
			// PresentBox_Manager.MessageBoxHandler does this after handling its reply.
			responseTo.SendMessage("MessageBoxHandler", responseMessage);
		}
		else {
			Close();
		}
	}
	
	public void ClosePressed()
	{
		Close();
	}
	
	public void Close()
	{
		purchaseBox.gameObject.SetActive(false);
	}
}
