/*
 * Draws a uxString in the control's rect, skipping null or empty values.
 */
using UnityEngine;

public class uxLabel : uxControl
{
	public uxString m_label;

	public override void DrawContent(Rect content)
	{
		if (string.IsNullOrEmpty(m_label.m_value)) {return;}
		GUI.Label(content, m_label, TryGetCustomStyle(GUI.skin.label));
	}
}
