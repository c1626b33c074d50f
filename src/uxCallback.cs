using UnityEngine;

/// <summary>
/// Something that a control calls when it is used, with the clip of the AudioManager to play.
/// </summary>
public abstract class uxCallback : MonoBehaviour
{
	public int audioClip;

	public abstract void OnCallback(Component sender, string name);
}
