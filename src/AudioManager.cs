using UnityEngine;

/// <summary>
/// Plays the interface's sounds by their index in its list.
/// </summary>
[RequireComponent(typeof(AudioSource))]
public class AudioManager : Singleton<AudioManager>
{
	public AudioClip[] clips;

	public void PlayClip(int index)
	{
		if (index >= 0 && index < clips.Length && clips[index])
		{
			audio.PlayOneShot(clips[index]);
		}
	}
}
