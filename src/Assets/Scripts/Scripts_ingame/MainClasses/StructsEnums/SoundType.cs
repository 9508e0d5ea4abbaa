/*
 * Two audio categories, effects and music, numbered 1 and 2.
 */
using UnityEngine;

public enum SoundType
{
	Sfx = 1,
	Music = 2,
}
