// A small replacement for UFPS's timer: callbacks run after a delay of game time, each cancellable
// through a handle. The timers live on one object of the scene and end with it.
using System.Collections.Generic;
using UnityEngine;

public class vp_Timer : MonoBehaviour
{
	public delegate void Callback();

	public class Handle
	{
		internal Event m_event;

		public void Cancel()
		{
			if (m_event != null)
			{
				m_event.m_cancelled = true;
			}
		}
	}

	internal class Event
	{
		public float m_dueTime;
		public Callback m_callback;
		public bool m_cancelled;
	}

	private static readonly List<Event> s_events = new List<Event>();
	private static vp_Timer s_host;

	public static void In(float delay, Callback callback, Handle timerHandle = null)
	{
		if (!s_host)
		{
			s_events.Clear();
			s_host = new GameObject("Timers").AddComponent<vp_Timer>();
		}
		var e = new Event { m_dueTime = Time.time + delay, m_callback = callback };
		s_events.Add(e);
		if (timerHandle != null)
		{
			timerHandle.m_event = e;
		}
	}

	private void Update()
	{
		foreach (Event e in s_events.ToArray())
		{
			if (e.m_cancelled)
			{
				s_events.Remove(e);
			}
			else if (Time.time >= e.m_dueTime)
			{
				s_events.Remove(e);
				e.m_callback();
			}
		}
	}
}
