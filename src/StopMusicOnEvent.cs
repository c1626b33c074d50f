using UnityEngine;

/// <summary>
/// Stops the level's music when a level load begins.
/// </summary>
[RequireComponent(typeof(AudioSource))]
public class StopMusicOnEvent : MonoBehaviour, IHandler<Events.LoadingPlaneShown>
{
	public void Handle(Events.LoadingPlaneShown evt)
	{
		audio.Stop();
	}
}
