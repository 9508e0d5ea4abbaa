using UnityEngine;

/// <summary>
/// 1 to 4. 0 names no sender.
/// </summary>
public enum PresentSenderType
{
	PST_Player = 1, 	//우편 보내는 사람: 친구
	PST_Quest = 2, 		//우편 보내는 사람: 퀘스트
	PST_Arena = 3,		//우편 보내는 사람: 아레나
	PST_Sytem = 4, 		//우편 보내는 사람: 시스템
}
