/*
 * Invisible button over the control's rect, drawn with the label style or a custom one. On click
 * it passes its position sprite's name to the callbacks.
 */
using UnityEngine;

public class uxHollowButton : uxControl, uxICallbackHolder, uxIDescriptable
{
	public uxCallback[] m_callbacks;

	public string Description
	{
		get
		{
			return uxButton.FormatDescription(m_position, Callbacks);
		}
	}

	public uxCallbackCollection_t Callbacks
	{
		get { return m_callbacks; }
	}

	public override void DrawContent(Rect content)
	{
		if (GUI.Button(content, GUIContent.none, TryGetCustomStyle(GUI.skin.label)) && Callbacks)
		{
			Callbacks.OnCallback(this, m_position.name);
		}
	}
}
