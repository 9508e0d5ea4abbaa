/*
 * Maps an element index to a sprite name; slot 0 is the placeholder "null".
 */
using UnityEngine;

public class Equipment_Element_Sprite_Names {
    public static string[] Names = {
        "null",
        "ElementFire",
        "ElementWater",
        "ElementLife",
        "ElementStone",
    };
    public static string GetName(int _elementType) {
        return Names[_elementType];
    }
}
