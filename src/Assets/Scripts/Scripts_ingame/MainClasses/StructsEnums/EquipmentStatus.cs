using UnityEngine;

/// <summary>
/// 1 to 3. 0 names no status.
/// </summary>
public enum EquipmentStatus
{
	ES_Equiped = 1,		//장착됨
	ES_Selected = 2,	//현재 용병이 착용중
	ES_Available = 3,	//사용가능
}
