/*
 * Labelled slider: the label fills the top half of the rect and the slider the bottom half. It
 * writes to a uxFloat, or to a private value starting at 0.5 when none is set.
 */
using UnityEngine;

public class uxSlider : uxControl
{
	public uxString m_label;
	
	public uxFloat m_value;

	private float m_tmpValue = 0.5f;

	public bool m_horizontal = true;

	public override void DrawContent(Rect content)
	{
		var sliderValue = 0.0f;
		content.height *= 0.5f;
		GUI.Label(content, m_label, TryGetCustomStyle(GUI.skin.label));
		content.y += content.height;
		if (m_horizontal)
		{
			// Limits run from 1 to 0, so the start of the track is the full value.
			sliderValue = GUI.HorizontalSlider(content, m_value ? m_value.Value : m_tmpValue, 1.0f, 0.0f);
		}
		else
		{
			sliderValue = GUI.VerticalSlider(content, m_value ? m_value.Value : m_tmpValue, 1.0f, 0.0f);
		}
		if (m_value)
		{
			m_value.Value = sliderValue;
		}
		else
		{
			m_tmpValue = sliderValue;
		}
	}
}
