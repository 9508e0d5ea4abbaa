/*
 * Product codes grouped by hundreds: HC entries 1 to 7, SC entries from 100, inventory expansions
 * from 200, stamina restore at 300.
 */
using UnityEngine;

public enum ProductType
{
	PT_HC10 = 1,
	PT_HC30 = 2,
	PT_HC50 = 3,
	PT_HC100 = 4,
	PT_HC330 = 5,
	PT_HC600 = 6,
	PT_HC1300 = 7,
	
	PT_SC5000 = 100,
	PT_SC10000 = 101,
	PT_SC25000 = 102,
	PT_SC50000 = 103,
	PT_SC150000 = 104,
	PT_SC200000 = 105,
	
	PT_ExpandMaskInventory = 200,
	PT_ExpandWeaponInventory = 201,
	PT_ExpandShieldInventory = 202,
	PT_ExpandIngredientInventory = 203,
	
	PT_RestoreStamina = 300,
}
