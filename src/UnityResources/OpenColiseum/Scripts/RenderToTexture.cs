/*
 * UI component that shows an equipment preview. On enable it asks the scene's
 * RenderToTextureManager for a render camera for cBaseequipment and puts that camera's target
 * texture on its UITexture; on disable it releases the camera. Nothing happens if no object named
 * RenderToTextureManager exists.
 */
using UnityEngine;

public class RenderToTexture : MonoBehaviour {
	
	public CBaseEquipment cBaseequipment;
	
	public RenderToTextureManager renderToTextureManager;
	
	// Use this for initialization
	void Start () {
	
	}
	
	/// <summary>
	/// Must run before the object is enabled, because OnEnable reads cBaseequipment.
	/// </summary>
	public void SetBaseEquipment(CBaseEquipment cBaseEquip){
		cBaseequipment=cBaseEquip;
	}
	
	void OnEnable(){
		Texture tex=null;
		if(GameObject.Find("RenderToTextureManager")!=null){
			renderToTextureManager=GameObject.Find("RenderToTextureManager").GetComponent<RenderToTextureManager>();
			renderToTextureManager.CreateRenderToTextureUI(cBaseequipment, ref tex);
			GetComponent<UITexture>().mainTexture=tex;
		}
	}
	
	void OnDisable(){
		if(GameObject.Find("RenderToTextureManager")!=null){
			renderToTextureManager=GameObject.Find("RenderToTextureManager").GetComponent<RenderToTextureManager>();		
			renderToTextureManager.CloseRenderToTextureUI(cBaseequipment);
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
