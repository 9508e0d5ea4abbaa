using UnityEngine;

public class TextureScroll : MonoBehaviour {
	
	Material mat ;
	public Vector2 speedXY = new Vector2 (1.0f, 1.0f);
	
	void Start (){
		mat = renderer.material;	//mesh material가져오기
	}
	
	// Update is called once per frame
	void Update () {
		// The offset grows without bound. At speed (1, 1) it gains 1 per second on each axis.
		renderer.material.mainTextureOffset += speedXY * Time.deltaTime;
	}
}
