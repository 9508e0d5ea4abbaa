/*
 * Maps a rarity value to a sprite name; slot 0 is the placeholder "null".
 */
using UnityEngine;

public class Equipment_Rarity_Sprite_Names {
    public static string[] Names = {
        "null",
        "RarityCommon",
        "RarityRare",
        "RaritySuperRare",
    };
    public static string GetName(int _rarity) {
        return Names[_rarity];
    }
}
