using System.Linq;
using UnityEngine;

/// <summary>
/// The player's camera, which carries the weapons.
/// </summary>
public class FPCamera : MonoBehaviour
{
	/// <summary>
	/// The weapon objects under the camera.
	/// </summary>
	public Transform[] Children
	{
		get { return transform.Cast<Transform>().ToArray(); }
	}

	public void HideGun()
	{
		SetGunVisible(false);
	}

	public void ShowGun()
	{
		SetGunVisible(true);
	}

	private void SetGunVisible(bool visible)
	{
		foreach (Renderer gun in GetComponentsInChildren<Renderer>(true))
		{
			gun.enabled = visible;
		}
	}
}
