/*
 * Equipment subtype holding a target equipment, a CRecipe and an ingredient list that SetRecipe
 * rebuilds from a string via Ingredients.ParseIngredientsData.
 */
using UnityEngine;
using System.Collections;

public class Recipe : Equipment {
	
	public CBaseEquipment targetEquipment;
	public CRecipe cRecipe=new CRecipe();
	ArrayList ingredients=new ArrayList();
	
	public void SetRecipe(string strRecipe){
		ingredients=Ingredients.ParseIngredientsData(strRecipe);
	}
	
	public ArrayList GetIngredients(){
		return ingredients;
	}
}
