// A small replacement for UFPS's player event handler: the player's values and activities that the
// game's scripts use, each a getter and setter pair as UFPS's event system hands them out.
using UnityEngine;

public class vp_Value<V>
{
	readonly System.Func<V> m_get;
	readonly System.Action<V> m_set;

	public vp_Value(System.Func<V> get, System.Action<V> set)
	{
		m_get = get;
		m_set = set;
	}

	public V Get()
	{
		return m_get();
	}

	public void Set(V value)
	{
		m_set(value);
	}
}

public class vp_Activity
{
	public bool Active { get; private set; }

	public bool TryStart(bool startIfAllowed)
	{
		if (startIfAllowed)
		{
			Active = true;
		}
		return true;
	}
}

public class vp_FPPlayerEventHandler : MonoBehaviour
{
	private float m_health = 100f;

	/// <summary>
	/// Setting it pauses or resumes game time.
	/// </summary>
	public vp_Value<bool> Pause { get; private set; }

	public vp_Value<float> Health { get; private set; }

	public vp_Activity Reload { get; private set; }

	public vp_FPPlayerEventHandler()
	{
		Pause = new vp_Value<bool>(() => vp_TimeUtility.Paused, value => vp_TimeUtility.Paused = value);
		Health = new vp_Value<float>(() => m_health, value => m_health = value);
		Reload = new vp_Activity();
	}
}
