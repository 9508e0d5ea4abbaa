using UnityEngine;

/// <summary>
/// BT_None is -1, so default 0 reads as BT_Quest, not as no battle.
/// </summary>
public enum BattleType
{
	BT_None = -1,
	BT_Quest = 0,			//퀘스트 전투
	BT_Arena = 1,			//아레나 전투
}
