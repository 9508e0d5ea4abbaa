using UnityEngine;

// Recipe icon sprite of each rarity, beside Equipment_Rarity_Sprite_Names.
public static class Equipment_Recipe_Sprite
{
	public static string[] Names =
	{
		"null",
		"RecipeCommon",
		"RecipeRare",
		"RecipeSuperRare",
	};

	public static string GetName(RarityType _rarityType)
	{
		return Names[(int)_rarityType];
	}
}
