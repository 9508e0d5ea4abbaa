/*
 * A static table maps each Equipment_SubType value to its display name. The enum's integer value
 * is the array index, so the array order must match the enum exactly. Slot 0 is the placeholder
 * "null". After it come twelve masks for each of three races, then ten weapons and ten shields for
 * each race, which puts the last entry at 96.
 */
using UnityEngine;

public class Equipment_Descriptions {

    /* static values */
    public static string[] Descriptions = {
        "null",		        // 0
		"ELF Mask 1",		// 1
		"ELF Mask 2",		// 2
		"ELF Mask 3",		// 3
		"ELF Mask 4",		// 4
		"ELF Mask 5",		// 5
		"ELF Mask 6",		// 6
		"ELF Mask 7",		// 7
		"ELF Mask 8",		// 8
		"ELF Mask 9",		// 9
		"ELF Mask 10",		// 10
		"ELF Mask 11",		// 11
		"ELF Mask 12",		// 12
		
		"DWARF Mask 1",		// 13
		"DWARF Mask 2",		// 14
		"DWARF Mask 3",		// 15
		"DWARF Mask 4",		// 16
		"DWARF Mask 5",		// 17
		"DWARF Mask 6",		// 18
		"DWARF Mask 7",		// 19
		"DWARF Mask 8",		// 20
		"DWARF Mask 9",		// 21
		"DWARF Mask 10",	// 22
		"DWARF Mask 11",	// 23
		"DWARF Mask 12",	// 24
		
		"HUMAN Mask 1",		// 25
		"HUMAN Mask 2",		// 26
		"HUMAN Mask 3",		// 27
		"HUMAN Mask 4",		// 28
		"HUMAN Mask 5",		// 29
		"HUMAN Mask 6",		// 30
		"HUMAN Mask 7",		// 31
		"HUMAN Mask 8",		// 32
		"HUMAN Mask 9",		// 33
		"HUMAN Mask 10",	// 34
		"HUMAN Mask 11",	// 35
		"HUMAN Mask 12",	// 36
		
		"ELF Bow 1",		// 37 
		"ELF Bow 2",		// 38
		"ELF Bow 3",		// 39
		"ELF Bow 4",		// 40
		"ELF Bow 5",		// 41
		"ELF Bow 6",		// 42
		"ELF Bow 7",		// 43
		"ELF Bow 8",		// 44
		"ELF Bow 9",		// 45
		"ELF Bow 10",		// 46
		
		"DWARF Axe 1",      // 47
		"DWARF Axe 2",      // 48
		"DWARF Axe 3",      // 49
		"DWARF Axe 4",      // 50
		"DWARF Axe 5",      // 51
		"DWARF Axe 6",      // 52
		"DWARF Axe 7",      // 53
		"DWARF Axe 8",      // 54
		"DWARF Axe 9",      // 55
		"DWARF Axe 10",     // 56

		"HUMAN Sword 1",		// 57
		"HUMAN Sword 2",		// 58
		"HUMAN Sword 3",		// 59
		"HUMAN Sword 4",		// 60
		"HUMAN Sword 5",		// 61
		"HUMAN Sword 6",		// 62
		"HUMAN Sword 7",		// 63
		"HUMAN Sword 8",		// 64
		"HUMAN Sword 9",		// 65
		"HUMAN Sword 10",		// 66

		"ELF Shield 1",				// 67
		"ELF Shield 2",				// 68
		"ELF Shield 3",				// 69
		"ELF Shield 4",				// 70
		"ELF Shield 5",				// 71
		"ELF Shield 6",				// 72
		"ELF Shield 7",				// 73
		"ELF Shield 8",				// 74
		"ELF Shield 9",				// 75
		"ELF Shield 10",			// 76
		
		"DWARF Shield 1",			// 77
		"DWARF Shield 2",			// 78
		"DWARF Shield 3",			// 79
		"DWARF Shield 4",			// 80
		"DWARF Shield 5",			// 81
		"DWARF Shield 6",			// 82
		"DWARF Shield 7",			// 83
		"DWARF Shield 8",			// 84
		"DWARF Shield 9",			// 85
		"DWARF Shield 10",			// 86
		
		"HUMAN Shield 1",			// 87
		"HUMAN Shield 2",			// 88
		"HUMAN Shield 3",			// 89
		"HUMAN Shield 4",			// 90
		"HUMAN Shield 5",			// 91
		"HUMAN Shield 6",			// 92
		"HUMAN Shield 7",			// 93
		"HUMAN Shield 8",			// 94
		"HUMAN Shield 9",			// 95
		"HUMAN Shield 10",			// 96
		
	};

    /* functions */
    public static string GetDescription(Equipment_SubType _equipmentType) {
        // Casts the enum to its integer value and indexes the array directly; any value outside
        // 0..96 throws IndexOutOfRangeException.
        return Descriptions[(int)_equipmentType];
    }
}
