// A small replacement for UFPS's time utility: pause and time scale, both through Time.timeScale.
using UnityEngine;

public static class vp_TimeUtility
{
	private static float s_timeScaleBeforePause = 1f;

	public static bool Paused
	{
		get { return Time.timeScale == 0f; }
		set
		{
			if (value == Paused)
			{
				return;
			}
			if (value)
			{
				s_timeScaleBeforePause = Time.timeScale;
				Time.timeScale = 0f;
			}
			else
			{
				Time.timeScale = s_timeScaleBeforePause;
			}
		}
	}

	public static float TimeScale
	{
		get { return Time.timeScale; }
		set { Time.timeScale = value; }
	}
}
