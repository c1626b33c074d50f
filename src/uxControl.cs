/*
 * Base for immediate-mode controls on a uxWindow object. Each control draws itself in OnGUI using
 * the window's skin, depth, matrix and colour, inside a rect derived from its m_position sprite.
 * When a uxLayout has claimed the control, it skips its own OnGUI and the layout calls DrawContent
 * with a slice of the layout's rect instead.
 */
using UnityEngine;

[AddComponentMenu("")]
[RequireComponent(typeof(uxWindow))]
public abstract class uxControl : MonoBehaviour
{
	private uxWindow	m_window;

	private Rect		m_rect;

	public uxComponentName_t m_name;

	public Sprite m_position;

	public string m_customStyle;

	public bool m_enabled = true;

	public string Position
	{
		// Always empty, so every FormatDescription call given Position returns string.Empty.
		get
		{
			return string.Empty;
		}
	}

	public uxLayout Layout { get; set; }

	public uxWindow Window
	{
		get
		{
			if (!m_window)
			{
				m_window = GetComponent<uxWindow>();
			}
			return m_window;
		}
	}

	public bool IsParented
	{
		get
		{
			// True once a uxLayout's Awake has assigned itself.
			return Layout;
		}
	}

	protected void Start()
	{
		if (m_position)
		{
			// A rect already set by SetContent before Start is kept.
			if (m_rect == default(Rect))
			{
				m_rect = uxLoadingPlane.SpriteToRect(m_position);
			}
		}
	}

	protected void OnGUI()
	{
		if (IsParented)
		{
			return; 
		}
		GUI.skin = Window.Skin;
		GUI.depth = Window.Depth;
		GUI.matrix = Window.Matrix;
		GUI.color = Window.Color;
		GUI.enabled = m_enabled;
		DrawContent(m_rect);
	}

	public void SetContent(Sprite content)
	{
		m_rect = uxLoadingPlane.SpriteToRect(content);
	}

	public GUIStyle TryGetCustomStyle(GUIStyle defaultStyle)
	{
		if (string.IsNullOrEmpty(m_customStyle))
		{
			return defaultStyle;
		}
		var customStyle = GUI.skin.FindStyle(m_customStyle);
		return customStyle != null ? customStyle : defaultStyle;
	}

	public abstract void DrawContent(Rect content);

	/// <summary>
	/// Shrinks the rect to the style's fixed size and centres it; (0,0,200,100) with fixedHeight 40
	/// becomes y 30, height 40. Zero leaves that axis unchanged.
	/// </summary>
	public static Rect Centralize(Rect rect, GUIStyle style)
	{
		if (style == null) { return rect; }
		var newRect = rect;
		if (style.fixedHeight != 0)
		{
			newRect.y = rect.y + (rect.height - style.fixedHeight) * 0.5f;
			newRect.height = style.fixedHeight;
		}
		if (style.fixedWidth != 0)
		{
			newRect.x = rect.x + (rect.width - style.fixedWidth) * 0.5f;
			newRect.width = style.fixedWidth;
		}
		return newRect;
	}
}
