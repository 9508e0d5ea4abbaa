using UnityEngine;

// The login scene's settings: the ids the game reports its AdX tracking events with.
public class Login_Manager : MonoBehaviour
{
	public static string AddX_ClientID = "MotM";
	public static string AddX_SignatureKey = "MotM-AdX";
}
