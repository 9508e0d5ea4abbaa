/*
 * Each frame, moves this NGUI element over the screen spot of the object set by SetSourceObject,
 * keeping local z at 0.
 */
using UnityEngine;

public class OverlayUI : MonoBehaviour
{
	private GameObject sourceObject;	
	void Start(){
		
	}
	public void SetSourceObject(GameObject srcObject){
		sourceObject= srcObject;
	}
	void Update(){
			NGUIMath.OverlayPosition (transform, sourceObject.transform.position, Camera.main, UICamera.mainCamera);
			Vector3 normalPos = transform.localPosition;
			normalPos.z =0 ;
			transform.localPosition = normalPos;
		
	}
	
}
