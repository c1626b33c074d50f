/*
 * Toggle bound to a uxBool. Clicking plays its audio clip and flips the value. The label can
 * append on/off text looked up as uxString keys.
 */
using UnityEngine;

public class uxCheckBox : uxToggleButton, uxIDescriptable
{
	public uxBool m_value;

	public bool m_showOnOff;

	public string Description
	{
		get {
			return uxButton.FormatDescription(Position, m_value);
		}
	}

	public override bool IsToggled
	{
		// Reads as off when no uxBool is assigned.
		get { return m_value && m_value.Value; }
	}

	protected override void OnToggleClicked()
	{
		Singleton<AudioManager>.Instance.PlayClip(audioClip);
		// With no uxBool the click only plays the sound.
		if (m_value)
		{
			m_value.Value = !m_value.Value;
		}
	}

	public override string Label
	{
		get 
		{
			if (m_showOnOff)
			{
				return string.Format("{0} {1}", m_label, IsToggled ? (uxString)"toggle_on" : (uxString)"toggle_off");
			}
			else
			{
				return m_label;
			}
		}
	}
}
