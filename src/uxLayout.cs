/*
 * Container that claims its child controls in Awake so they skip their own OnGUI. It then draws
 * them itself in equal slices of its rect, side by side or stacked, after an optional background
 * box.
 */
using UnityEngine;
using IFacebook;

public class uxLayout : uxControl, uxIDescriptable
{
	public bool			m_horizontal;

	public uxControl[]	m_controls;

	public string Description
	{
		get
		{
			return uxButton.FormatDescription(Position, string.Format("{0} controls", m_controls !=null ? m_controls.Length : 0));
		}
	}

	private void Awake()
	{
		foreach (var control in m_controls)
		{
			if (!control) {continue;}
			control.Layout = this;
		}
	}

	private GUIStyle m_style;

	public override void DrawContent(Rect content)
	{
		// A style found once is cached; if the name is not found, the lookup repeats on every
		// pass.
		if (m_style == null && !string.IsNullOrEmpty(m_customStyle))
		{
			m_style = GUI.skin.FindStyle(m_customStyle); 
		}
		GUI.enabled = m_enabled;
		if (m_style != null)
		{
			GUI.Box(Centralize(content, m_style), GUIContent.none, m_style);
		}
		if (m_controls.Length <= 0) {return;}
		if (m_horizontal)
		{
			// Width 300 with three controls gives slots at x 0, 100 and 200; a null entry leaves
			// its slot empty.
			var itemWidth = content.width / m_controls.Length;
			content.width = itemWidth;
			foreach (var control in m_controls)
			{
				if (!control) { content.x += itemWidth; continue;}
				// A child is enabled only if both the layout and the child are enabled.
				GUI.enabled = m_enabled && control.m_enabled;
				control.DrawContent(content);
				content.x += itemWidth;
			}
		}
		else
		{
			var itemHeight = content.height / m_controls.Length;
			content.height = itemHeight;
			foreach (var control in m_controls)
			{
				if (!control) { content.y += itemHeight; continue;}
				GUI.enabled = m_enabled && control.m_enabled;
				control.DrawContent(content);
				content.y += itemHeight;
			}
		}
	}
}
