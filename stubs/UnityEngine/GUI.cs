/*
 * Stands in for the Unity engine's immediate-mode GUI, headless: controls hit-test the current
 * event's point against their rect (offset by GUI.Window and BeginScrollView), and Repaint records
 * what is drawn for the host.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace UnityEngine
{
	public enum EventType { MouseDown, MouseUp, KeyDown, Repaint, Layout, Used }

	public class Event
	{
		public static Event current;
		public EventType type;
		internal Vector2 point;
		internal string typed;

		public void Use() { type = EventType.Used; }
	}

	public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }

	public enum FontStyle { Normal, Bold, Italic, BoldAndItalic }

	public enum TextClipping { Overflow, Clip }

	public class RectOffset
	{
		public int left, right, top, bottom;

		public RectOffset(int left, int right, int top, int bottom)
		{
			this.left = left;
			this.right = right;
			this.top = top;
			this.bottom = bottom;
		}
	}

	public class GUIStyleState
	{
		public Texture2D background;
		public Color textColor = Color.black;
	}

	public class GUIStyle
	{
		public string name = string.Empty;
		public int fontSize;
		public Font font;
		public GUIStyleState normal = new GUIStyleState();
		public GUIStyleState active = new GUIStyleState();
		public GUIStyleState hover = new GUIStyleState();
		public GUIStyleState onNormal = new GUIStyleState();
		public GUIStyleState onActive = new GUIStyleState();
		public GUIStyleState onHover = new GUIStyleState();
		public TextAnchor alignment;
		public bool wordWrap;
		public FontStyle fontStyle;
		public TextClipping clipping;
		public RectOffset padding = new RectOffset(0, 0, 0, 0);
	}

	public class GUISkin : Object
	{
		public GUIStyle horizontalSlider = new GUIStyle();
		public GUIStyle horizontalSliderThumb = new GUIStyle();
		public GUIStyle verticalSlider = new GUIStyle();
		public GUIStyle verticalSliderThumb = new GUIStyle();
		public GUIStyle toggle = new GUIStyle();
	}

	public class GUIContent
	{
		public string text = string.Empty;
		public string tooltip = string.Empty;

		public GUIContent(string text) { this.text = text; }

		public GUIContent(string text, string tooltip)
		{
			this.text = text;
			this.tooltip = tooltip;
		}
	}

	public static class GUI
	{
		public delegate void WindowFunction(int id);

		public static bool enabled = true;
		public static Color color = Color.white;
		public static Color contentColor = Color.white;
		public static Color backgroundColor = Color.white;
		public static int depth;
		public static GUISkin skin;
		public static string tooltip = string.Empty;
		static readonly Stack<Vector2> offsets = new Stack<Vector2>();
		static Vector2 offset;
		static string nextControlName;
		static string focusedControl;

		internal static void resetState()
		{
			beginScript();
			focusedControl = null;
		}

		internal static void beginScript()
		{
			enabled = true;
			color = contentColor = backgroundColor = Color.white;
			tooltip = string.Empty;
			offsets.Clear();
			offset = Vector2.zero;
			nextControlName = null;
		}

		internal static Rect toScreen(Rect rect) { return new Rect(rect.x + offset.x, rect.y + offset.y, rect.width, rect.height); }

		static void setTooltip(Rect rect, string controlTooltip)
		{
			if (!string.IsNullOrEmpty(controlTooltip) && toScreen(rect).Contains(Host.mouseGUIPoint())) tooltip = controlTooltip;
		}

		/// <summary>Records a control showing content, and takes its tooltip when the mouse is over it.</summary>
		static void show(string kind, Rect position, GUIContent content)
		{
			setTooltip(position, content.tooltip);
			Host.record(kind, position, content.tooltip, content.text);
		}

		/// <summary>The point of a click inside the rect, relative to the rect, once; the click is then used.</summary>
		static Vector2? click(Rect rect)
		{
			Event current = Event.current;
			if (current == null || current.type != EventType.MouseDown || !enabled) return null;
			Rect screenRect = toScreen(rect);
			if (!screenRect.Contains(current.point)) return null;
			current.Use();
			return new Vector2(current.point.x - screenRect.x, current.point.y - screenRect.y);
		}

		public static void Label(Rect position, string text) { Label(position, new GUIContent(text), null); }

		public static void Label(Rect position, string text, GUIStyle style) { Label(position, new GUIContent(text), style); }

		/// <summary>
		/// The style argument is ignored here and in Box, and controls are only recorded, whereas
		/// Unity draws them with the style.
		/// </summary>
		public static void Label(Rect position, GUIContent content, GUIStyle style) { show("Label", position, content); }

		public static void Box(Rect position, string text) { Box(position, new GUIContent(text), null); }

		public static void Box(Rect position, string text, GUIStyle style) { Box(position, new GUIContent(text), style); }

		public static void Box(Rect position, GUIContent content) { Box(position, content, null); }

		public static void Box(Rect position, GUIContent content, GUIStyle style) { show("Box", position, content); }

		public static bool Button(Rect position, string text) { return Button(position, new GUIContent(text), null); }

		public static bool Button(Rect position, string text, GUIStyle style) { return Button(position, new GUIContent(text), style); }

		public static bool Button(Rect position, GUIContent content) { return Button(position, content, null); }

		/// <summary>
		/// This returns true on the MouseDown inside the rect, whereas Unity's Button reports a
		/// press only when the mouse is released over it.
		/// </summary>
		public static bool Button(Rect position, GUIContent content, GUIStyle style)
		{
			show("Button", position, content);
			return click(position) != null;
		}

		/// <summary>A null texture draws nothing.</summary>
		public static void DrawTexture(Rect position, Texture image)
		{
			if (image != null) Host.record("Texture", position, string.Empty, image.name);
		}

		public static bool Toggle(Rect position, bool value, GUIContent content) { return Toggle(position, value, content, null); }

		public static bool Toggle(Rect position, bool value, GUIContent content, GUIStyle style)
		{
			setTooltip(position, content.tooltip);
			if (click(position) != null) value = !value;
			Host.record("Toggle", position, content.tooltip, (value ? "*" : "") + content.text);
			return value;
		}

		public static int Toolbar(Rect position, int selected, string[] texts, GUIStyle style) { return toolbar(position, selected, texts); }

		public static int Toolbar(Rect position, int selected, Texture[] images)
		{
			return toolbar(position, selected, images.Select(i => i == null ? string.Empty : i.name).ToArray());
		}

		static int toolbar(Rect position, int selected, string[] labels)
		{
			Vector2? at = labels.Length > 0 ? click(position) : null;
			if (at != null) selected = Mathf.Min((int)(at.Value.x / (position.width / labels.Length)), labels.Length - 1);
			int shown = selected;
			Host.record("Toolbar", position, string.Empty, string.Join("|", labels.Select((label, i) => (i == shown ? "*" : "") + label)));
			return selected;
		}

		/// <summary>The sliders take the value at the click, their first and last pixels being their ends.</summary>
		public static float HorizontalSlider(Rect position, float value, float leftValue, float rightValue)
		{
			Vector2? at = click(position);
			if (at != null) value = leftValue + Mathf.Clamp01(at.Value.x / (position.width - 1)) * (rightValue - leftValue);
			Host.record("Slider", position, string.Empty, value.ToString(CultureInfo.InvariantCulture));
			return value;
		}

		public static float VerticalSlider(Rect position, float value, float topValue, float bottomValue)
		{
			Vector2? at = click(position);
			if (at != null) value = topValue + Mathf.Clamp01(at.Value.y / (position.height - 1)) * (bottomValue - topValue);
			Host.record("Slider", position, string.Empty, value.ToString(CultureInfo.InvariantCulture));
			return value;
		}

		public static void SetNextControlName(string name) { nextControlName = name; }

		public static void FocusControl(string name) { focusedControl = name; }

		/// <summary>Takes typed text while focused; a click inside focuses it.</summary>
		public static string TextField(Rect position, string text, GUIStyle style)
		{
			Rect screenRect = toScreen(position);
			string name = nextControlName ?? "field " + screenRect.x + " " + screenRect.y;
			nextControlName = null;
			if (click(position) != null) focusedControl = name;
			Event current = Event.current;
			if (current != null && current.type == EventType.KeyDown && enabled && focusedControl == name)
			{
				text += current.typed;
				current.Use();
			}
			Host.record("TextField", position, string.Empty, text);
			return text;
		}

		/// <summary>
		/// This area never takes typed text or clicks in this stub, unlike Unity, where a TextArea
		/// is editable.
		/// </summary>
		public static string TextArea(Rect position, string text)
		{
			Host.record("TextArea", position, string.Empty, text);
			return text;
		}

		/// <summary>
		/// Nothing is clipped to the view, and the scroll position comes back unchanged, whereas
		/// Unity lets the user scroll and returns the new position.
		/// </summary>
		public static Vector2 BeginScrollView(Rect position, Vector2 scrollPosition, Rect viewRect)
		{
			offsets.Push(offset);
			offset = new Vector2(offset.x + position.x - scrollPosition.x, offset.y + position.y - scrollPosition.y);
			return scrollPosition;
		}

		public static void EndScrollView()
		{
			if (offsets.Count > 0) offset = offsets.Pop();
		}

		/// <summary>
		/// The window function runs at once, inside the caller's OnGUI, and the rect comes back
		/// unchanged.
		/// </summary>
		public static Rect Window(int id, Rect clientRect, WindowFunction func, string text, GUIStyle style)
		{
			Host.record("Window", clientRect, string.Empty, text);
			offsets.Push(offset);
			offset = new Vector2(offset.x + clientRect.x, offset.y + clientRect.y);
			func(id);
			offset = offsets.Pop();
			return clientRect;
		}

		/// <summary>
		/// The empty body does nothing, whereas Unity brings the window to the front.
		/// </summary>
		public static void FocusWindow(int windowID) { }
	}
}
