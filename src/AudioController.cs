using System.Collections;
using UnityEngine;

/// <summary>
/// Fades its source's volume in and out in real time, so that it fades while the game is paused.
/// </summary>
[RequireComponent(typeof(AudioSource))]
public class AudioController : MonoBehaviour
{
	public float fadeTime = 1f;

	public float maxVolume = 1f;

	public IEnumerator FadeIn()
	{
		return Fade(maxVolume);
	}

	public IEnumerator FadeOut()
	{
		return Fade(0f);
	}

	private IEnumerator Fade(float volume)
	{
		float from = audio.volume;
		float start = Time.realtimeSinceStartup;
		for (float t = 0; t < 1; t = (Time.realtimeSinceStartup - start) / fadeTime)
		{
			audio.volume = Mathf.Lerp(from, volume, t);
			yield return null;
		}
		audio.volume = volume;
	}
}
