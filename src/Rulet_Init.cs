/*
 * At scene start, puts the map roulette's material icons into spriteItems in slice order. On
 * screens at least 1024 pixels wide, it also scales the roulette container and three description
 * backgrounds by the screen's aspect ratio.
 */
using UnityEngine;
using GARNOREN.MotM;
using System.Collections;

public class Rulet_Init : MonoBehaviour {
	public GameObject[] spriteItems;
	// Use this for initialization
	void Start () {

		Player player = GameObject.Find("Player").GetComponent<Player>();
		CBaseMap map = player.getCurrentMap().cBaseMap;
		Roulette roulette = player.getCurrentMap().roulette;
		System.Collections.ArrayList sliceAl = roulette.getRoluetteSlices();
		int ctr = 0;
		// ctr counts every slice, so spriteItems must be at least as long as the slice list.
		// Slices of other types keep their existing sprite.
		foreach(RouletteSlice rs in sliceAl)
		{
			if (rs.sliceType == RouletteSliceType.RSE_Sozai)
			{
				SozaiSlice ss =(SozaiSlice) rs;
				string spriteName = RecipeSozaiSprite_Names.GetName(ss.sozaiType);
				spriteItems[ctr].GetComponent<UISprite>().spriteName = spriteName ;

			}
			ctr++;
		}
		


		GameObject temp = GameObject.Find("Container_Rulet");
		GameObject Sprite1 = temp.transform.FindChild("Anchor_TopLeft").FindChild("SpriteSOZAIDesc1_Back").FindChild("SpriteSOZAI_BackBlack").gameObject;
		GameObject Sprite2 = temp.transform.FindChild("Anchor_TopLeft").FindChild("SpriteSOZAIDesc2_Back").FindChild("SpriteSOZAI_BackBlack").gameObject;
		GameObject Sprite3 = temp.transform.FindChild("Anchor_TopLeft").FindChild("SpriteSOZAIDesc3_Back").FindChild("SpriteSOZAI_BackBlack").gameObject;

	 	GameObject ContainerRulet = transform.parent.gameObject;
		
		if (Screen.width >= 1024) {
			float physicalAspect = (float)Screen.width / (float)Screen.height;
			// Deviation from 4:3 drives the scale. At 4:3 the deviation is 0, the height 100, the
			// scale 0.2, the applied scale 1.0 and the container scale 0.5. At 16:9 the deviation
			// is about 0.333, the height about -8.2 and the applied scale about 0.78, so the
			// container gets about 0.39.
			float dev_phyAspect = ((physicalAspect / 1.3333333f) - 1);
			
			float required_Rulet_Height = 100 - 324.67532f * dev_phyAspect;
			float required_Rulet_Scale = required_Rulet_Height / 500f;
			
			float applied_Rulet_Scale = required_Rulet_Scale + 0.8f;

			//change Container_Rulet scale

			ContainerRulet.transform.localScale = new Vector3(applied_Rulet_Scale*0.5f, applied_Rulet_Scale*0.5f, applied_Rulet_Scale*0.5f);
			Vector3 newPos =ContainerRulet.transform.localPosition; 
			ContainerRulet.transform.localPosition = newPos; 

			//change Sprite1 scale
			Sprite1.transform.localScale = new Vector3(applied_Rulet_Scale, applied_Rulet_Scale, applied_Rulet_Scale);

			//change Sprite2 scale
			Sprite2.transform.localScale = Sprite1.transform.localScale;
			
			//change Sprite3 scale
			Sprite3.transform.localScale = Sprite1.transform.localScale;


			
		}
		
		
	}
	
	
	
	// Update is called once per frame
	void Update(){
		
	}
}
