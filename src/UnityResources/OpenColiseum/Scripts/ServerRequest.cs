/*
 * Defines the callback that receives a reply's decrypted JSON text. Also defines RequestData, a
 * queued request body plus its callback, which shows the load screen by default.
 */
using UnityEngine;

namespace ServerCom{
	public delegate void ServerRequestHandler(string jsonData);
	
	public class RequestData{
		public string postData=null;
		public ServerRequestHandler callback=null;
		public bool bShowLoadScreen;
		
		public RequestData(string PostData, ServerRequestHandler Callback){
			postData = PostData;
			callback = Callback;
			bShowLoadScreen = true;
		}
	}
}
