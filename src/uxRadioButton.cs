/*
 * Radio option bound to a uxEnum. It is on when the enum's value equals this button's label, and a
 * click stores the label as the value.
 */
using UnityEngine;

public class uxRadioButton : uxToggleButton, uxIDescriptable
{
	public uxEnum m_value;

	public string Description
	{
		get
		{
			return uxButton.FormatDescription(uxButton.FormatDescription(Position, m_value), m_label ? m_label.m_value : string.Empty);
		}
	}

	public override bool IsToggled
	{
		// Reads as off when no uxEnum is assigned.
		get { return m_value && m_value.Value.Equals(m_label); }
	}

	protected override void OnToggleClicked()
	{
		Singleton<AudioManager>.Instance.PlayClip(audioClip);
		if (m_value)
		{
			m_value.Value = m_label;
		}
	}
}
