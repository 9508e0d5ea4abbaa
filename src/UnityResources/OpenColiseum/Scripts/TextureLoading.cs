/*
 * Chooses texture1 when the screen aspect is nearer 4:3 than 16:9, and texture2 otherwise, then
 * anchors the UITexture's top to UI Root. For example, 1920x1080 gives an aspect of 1.78, so
 * texture2, and a top offset of 1080 / (1920/1024) = 576.
 */
using UnityEngine;

	public class TextureLoading : MonoBehaviour {
		public Texture texture1;
		public Texture texture2;
		
		// Use this for initialization
		void Start () {
		
			float resolutionRatio = ((float)Screen.width) / ((float)Screen.height);
			
			float ratio1_3 = Mathf.Abs(1.3333334f - resolutionRatio);
			float ratio16_9 = Mathf.Abs(1.7777778f - resolutionRatio);
			
			if(ratio1_3 < ratio16_9){
				GetComponent<UITexture>().mainTexture = texture1;
			}else{
				GetComponent<UITexture>().mainTexture = texture2;
			}
			
			float trimWidth = Screen.width / 1024.0f;
			GetComponent<UITexture>().topAnchor.Set(GameObject.Find("UI Root").transform, 0f, Screen.height / trimWidth);
			
		}
		
		// Update is called once per frame
		void Update () {
		
		}
		
	}
