/*
 * Toggle base: each pass draws GUI.Toggle with the current state. When the returned state differs,
 * it calls OnToggleClicked and leaves the change to the subclass.
 */
using UnityEngine;

[AddComponentMenu("")]
public abstract class uxToggleButton : uxControl
{
	public uxString m_label;

	public abstract bool IsToggled { get; }

	public int audioClip;

	public override void DrawContent(Rect content)
	{
		GUIStyle style = TryGetCustomStyle(GUI.skin.toggle);
		// IsToggled is read twice, before and after the toggle draws.
		if (GUI.Toggle(Centralize(content, style), IsToggled, Label, style) != IsToggled)
		{
			OnToggleClicked();
		}
	}

	protected abstract void OnToggleClicked();

	public virtual string Label
	{
		get { return m_label; }
	}
}
