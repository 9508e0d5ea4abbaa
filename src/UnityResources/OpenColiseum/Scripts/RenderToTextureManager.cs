/*
 * Keeps one render-to-texture camera object per equipment subtype, shared by every preview showing
 * that subtype. CreateRenderToTextureUI instantiates the camera prefab on first use, or
 * reactivates and counts the existing one, and returns its target texture. CloseRenderToTextureUI
 * lowers the count and deactivates the camera once the count reaches zero. The two Hashtables
 * share keys of the form Camera plus the subtype name. ResetCamerasOnTheScene destroys every
 * object handed out and empties both tables.
 */
using UnityEngine;
using System.Collections;

public class RenderToTextureManager : MonoBehaviour {
	
	/// <summary>
	/// Camera object found or created by the most recent Create or Close call.
	/// </summary>
	GameObject cameraRT; // for calculate RenderToTexture
	/// <summary>
	/// Starting x positions for spawned cameras. Create lowers a counter by 100 before using it, so
	/// the first mask camera lands at x = -200. Weapon and shield creates each lower both the
	/// weapon and the shield counter.
	/// </summary>
	int counterRT_Mask=-100;
	int counterRT_Weapon=-100;
	int counterRT_Shield=-100;
	
	/// <summary>
	/// Maps each key to its camera object, and each key to the count of Create calls made after the
	/// one that spawned that camera.
	/// </summary>
	Hashtable shownCameraRTs_Names=new Hashtable();
	Hashtable shownCameraRTs_Counters=new Hashtable();
	
	/// <summary>
	/// Every object returned by Create, appended once per call, so a reused camera can appear more
	/// than once.
	/// </summary>
	ArrayList cameraRTs=new ArrayList();
	
	// Use this for initialization
	void Start () {
	}
	
	/// <summary>
	/// Destroys each listed object and clears all three collections; the position counters keep
	/// their values.
	/// </summary>
	public void ResetCamerasOnTheScene(){
		foreach(GameObject go in cameraRTs){
			Destroy(go);
		}
		cameraRTs.Clear();
		shownCameraRTs_Names.Clear();
		shownCameraRTs_Counters.Clear();
	}
	
	public GameObject CreateRenderToTextureUI(CBaseEquipment cBaseEquipment, ref Texture texture){
		switch(cBaseEquipment.equipmentType){
		case (int)EquipmentType.ET_MASK:
		{
			counterRT_Mask-=100;
			
			// Drops the first two characters of the subtype's enum name, so a subtype named
			// XX_Sword would give CameraSword. The prefab must exist under Resources at the
			// matching path.
			string strMask=cBaseEquipment.equipmentSubType.ToString().Remove(0,2);
			strMask="Camera"+strMask;
			if(!shownCameraRTs_Names.Contains(strMask)){
				cameraRT=(GameObject)Instantiate(Resources.Load("Prefabs/RenderToTextures/Masks/"+strMask), new Vector3(counterRT_Mask, 0, 0), Quaternion.identity);
				shownCameraRTs_Names.Add(strMask,cameraRT);
				shownCameraRTs_Counters.Add(strMask, 0);
			}else{
				// Already spawned: reuse the camera, raise its count and reactivate it in case a
				// Close call hid it.
				cameraRT=(GameObject)shownCameraRTs_Names[strMask];
				int counting=(int)shownCameraRTs_Counters[strMask];
				counting++;
				shownCameraRTs_Counters[strMask]=counting;
				cameraRT.SetActive(true);
			}
		}break;
		case (int)EquipmentType.ET_WEAPON:
		{
			counterRT_Weapon-=100;
			counterRT_Shield-=100;
			
			string strWeapon=cBaseEquipment.equipmentSubType.ToString().Remove(0,2);
			strWeapon="Camera"+strWeapon;
			if(!shownCameraRTs_Names.Contains(strWeapon)){
				cameraRT=(GameObject)Instantiate(Resources.Load("Prefabs/RenderToTextures/Weapons/"+strWeapon), new Vector3(counterRT_Weapon, 0, 0), Quaternion.identity);
				shownCameraRTs_Names.Add(strWeapon,cameraRT);
				shownCameraRTs_Counters.Add(strWeapon, 0);
			}else{
				cameraRT=(GameObject)shownCameraRTs_Names[strWeapon];
				int counting=(int)shownCameraRTs_Counters[strWeapon];
				counting++;
				shownCameraRTs_Counters[strWeapon]=counting;
				cameraRT.SetActive(true);				
			}
		}break;
		case (int)EquipmentType.ET_SHIELD:
		{
			counterRT_Weapon-=100;
			counterRT_Shield-=100;
			
			string strShield=cBaseEquipment.equipmentSubType.ToString().Remove(0,2);
			strShield="Camera"+strShield;
			if(!shownCameraRTs_Names.Contains(strShield)){
				cameraRT=(GameObject)Instantiate(Resources.Load("Prefabs/RenderToTextures/Shields/"+strShield), new Vector3(counterRT_Shield, 0, 0), Quaternion.identity);
				shownCameraRTs_Names.Add(strShield,cameraRT);
				shownCameraRTs_Counters.Add(strShield, 0);
			}else{
				cameraRT=(GameObject)shownCameraRTs_Names[strShield];
				int counting=(int)shownCameraRTs_Counters[strShield];
				counting++;
				shownCameraRTs_Counters[strShield]=counting;
				cameraRT.SetActive(true);
			}			
		}break;
		}
		
		// The texture is the targetTexture of the Camera on the prefab's root object.
		texture=cameraRT.transform.GetComponent<Camera>().targetTexture;
		cameraRTs.Add(cameraRT);
		
		return cameraRT;
	}
	
	public void CloseRenderToTextureUI(CBaseEquipment cBaseEquipment){
		switch(cBaseEquipment.equipmentType){
		case (int)EquipmentType.ET_MASK:
		{
			counterRT_Mask-=100;
			
			string strMask=cBaseEquipment.equipmentSubType.ToString().Remove(0,2);
			strMask="Camera"+strMask;
			if(shownCameraRTs_Names.Contains(strMask)){
				cameraRT=(GameObject)shownCameraRTs_Names[strMask];
				int counting=(int)shownCameraRTs_Counters[strMask];
				counting--;			
				// A count at or below zero hides the camera and clamps the count to 0, so further
				// Close calls keep it hidden without going negative.
				if(counting<=0){
					GameObject hiddenCameraRT=(GameObject)shownCameraRTs_Names[strMask];
					if(hiddenCameraRT!=null){
						hiddenCameraRT.SetActive(false);
					}
					counting=0;
				}		
				shownCameraRTs_Counters[strMask]=counting;
			}
		}break;
		case (int)EquipmentType.ET_WEAPON:
		{
			counterRT_Weapon-=100;			
			
			string strWeapon=cBaseEquipment.equipmentSubType.ToString().Remove(0,2);
			strWeapon="Camera"+strWeapon;
			if(shownCameraRTs_Names.Contains(strWeapon)){
				cameraRT=(GameObject)shownCameraRTs_Names[strWeapon];
				int counting=(int)shownCameraRTs_Counters[strWeapon];
				counting--;			
				if(counting<=0){
					GameObject hiddenCameraRT=(GameObject)shownCameraRTs_Names[strWeapon];
					hiddenCameraRT.SetActive(false);
					counting=0;
				}		
				shownCameraRTs_Counters[strWeapon]=counting;
			}
		}break;
		case (int)EquipmentType.ET_SHIELD:
		{
			counterRT_Shield-=100;
			
			string strShield=cBaseEquipment.equipmentSubType.ToString().Remove(0,2);
			strShield="Camera"+strShield;

			if(shownCameraRTs_Names.Contains(strShield)){
				cameraRT=(GameObject)shownCameraRTs_Names[strShield];
				int counting=(int)shownCameraRTs_Counters[strShield];
				counting--;			
				if(counting<=0){
					GameObject hiddenCameraRT=(GameObject)shownCameraRTs_Names[strShield];
					hiddenCameraRT.SetActive(false);
					counting=0;
				}		
				shownCameraRTs_Counters[strShield]=counting;
			}
		}break;
		}		
	}	
	
	// Update is called once per frame
	void Update () {
	
	}
}
