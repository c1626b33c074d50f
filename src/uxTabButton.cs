/*
 * Tab selector. Awake collects every uxTabButton on the same object. A click activates only this
 * button's target window and deactivates the others. The button reads as on while its target is
 * active.
 */
using UnityEngine;

public class uxTabButton : uxToggleButton, uxIDescriptable
{
	private uxTabButton[] m_tabButtons;

	public uxWindow m_target;

	public string Description
	{
		get
		{
			return m_target ? uxButton.FormatDescription(Position, string.Format("Tab \"{0}\"", m_target.name)) : string.Empty;
		}
	}

	protected void Awake()
	{
		m_tabButtons = GetComponents<uxTabButton>();
	}

	public override bool IsToggled
	{
		get { return m_target && m_target.gameObject.activeSelf; }
	}

	protected override void OnToggleClicked()
	{
		Singleton<AudioManager>.Instance.PlayClip(audioClip);
		foreach (var tabButton in m_tabButtons)
		{
			// Each sibling's target must be set, since every one is activated or deactivated here.
			tabButton.m_target.gameObject.SetActive(tabButton == this);
		}
	}
}
