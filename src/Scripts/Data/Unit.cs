using UnityEngine;

// One of the player's (or an opponent's) characters with the equipment it wears.
public class Unit
{
	public CUnit cUnit = new CUnit();
	public Mask mask;
	public Weapon weapon;
	public Shield shield;
	public GameObject Model3D_Object;

	private AllyType allyType = AllyType.ET_ALLY;

	public AllyType GetAllyType()
	{
		return allyType;
	}

	public void SetAllyType(AllyType type)
	{
		allyType = type;
	}
}
