using UnityEngine;
using System.Collections;

/// <summary>
/// Two Job instances share one request: wwwRequest.job parses the response, then wwwRequest.job2
/// checks the decrypted JSON. Each call here tells them apart by comparing against those two
/// references.
/// </summary>
public class Job : ThreadedJob
{
    public ServerCom.WWWRequest wwwRequest;
    public ServerCom.ServerRequestHandler callback;
    public string wwwText;

    private string decryptedData = string.Empty;

    private string data = string.Empty;
    private string sign = string.Empty;

    // This is being run in parallel
    protected override void ThreadFunction(ThreadedJob job)
    {
        if (job == wwwRequest.job)
        {
            wwwRequest.requestState = ServerCom.RequestState.Executing;

            Hashto response = new Hashto(wwwText);
			// If either key is missing, data and sign stay empty. OnFinished then has only empty
			// text to decrypt and check.
			if(response["data"].val == null || response["sign"].val == null)
				return;

            data = response["data"].str;
			sign = response["sign"].str;
        }

        // further encapsulate decryptData to secondry thread, while performing the mac check
        // this way we can do 2 CPU blocking task in parallel to avoid processing delay
        if (job == wwwRequest.job2)
        {
            // The MAC check has already passed on the main thread. This runs only on the decrypted
            // text that job copied into this instance.
            System.Collections.Hashtable hash = NGUIJson.jsonDecode(decryptedData) as System.Collections.Hashtable;
            if(hash != null)
            {
                if(hash["error"] != null && hash["error"].ToString() == "session_has_expired")
                {
                    wwwRequest.SendCurrentState(ServerCom.WWWSystemState.SessionExpired);
                }
            }
            else
            {
                Tools.General.DebugLog(decryptedData);
            }
        }
    }

    // This is being run back at the main unity thread!
    protected override void OnFinished(ThreadedJob job)
    {
        if(job == wwwRequest.job2)
        {
            // An empty result skips the callback, but the queue still advances below.
            if(decryptedData != string.Empty)
            {
                callback(decryptedData);
                // Cleared so this instance does not hand the same payload to the next callback.
                decryptedData = string.Empty;
            }
            wwwRequest.ProcessNextRequest();
        }

        if (job == wwwRequest.job)
        {
            // Decryption and MAC checking run here on the main thread. On platforms other than
            // iPhone and Android, decryptedData is not assigned in this branch.
            if( Application.platform == RuntimePlatform.IPhonePlayer )
            {
                if (wwwRequest.bAES_ENCRYPTION)
                {
                    decryptedData = ServerCom.WWWRequest.decryptData(data);
                }
                else
                {
                    decryptedData = data;
                }
            }
            else if( Application.platform == RuntimePlatform.Android )
            {
                if (wwwRequest.bAES_ENCRYPTION)
                {
                    AndroidJavaClass UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
                    AndroidJavaObject activity = UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
                    decryptedData = activity.Call<string>("decryptData", data);
                }
                else
                {
                    decryptedData = data;
                }
            }
            
            // check data with MAC
            if ( wwwRequest.bMAC_CHECK && Application.platform == RuntimePlatform.Android )
            {
                AndroidJavaClass UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
                AndroidJavaObject activity = UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
                bool result = activity.Call<bool>("CheckHMAC", decryptedData, sign);
                
                // Returning here means job2 never starts, so neither the callback nor
                // ProcessNextRequest runs for this response.
                if (!result)
                {
                    Tools.General.DebugLog("received data sign is invalid");
                    Application.LoadLevel("PlayerLogin");
                    return;
                }
            }

            // so... let's start the parallel processing
            wwwRequest.job2.decryptedData = wwwRequest.job.decryptedData;
            // job2 is a separate Job with its own fields, so the decrypted text is copied across
            // before it starts.
            wwwRequest.job2.Start();
        }
    }
}
