/*
 * Scrolling text area. Each time it is enabled, it waits m_autoScrollDelay seconds and then
 * scrolls down at m_autoScrollSpeed units per second. Any change the scroll view reports stops
 * auto-scroll until the next enable. Setting Text returns to the top but does not restart the
 * delay or speed.
 */
using UnityEngine;

public class uxTextArea : uxControl
{
	[System.Serializable]
	public class Advanced
	{
		public float m_autoScrollDelay;

		public float m_autoScrollSpeed;
	}

	private float m_scrollSpeed;
	private float m_delay;
	private Vector2 m_scroll;

	public Advanced m_advanced;

	public uxString m_text;

	public uxString Text
	{
		get { return m_text; }
		set
		{
			m_text = value;
			m_scroll = Vector2.zero;
		}
	}

	protected void Update()
	{
		// Counts down the delay in scaled time, so a zero time scale holds both delay and
		// scrolling.
		if (m_delay > 0)
		{
			m_delay -= Time.deltaTime;
		}
		else
		{
			m_scroll.y += m_scrollSpeed * Time.deltaTime;
		}
	}

	protected void OnEnable()
	{
		m_scrollSpeed = m_advanced.m_autoScrollSpeed;
		m_delay = m_advanced.m_autoScrollDelay;
		m_scroll = Vector2.zero;
	}

	public override void DrawContent(Rect content)
	{
		GUI.BeginGroup(content);
		var newScroll = GUILayout.BeginScrollView(m_scroll, GUILayout.Width(content.width), GUILayout.Height(content.height));
		// A differing value means the view moved the scroll itself, e.g. by dragging, so
		// auto-scroll stops.
		if (newScroll != m_scroll)
		{
			m_scrollSpeed = 0;
			m_scroll = newScroll;
		}
		GUILayout.Label(m_text, TryGetCustomStyle(GUI.skin.label));
		GUILayout.EndScrollView();
		GUI.EndGroup();
	}
}
