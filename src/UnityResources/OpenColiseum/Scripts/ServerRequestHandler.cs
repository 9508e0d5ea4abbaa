/*
 * Sends requests to one game server endpoint strictly one at a time. PushRequestToQueue wraps the
 * method, credentials and parameters in a JSON envelope and queues it. ProcessRequest sends the
 * head of the queue only when no request is in flight, encrypting and signing it through native
 * iOS or Android code. WaitForRequest decrypts and checks the reply, advances the queue through
 * ProcessNextRequest, and then passes the text to the caller's callback. State changes are
 * reported through the optional WWWSytemCallback.
 */
using UnityEngine;
using System.Runtime.InteropServices;
using System.Collections;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;
using ServerCom;

	public delegate void WWWSytemCallback(WWWSystemState state);

namespace ServerCom{
	public class WWWRequest : MonoBehaviour
	{
		/// <summary>
		/// __Internal binds to native functions linked into the iOS player; they are called only
		/// when running on iPhone.
		/// </summary>
		[DllImport ("__Internal")]
		public static extern string encryptData(string message);
		
		[DllImport ("__Internal")]
		public static extern string decryptData(string message);	
		
		/// <summary>
		/// With bAES_ENCRYPTION false, postData is sent and replies are read as plain text;
		/// bMAC_CHECK gates the Android check of reply signatures.
		/// </summary>
		private bool bAES_ENCRYPTION = true;
		private bool bMAC_CHECK = true;
		private WWWSytemCallback wwwCallback;
		private WWW www;
		private int seqCounter;
		private int lastRequestID;
		/// <summary>
		/// Finished or NextRequest lets ProcessRequest send. Started covers the time the request is
		/// on the wire, and Executing covers the handling of a request or reply.
		/// </summary>
		private RequestState requestState;
		
		/// <summary>
		/// The head of the queue is the request in flight; it stays queued until ProcessNextRequest
		/// removes it.
		/// </summary>
		private Queue reqQueue = new Queue();
		
		private string player_id = string.Empty;
		private string session_id = string.Empty;
		private string auth_token = string.Empty;
		private string MOTM_BUILD_VERSION = "1";
		private string strPostLink = "http://gameserver.example/manager.php";
		
		void Start()
		{
			// Keeps this object, its queue and its coroutines alive across scene loads, such as
			// the PlayerLogin load in WaitForRequest.
			DontDestroyOnLoad(transform);
			
			seqCounter = 0;
			lastRequestID = 0;
			requestState = RequestState.Finished;
						
			MOTM_BUILD_VERSION = "1";
		}

		public string GetSessionID()
		{
			return session_id;
		}

		/// <summary>
		/// Only requests pushed after this call carry the new credentials, because earlier ones
		/// already hold theirs in their encoded JSON. The id sequence restarts at 1.
		/// </summary>
		public void UpdateParams(string PlayerID, string SessionID, string AuthToken)
		{
			player_id = PlayerID;
			session_id = SessionID;
			auth_token = AuthToken;
			seqCounter = 0;
			lastRequestID = 0;
		}
		
		public void SetSystemCallbackFunc(WWWSytemCallback callback)
		{
			wwwCallback = callback;
		}
		
		private void SendCurrentState(WWWSystemState state)
		{
			if(wwwCallback != null)
				wwwCallback (state);
		}
		
		/// <summary>
		/// Only reports RequestTimedOut; the request stays at the head of the queue and its
		/// WaitForRequest keeps waiting.
		/// </summary>
		IEnumerator WaitForTimeOut(float waitTime)
		{
			yield return new WaitForSeconds(waitTime);
			if(requestState==RequestState.Started){
				SendCurrentState(WWWSystemState.RequestTimedOut);
			}
		}
		
		IEnumerator WaitForRequest(WWW www, ServerRequestHandler callback)
	    {
			yield return www;
			
			// Works because the timeout was started by name; stopping by name only reaches
			// coroutines started that way.
			StopCoroutine("WaitForTimeOut");
			
			requestState = RequestState.Executing;			
			
			if(www.error == null && www.text != string.Empty)
			{
				string decryptedData = string.Empty;
				Hashto main_json = new Hashto(www.text);
				
				// A reply without data or sign fields advances the queue without calling the
				// callback.
				if(main_json["data"].val == null || main_json["sign"].val == null)
				{
					Tools.General.DebugLog("missing received fields");
					ProcessNextRequest();
					yield break;
				}
				
				string data = main_json["data"].str;
				string sign = main_json["sign"].str;
				
				if (Application.platform == RuntimePlatform.IPhonePlayer) 
				{
					if(bAES_ENCRYPTION)
					{
						decryptedData = decryptData(data);
					}
					else
					{
						decryptedData = data;
					}
				}
				else if(Application.platform == RuntimePlatform.Android) 
				{
					if(bAES_ENCRYPTION)
					{
						AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
						AndroidJavaObject activity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");						
						decryptedData = activity.Call<string>("decryptData", data);	
					}
					else
					{
						decryptedData = data;
					}
				}

				if(bMAC_CHECK)
				{
					if(Application.platform == RuntimePlatform.Android) 
					{
						AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
						AndroidJavaObject activity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");						
						// The signature is checked against the decrypted text. A mismatch loads
						// the PlayerLogin scene and drops this reply without calling the callback.
						bool bCheck = activity.Call<bool>("CheckHMAC", decryptedData, sign);	
						if(bCheck == false)
						{
							Tools.General.DebugLog("received data sign is invalid");
							Application.LoadLevel("PlayerLogin");
							ProcessNextRequest();
							yield break;
						}
					}
				}				
				
				Hashtable json = NGUIJson.jsonDecode(decryptedData) as Hashtable;
				if(json != null)
				{
					// An expired session is reported, but the data still reaches the callback
					// below.
					if(json["error"].ToString() == "session_has_expired")
					{
						SendCurrentState(WWWSystemState.SessionExpired);
					}
				}
				else
				{
					Tools.General.DebugLog(decryptedData);
				}
				
				// The queue advances, and the next request may already be sent, before the
				// callback runs. A request pushed from the callback therefore queues behind any
				// already waiting.
				ProcessNextRequest();
				callback(decryptedData);
			}
			else
			{
				// Network errors and empty bodies advance the queue without calling the callback.
				Tools.General.DebugLog("request failed or empty response");
				ProcessNextRequest();
			}
		}

	  	public void PushRequestToQueue(ServerRequestHandler Callback, Methods Method, bool bShowLoadScreen, params CParam[] Parameters)
		{		
			Hashtable htParameters = new Hashtable();
			if(Parameters != null)
			{
				for(int i = 0; i < Parameters.Length; i++)
				{
					// Each parameter is sent as its string form. A repeated Name makes Add throw
					// ArgumentException, and a null Value throws NullReferenceException.
					htParameters.Add(Parameters[i].Name, Parameters[i].Value.ToString());
				}
			}
			
			seqCounter++;
			lastRequestID = seqCounter;

			Hashtable hashTable = new Hashtable();
			hashTable.Add("method", (int)Method);
			hashTable.Add("player_id", player_id);
			hashTable.Add("session_id", session_id);
			hashTable.Add("auth_token", auth_token);
			hashTable.Add("build", MOTM_BUILD_VERSION);
			hashTable.Add("params", htParameters);
			hashTable.Add("id", seqCounter.ToString()); 
			
			string jsonRecords = NGUIJson.jsonEncode(hashTable);
			RequestData requestData = new RequestData(jsonRecords, Callback);
			requestData.bShowLoadScreen = bShowLoadScreen;
			reqQueue.Enqueue(requestData);
			ProcessRequest();
		}
		
		public void ProcessRequest()
		{
			RequestData reqData = null;
			if(reqQueue.Count > 0)
			{
				reqData = ((RequestData)reqQueue.Peek());
				// Any other state means a request is in flight, so this one waits until
				// ProcessNextRequest calls back in.
				if(requestState == RequestState.Finished || requestState == RequestState.NextRequest)
				{
					string encryptedData = string.Empty;
					if (Application.platform == RuntimePlatform.IPhonePlayer) 
					{
						if(bAES_ENCRYPTION)
						{
							encryptedData = encryptData(reqData.postData);
						}
						else
						{
							encryptedData = reqData.postData;
						}
					}
					else if(Application.platform == RuntimePlatform.Android) 
					{
						if(bAES_ENCRYPTION)
						{
							AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
							AndroidJavaObject activity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");						
							encryptedData = activity.Call<string>("encryptData", reqData.postData);						
						}
						else
						{
							encryptedData = reqData.postData;
						}
					}
					
					requestState = RequestState.Executing;
					//create form
					WWWForm form = new WWWForm();
					Tools.General.DebugLog("encryptedData " + encryptedData);
					form.AddField("action", encryptedData, System.Text.Encoding.UTF8);
					
					if(Application.platform == RuntimePlatform.Android)
					{
						AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
						AndroidJavaObject activity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");											
						// The signature is computed over the unencrypted JSON and is only added on
						// Android.
						string data = activity.Call<string>("CalcHMAC", reqData.postData);
						form.AddField("sign", data);
					}
					
					www = new WWW(strPostLink, form);
					requestState = RequestState.Started;
					if(reqData.bShowLoadScreen)
						SendCurrentState(WWWSystemState.RequestStarted);
					StartCoroutine(WaitForRequest(www, reqData.callback));
					// Started by name so that WaitForRequest can stop it when the reply arrives
					// within 60 seconds.
					StartCoroutine("WaitForTimeOut", 60.0f);
				}
			}
		}

		/// <summary>
		/// Removes the finished head of the queue and sends the next request if there is one.
		/// Otherwise it marks the queue idle and reports RequestFinished, whether or not a load
		/// screen was shown.
		/// </summary>
		void ProcessNextRequest()
		{
			if(reqQueue.Count > 0)
			{
				reqQueue.Dequeue();
			}
			
			if(reqQueue.Count > 0)
			{
				requestState = RequestState.NextRequest;
				ProcessRequest();
			}
			else
			{
				requestState = RequestState.Finished;
				SendCurrentState(WWWSystemState.RequestFinished);
			}
		}
	}
}
