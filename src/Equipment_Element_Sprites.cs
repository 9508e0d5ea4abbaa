/*
 * Maps an element index to a short sprite name; slot 0 is the placeholder "null".
 */
using UnityEngine;

public class Equipment_Element_Sprites {
    public static string[] SpriteNames = {
        "null",
        "fire",
        "water",
        "life",
        "stone",
    };
    public static string GetSpriteName(int _elementIndex) {
        return SpriteNames[_elementIndex];
    }
}
