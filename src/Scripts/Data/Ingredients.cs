/*
 * The constructor parses the text form once into Ingredient objects, kept in text order. Lookups
 * by index or by SozaiType return those same objects, and a type that is absent gives null.
 */
using UnityEngine;
using System.Collections;

// The player's materials (sozai). Text form, as recipes and the server write it: "type,count|type,count".
public class Ingredients
{
	private ArrayList ingredients = new ArrayList();

	public Ingredients(string data)
	{
		ingredients = ParseIngredientsData(data);
	}

	public Ingredient GetIngredient(int index)
	{
		return (Ingredient)ingredients[index];
	}

	public Ingredient GetIngredient(SozaiType type)
	{
		foreach (Ingredient ingredient in ingredients)
		{
			if (ingredient.type == type)
			{
				return ingredient;
			}
		}
		return null;
	}

	public int GetNumOfIngredients()
	{
		return ingredients.Count;
	}

	public static ArrayList ParseIngredientsData(string data)
	{
		ArrayList list = new ArrayList();
		if (data == null)
		{
			return list;
		}
		// Empty pieces are dropped, so an empty string or a trailing '|' yields fewer entries, not
		// errors.
		string[] entries = data.Split(new char[]{'|'}, System.StringSplitOptions.RemoveEmptyEntries);
		for (int i = 0; i < entries.Length; i++)
		{
			string[] values = entries[i].Split(new char[]{','}, System.StringSplitOptions.RemoveEmptyEntries);
			list.Add(new Ingredient((SozaiType)int.Parse(values[0]), int.Parse(values[1])));
		}
		return list;
	}
}
