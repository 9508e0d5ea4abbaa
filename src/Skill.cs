using UnityEngine;
using System.Collections;

// The skill an equipment carries: subType is the SkillMaskType / SkillWeaponType / SkillShieldType value.
public class Skill
{
	public CBaseSkill cBaseSkill = new CBaseSkill();
	public SkillType type;
	public int subType;

	// A random mask skill of that rarity, from the skills the mask recipes of that rarity offer (the recipe data).
	public static SkillMaskType GetRandomSkill(RARITY rarity)
	{
		// Indexed by (int)rarity, so rarity must be 1 to 3. Example: 2 keeps the names ending in
		// "_RR".
		string[] raritySuffix = { null, "_CC", "_RR", "_SR" };
		TextAsset recipeData = (TextAsset)Resources.Load("jsonRecipeDefs_Asset");
		Hashtable recipes = NGUIJson.jsonDecode(recipeData.text) as Hashtable;

		ArrayList skills = new ArrayList();
		foreach (DictionaryEntry recipe in recipes)
		{
			string recipeName = recipe.Key.ToString();
			if (!recipeName.StartsWith("RT_MASK_") || !recipeName.EndsWith(raritySuffix[(int)rarity]))
			{
				continue;
			}
			foreach (object skillName in (ArrayList)((Hashtable)recipe.Value)["Skills"])
			{
				if (!skills.Contains(skillName.ToString()))
				{
					skills.Add(skillName.ToString());
				}
			}
		}
		// Sorted so that the same random draw picks the same skill, whatever order the Hashtable
		// gives.
		skills.Sort();

		// The upper bound is excluded, so any index of the list can be drawn. An empty list has
		// nothing to pick. Each name must be a SkillMaskType name for the parse.
		string chosen = (string)skills[Random.Range(0, skills.Count)];
		return (SkillMaskType)System.Enum.Parse(typeof(SkillMaskType), chosen);
	}
}
