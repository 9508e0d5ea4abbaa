/// <summary>
/// Ranks rarity common, rare and super rare as 1 to 3, the same numbers EquipmentRarity uses.
/// </summary>
public enum RARITY
{
	COMMON = 1,
	RARE = 2,
	SUPER_RARE = 3,
}
