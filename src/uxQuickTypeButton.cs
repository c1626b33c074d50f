/*
 * Quick-mode entry button. The type and flag it sets are read by uxLoadingPlane.LoadLevel, which
 * then clears m_playedOnce, skips level transitions, and turns quick mode back off only on a "Main
 * Menu" request. Its FormatDescription overloads produce the same strings as uxButton's, and
 * Description, built from the always-empty Position, stays empty.
 */
using UnityEngine;

/// <summary>
/// Button that turns quick mode on with its label's value as the type before running its callbacks.
/// </summary>
public class uxQuickTypeButton : uxControl, uxICallbackHolder, uxIDescriptable
{
	public uxString m_label;

	public uxCallback[] m_callbacks;

	public string Description
	{
		get
		{
			return FormatDescription(Position, Callbacks);
		}
	}

	public uxCallbackCollection_t Callbacks
	{
		get { return m_callbacks; }
	}

	public override void DrawContent(Rect content)
	{
		GUIStyle style = TryGetCustomStyle(GUI.skin.button);
		if (GUI.Button(Centralize(content, style), m_label, style) && Callbacks)
		{
			// Both static fields are set before the callbacks, so any load those callbacks start
			// already sees quick mode.
			TerrainManager.s_quickModeType = m_label.m_value;
			TerrainManager.s_quickMode = true;
			Callbacks.OnCallback(this, m_label.m_value);
		}
	}

	public static string FormatDescription(Sprite sprite, uxIDescriptable descriptable)
	{
		return (sprite && descriptable != null) ? FormatDescription(sprite, descriptable.Description) : string.Empty;
	}

	public static string FormatDescription(string spriteName, uxIDescriptable descriptable)
	{
		return (string.IsNullOrEmpty(spriteName) || descriptable == null) ? string.Empty : FormatDescription(spriteName, descriptable.Description);
	}

	public static string FormatDescription(Sprite sprite, string description)
	{
		return (sprite && !string.IsNullOrEmpty(description)) ? FormatDescription(sprite.name, description) : string.Empty;
	}

	public static string FormatDescription(string spriteName, string description)
	{
		return (string.IsNullOrEmpty(spriteName) || string.IsNullOrEmpty(description)) ? string.Empty : string.Format("{0}  {2}  {1}", spriteName, description, '▶');
	}
}
