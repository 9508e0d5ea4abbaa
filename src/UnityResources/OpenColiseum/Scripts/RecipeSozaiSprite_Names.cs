/*
 * Static lookup tables keyed by the SozaiType integer, giving sprite names and buy/sell prices.
 * Names has a placeholder at 0 followed by eight groups of ten, so each value from 1 to 80 names
 * one sprite. The price methods fold a value into its tier 1 to 10 within its group. They then
 * read the Mask table for values 1 to 40 and the WeaponAndShield table for 41 to 80, where column
 * 0 is the buy price and column 1 is the sell price.
 */
using UnityEngine;

public class RecipeSozaiSprite_Names{
	

	public static string[] Names=new string[]{"null",
				"CrystalSozai1","CrystalSozai2","CrystalSozai3","CrystalSozai4","CrystalSozai5","CrystalSozai6","CrystalSozai7","CrystalSozai8","CrystalSozai9","CrystalSozai10",
				"MercurySozai1","MercurySozai2","MercurySozai3","MercurySozai4","MercurySozai5","MercurySozai6","MercurySozai7","MercurySozai8","MercurySozai9","MercurySozai10",
				"PowderSozai1","PowderSozai2","PowderSozai3","PowderSozai4","PowderSozai5","PowderSozai6","PowderSozai7","PowderSozai8","PowderSozai9","PowderSozai10",
				"WeedSozai1","WeedSozai2","WeedSozai3","WeedSozai4","WeedSozai5","WeedSozai6","WeedSozai7","WeedSozai8","WeedSozai9","WeedSozai10",
				"OreSozai1","OreSozai2","OreSozai3","OreSozai4","OreSozai5","OreSozai6","OreSozai7","OreSozai8","OreSozai9","OreSozai10",
				"WoodSozai1","WoodSozai2","WoodSozai3","WoodSozai4","WoodSozai5","WoodSozai6","WoodSozai7","WoodSozai8","WoodSozai9","WoodSozai10",
				"BoneSozai1","BoneSozai2","BoneSozai3","BoneSozai4","BoneSozai5","BoneSozai6","BoneSozai7","BoneSozai8","BoneSozai9","BoneSozai10",
				"LeatherSozai1","LeatherSozai2","LeatherSozai3","LeatherSozai4","LeatherSozai5","LeatherSozai6","LeatherSozai7","LeatherSozai8","LeatherSozai9","LeatherSozai10",
			};
	
	public static int[,] MaskSozaiPrices=new int[,]{ // [0] : BuyPrice, [1] : SellPrice	
		{0,0},
		{3,75},{3,75},{3,75},{3,75},
		{15,375},{15,375},{15,375},{15,375},
		{25,625},{25,625},
	};
	public static int[,] WeaponAndShieldSozaiPrices=new int[,]{ // [0] : BuyPrice, [1] : SellPrice	
		{0,0},
		{3,60},{3,60},{3,60},{3,60},{3,60},
		{8,160},{8,160},{8,160},
		{15,300},{15,300}
	};
	
	/// <summary>
	/// Indexes Names directly, so a value outside 0 to 80 throws IndexOutOfRangeException.
	/// </summary>
	public static string GetName(SozaiType type){
		return Names[(int)type];
	}
	
	public static int GetSellPrice(SozaiType sozaiType){
		 int price = 0;
		int typeIndex = (int)sozaiType;
		// Maps each value to a tier from 1 to 10 within its group of ten. For example, 23 gives
		// 22%10+1 = 3, which is row 3 of the Mask table, a sell price of 75. Likewise 57 gives 7,
		// which is row {8,160} of the WeaponAndShield table, so it sells for 160. Values outside 1
		// to 80 return 0.
		int index = (typeIndex-1)%10+1;
		if(typeIndex >= 1 && typeIndex <= 40){ // MaskSozai
			price=MaskSozaiPrices[index,1];
		}
		else if(typeIndex > 40 && typeIndex <= 80){ // WeaponAndShieldSozai
			price=WeaponAndShieldSozaiPrices[index,1];
		}
		return price;
	}
	
	public static int GetBuyPrice(SozaiType sozaiType){
		int price = 0;
		int typeIndex = (int)sozaiType;
		int index = (typeIndex-1)%10+1;
		if(typeIndex >= 1 && typeIndex <= 40){ // MaskSozai
			price=MaskSozaiPrices[index,0];
		}
		else if(typeIndex > 40 && typeIndex <= 80){ // WeaponAndShieldSozai
			price=WeaponAndShieldSozaiPrices[index,0];
		}
		return price;
	}
}
