// Stand-in for Unity 4's immediate-mode GUI (UnityEngine): nothing is drawn. In a frame's input pass,
// the first button, toggle or slider under the host's mouse in GUI space (y down, through GUI.matrix
// and groups) takes it; what the repaint pass would draw is recorded, in screen pixels, in GUI.drawn.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum ScaleMode
	{
		StretchToFill,
		ScaleAndCrop,
		ScaleToFit
	}

	public enum TextAnchor
	{
		UpperLeft,
		UpperCenter,
		UpperRight,
		MiddleLeft,
		MiddleCenter,
		MiddleRight,
		LowerLeft,
		LowerCenter,
		LowerRight
	}

	/// <summary>
	/// One thing that a frame would draw: its kind, its text or texture name, where and how opaque.
	/// </summary>
	public struct DrawCall
	{
		public string kind;
		public string what;
		public Rect rect;
		public float alpha;

		public override string ToString() { return string.Format("{0} \"{1}\" {2}{3}", kind, what, rect, alpha < 1 ? string.Format(" alpha {0:F2}", alpha) : string.Empty); }
	}

	public class GUIContent
	{
		public string text = string.Empty;
		public Texture image;

		public static GUIContent none { get { return new GUIContent(); } }

		public GUIContent() { }
		public GUIContent(string text) { this.text = text; }
		public GUIContent(Texture image) { this.image = image; }
	}

	[Serializable]
	public class GUIStyleState
	{
		public Color textColor = Color.black;
	}

	[Serializable]
	public class GUIStyle
	{
		public string name = string.Empty;
		public int fontSize;
		public float fixedWidth;
		public float fixedHeight;
		public TextAnchor alignment;
		public GUIStyleState normal = new GUIStyleState();

		public GUIStyle() { }

		public GUIStyle(GUIStyle other)
		{
			name = other.name;
			fontSize = other.fontSize;
			fixedWidth = other.fixedWidth;
			fixedHeight = other.fixedHeight;
			alignment = other.alignment;
			normal = new GUIStyleState { textColor = other.normal.textColor };
		}

		float LineHeight { get { return (fontSize > 0 ? fontSize : 13) * 1.25f; } }

		/// <summary>
		/// An estimate: half the font size a character, one line.
		/// </summary>
		public Vector2 CalcSize(GUIContent content)
		{
			if (content.image) { return new Vector2(content.image.width, content.image.height); }
			return new Vector2(content.text.Length * LineHeight * 0.4f + 4, LineHeight);
		}

		public float CalcHeight(GUIContent content, float width)
		{
			float textWidth = CalcSize(content).x;
			return LineHeight * Math.Max(1, (float)Math.Ceiling(textWidth / Math.Max(width, 1)));
		}
	}

	public class GUISkin : Object
	{
		public GUIStyle button = new GUIStyle { name = "button" };
		public GUIStyle label = new GUIStyle { name = "label" };
		public GUIStyle toggle = new GUIStyle { name = "toggle" };
		public GUIStyle[] customStyles = new GUIStyle[0];

		public GUIStyle FindStyle(string styleName)
		{
			return new[] { button, label, toggle }.Concat(customStyles).FirstOrDefault(s => s.name == styleName);
		}
	}

	public static class GUI
	{
		static readonly GUISkin s_defaultSkin = new GUISkin { name = "DefaultSkin" };
		static GUISkin s_skin;
		static readonly Stack<Rect> s_groups = new Stack<Rect>();
		static readonly Stack<Vector2> s_offsets = new Stack<Vector2>();
		internal static readonly List<DrawCall> s_drawn = new List<DrawCall>();
		internal static bool s_repaint = true;
		internal static bool s_used;

		public static int depth;
		public static Color color = Color.white;
		public static bool enabled = true;
		public static Matrix4x4 matrix = Matrix4x4.identity;

		/// <summary>
		/// What the last frame drew, in the order drawn.
		/// </summary>
		public static IList<DrawCall> drawn { get { return s_drawn.AsReadOnly(); } }

		public static GUISkin skin
		{
			get { return s_skin ? s_skin : s_defaultSkin; }
			set { s_skin = value; }
		}

		internal static void Begin(MonoBehaviour owner)
		{
			depth = owner.m_guiDepth;
			color = Color.white;
			enabled = true;
			matrix = Matrix4x4.identity;
			s_skin = null;
			s_groups.Clear();
			s_offsets.Clear();
			GUILayout.Reset(owner);
		}

		/// <summary>
		/// The area that a rect covers once the innermost group offsets and clips it, before the
		/// matrix.
		/// </summary>
		static Rect Clip(Rect r)
		{
			if (s_groups.Count == 0) { return r; }
			Rect g = s_groups.Peek();
			Vector2 offset = s_offsets.Peek();
			r.x += offset.x;
			r.y += offset.y;
			float x0 = Math.Max(r.x, g.x), y0 = Math.Max(r.y, g.y);
			return new Rect(x0, y0, Math.Max(0, Math.Min(r.xMax, g.xMax) - x0), Math.Max(0, Math.Min(r.yMax, g.yMax) - y0));
		}

		static Vector2 Pointer()
		{
			Vector3 p = matrix.inverse.MultiplyPoint(new Vector3(Input.mousePosition.x, Screen.height - Input.mousePosition.y, 0));
			return new Vector2(p.x, p.y);
		}

		/// <summary>
		/// In the input pass, whether the pointer is over the control and no control before it took
		/// the input; the first such control takes it.
		/// </summary>
		static bool Takes(Rect r)
		{
			if (s_repaint || s_used || !enabled || !Clip(r).Contains(Pointer())) { return false; }
			return s_used = true;
		}

		static void Record(string kind, string what, Rect r)
		{
			if (!s_repaint) { return; }
			r = Clip(r);
			Vector3 a = matrix.MultiplyPoint(new Vector3(r.x, r.y, 0)), b = matrix.MultiplyPoint(new Vector3(r.xMax, r.yMax, 0));
			s_drawn.Add(new DrawCall { kind = kind, what = what ?? string.Empty, rect = new Rect(a.x, a.y, b.x - a.x, b.y - a.y), alpha = color.a });
		}

		static string Name(Texture t) { return t ? t.name : "(none)"; }

		public static void BeginGroup(Rect position)
		{
			Vector2 offset = s_offsets.Count > 0 ? s_offsets.Peek() : Vector2.zero;
			s_groups.Push(Clip(position));
			s_offsets.Push(offset + new Vector2(position.x, position.y));
		}

		public static void EndGroup()
		{
			s_groups.Pop();
			s_offsets.Pop();
		}

		public static void Label(Rect position, string text) { Label(position, text, skin.label); }
		public static void Label(Rect position, string text, GUIStyle style) { Record("label", text, position); }

		public static void DrawTexture(Rect position, Texture image) { Record("texture", Name(image), position); }
		public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode) { DrawTexture(position, image); }

		public static void Box(Rect position, GUIContent content, GUIStyle style) { Record("box", content.text, position); }

		/// <summary>
		/// True on the frame that the left button is released over it.
		/// </summary>
		public static bool Button(Rect position, GUIContent content, GUIStyle style)
		{
			Record("button", content.image ? content.image.name : content.text, position);
			return Takes(position) && Input.GetMouseButtonUp(0);
		}

		public static bool Button(Rect position, string text) { return Button(position, new GUIContent(text), skin.button); }
		public static bool Button(Rect position, string text, GUIStyle style) { return Button(position, new GUIContent(text), style); }
		public static bool Button(Rect position, Texture image, GUIStyle style) { return Button(position, new GUIContent(image), style); }

		public static bool Toggle(Rect position, bool value, string text, GUIStyle style)
		{
			Record("toggle", (value ? "[x] " : "[ ] ") + text, position);
			return Takes(position) && Input.GetMouseButtonUp(0) ? !value : value;
		}

		/// <summary>
		/// While the left button is held over it, the value under the pointer.
		/// </summary>
		public static float HorizontalSlider(Rect position, float value, float leftValue, float rightValue)
		{
			Record("slider", value.ToString("F2"), position);
			if (!Takes(position) || !Input.GetMouseButton(0)) { return value; }
			return leftValue + (rightValue - leftValue) * (Pointer().x - Clip(position).x) / position.width;
		}

		public static float VerticalSlider(Rect position, float value, float topValue, float bottomValue)
		{
			Record("slider", value.ToString("F2"), position);
			if (!Takes(position) || !Input.GetMouseButton(0)) { return value; }
			return topValue + (bottomValue - topValue) * (Pointer().y - Clip(position).y) / position.height;
		}
	}

	public sealed class GUILayoutOption
	{
		internal bool m_width;
		internal float m_value;
	}

	/// <summary>
	/// One-pass layout: each group stacks its items along its direction from where it began.
	/// </summary>
	public static class GUILayout
	{
		class Group
		{
			public Vector2 origin;
			public bool horizontal;
			public float along;
			public float across;
			public float width;
			public float height;
		}

		static readonly Stack<Group> s_groups = new Stack<Group>();
		static readonly Dictionary<Tuple<object, int>, Vector2> s_contents = new Dictionary<Tuple<object, int>, Vector2>();
		static object s_owner;
		static int s_views;

		/// <summary>
		/// Starts a behaviour's layout; its scroll views are told apart by their order in it.
		/// </summary>
		internal static void Reset(object owner)
		{
			s_owner = owner;
			s_views = 0;
			s_groups.Clear();
			s_groups.Push(new Group { width = Screen.width });
		}

		static Rect Next(float width, float height)
		{
			Group g = s_groups.Peek();
			var r = g.horizontal ? new Rect(g.origin.x + g.along, g.origin.y, width, height) : new Rect(g.origin.x, g.origin.y + g.along, width, height);
			g.along += g.horizontal ? width : height;
			g.across = Math.Max(g.across, g.horizontal ? height : width);
			return r;
		}

		static void Begin(bool horizontal, GUILayoutOption[] options)
		{
			Group parent = s_groups.Peek();
			Vector2 at = parent.origin + (parent.horizontal ? new Vector2(parent.along, 0) : new Vector2(0, parent.along));
			var g = new Group { origin = at, horizontal = horizontal, width = parent.horizontal ? 0 : parent.width };
			foreach (GUILayoutOption o in options)
			{
				if (o.m_width) { g.width = o.m_value; } else { g.height = o.m_value; }
			}
			s_groups.Push(g);
		}

		static void End()
		{
			Group g = s_groups.Pop();
			float w = g.width > 0 ? g.width : g.horizontal ? g.along : g.across;
			float h = g.height > 0 ? g.height : g.horizontal ? g.across : g.along;
			Next(w, h);
		}

		public static GUILayoutOption Width(float width) { return new GUILayoutOption { m_width = true, m_value = width }; }
		public static GUILayoutOption Height(float height) { return new GUILayoutOption { m_value = height }; }

		public static void BeginHorizontal() { Begin(true, new GUILayoutOption[0]); }
		public static void EndHorizontal() { End(); }
		public static void BeginVertical(params GUILayoutOption[] options) { Begin(false, options); }
		public static void EndVertical() { End(); }

		/// <summary>
		/// The position limited to the content's size, as laid out when the view was last drawn,
		/// less the view's.
		/// </summary>
		public static Vector2 BeginScrollView(Vector2 scrollPosition, params GUILayoutOption[] options)
		{
			Begin(false, options);
			Group view = s_groups.Peek();
			Vector2 content;
			s_contents.TryGetValue(Tuple.Create(s_owner, s_views), out content);
			scrollPosition.x = Math.Max(0, Math.Min(scrollPosition.x, content.x - view.width));
			scrollPosition.y = Math.Max(0, Math.Min(scrollPosition.y, content.y - view.height));
			view.origin -= scrollPosition;
			return scrollPosition;
		}

		public static void EndScrollView()
		{
			Group view = s_groups.Peek();
			s_contents[Tuple.Create(s_owner, s_views++)] = new Vector2(view.across, view.along);
			End();
		}

		public static void Space(float pixels)
		{
			Group g = s_groups.Peek();
			g.along += pixels;
		}

		static Rect Place(GUIContent content, GUIStyle style)
		{
			Group g = s_groups.Peek();
			float width = !g.horizontal && g.width > 0 ? g.width : style.CalcSize(content).x;
			float height = style.fixedHeight > 0 ? style.fixedHeight : style.CalcHeight(content, width);
			return Next(width, height);
		}

		public static bool Button(string text)
		{
			return GUI.Button(Place(new GUIContent(text), GUI.skin.button), text, GUI.skin.button);
		}

		public static void Label(string text, GUIStyle style)
		{
			GUI.Label(Place(new GUIContent(text), style), text, style);
		}
	}
}
