using UnityEngine;
using System.Collections;

// Plays the game's sounds by name ("Upbeat.akb", "Sound/Sfx/SE_46_FrwdBtn.akb"). Music and loops play
// until they are stopped; a one-shot effect plays for the frame it was started in. Volumes are kept in PlayerPrefs.
public class SoundManager : MonoBehaviour
{
	public ArrayList playingSounds = new ArrayList();

	private ArrayList oneShots = new ArrayList();

	public void PlaySound(string soundName)
	{
		if (!playingSounds.Contains(soundName))
		{
			playingSounds.Add(soundName);
		}
		if (GetSoundType(soundName) == SoundType.Sfx && !soundName.Contains("_loop"))
		{
			oneShots.Add(soundName);
		}
	}

	public void StopSound(string soundName)
	{
		playingSounds.Remove(soundName);
		oneShots.Remove(soundName);
	}

	public float GetVolume(SoundType type)
	{
		return PlayerPrefs.GetFloat("Volume" + type, 1.0f);
	}

	public void SetVolume(SoundType type, float volume)
	{
		PlayerPrefs.SetFloat("Volume" + type, Mathf.Clamp01(volume));
		PlayerPrefs.Save();
	}

	void LateUpdate()
	{
		foreach (string soundName in oneShots)
		{
			playingSounds.Remove(soundName);
		}
		oneShots.Clear();
	}

	private SoundType GetSoundType(string soundName)
	{
		return soundName.StartsWith("Sound/Sfx/") ? SoundType.Sfx : SoundType.Music;
	}
}
