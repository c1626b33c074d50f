using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Turns touches into strafes; the HUD tells it which touches are on its buttons.
/// </summary>
public class StrafeDetector : MonoBehaviour
{
	public bool canProcess = true;

	public List<int> ignoredTouches = new List<int>();

	public void reset()
	{
		ignoredTouches.Clear();
	}

	public void resetAll()
	{
		reset();
		canProcess = true;
	}
}
