using UnityEngine;

/// <summary>
/// Public so UI events or other scripts can toggle this object.
/// </summary>
public class DisableGameobject : MonoBehaviour {
	// Use this for initialization
	void Start () 
	{
	}
	public void DisableSelf()
	{
		this.gameObject.SetActive (false);
	
	}
	public void EnableSelf(){
		this.gameObject.SetActive (true);
	}
	// Update is called once per frame
	void Update () 
	{
	}
}
