/*
 * Clickable image that runs its callbacks with an empty value. It draws nothing when no texture is
 * set.
 */
using UnityEngine;

public class uxImageButton : uxControl, uxICallbackHolder, uxIDescriptable
{
	public uxCallback[] m_callbacks;

	public Texture m_image;

	public bool m_stretch;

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
		if (!m_image) { return; }
		if (DrawImage(m_image, content, m_stretch) && Callbacks)
		{
			Callbacks.OnCallback(this, string.Empty);
		}
	}

	/// <summary>
	/// Stretches the texture over the content rect, or centres it at its native pixel size; returns
	/// the click result.
	/// </summary>
	public static bool DrawImage(Texture image, Rect content, bool stretch)
	{
		var rect = stretch
			? content
			: new Rect(content.center.x - image.width * 0.5f, content.center.y - image.height * 0.5f, image.width, image.height);
		return GUI.Button(rect, image, GUI.skin.label);
	}
}
