using System.Collections;
using UnityEngine;

/// <summary>
/// Shows a hidden object or hides a shown one; a window with a smooth transition fades and zooms.
/// </summary>
public static class uxCallbackToggleObject
{
	private const float c_transitionTime = 0.25f;

	public static void Toggle(GameObject target)
	{
		bool show = !target.activeSelf;
		var window = target.GetComponent<uxWindow>();
		if (show)
		{
			target.SetActive(true);
		}
		if (window && window.m_smoothTransition)
		{
			window.StartCoroutine(Transition(window, show));
		}
		else if (!show)
		{
			target.SetActive(false);
		}
	}

	/// <summary>
	/// Runs in real time, from 0 to 1 when showing and from 1 to 0 when hiding, then deactivates.
	/// </summary>
	private static IEnumerator Transition(uxWindow window, bool show)
	{
		float start = Time.realtimeSinceStartup;
		for (float t = 0; t < 1; t = (Time.realtimeSinceStartup - start) / c_transitionTime)
		{
			window.SetWindowTransition(show ? t : 1 - t);
			yield return null;
		}
		window.SetWindowTransition(show ? 1 : 0);
		if (!show)
		{
			window.DeactivateWindow();
		}
	}
}
