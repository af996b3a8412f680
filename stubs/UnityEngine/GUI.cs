// Stand-in for Unity's engine: IMGUI as text. Every control drawn in a frame is recorded in an
// outline; a queued click fires the first enabled button whose text (or tooltip or texture name)
// matches, a hovered control sets GUI.tooltip, and text fields and sliders take queued values by
// their number in the frame. OnGUI runs once a frame, with Event.current.type Repaint.
using System;
using System.Collections.Generic;
using System.Text;

namespace UnityEngine
{
    public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }
    public enum ScaleMode { StretchToFill, ScaleAndCrop, ScaleToFit }
    public enum EventType { MouseDown, MouseUp, MouseMove, MouseDrag, KeyDown, KeyUp, ScrollWheel, Repaint, Layout }

    public class Event
    {
        static readonly Event repaint = new Event();
        public static Event current { get { return repaint; } }
        /// <summary>
        /// The type is always Repaint, so scripts that branch on Layout or MouseDown never see
        /// those events in this stub; Unity calls OnGUI once for each event, Layout and input
        /// events included.
        /// </summary>
        public EventType type { get { return EventType.Repaint; } }
    }

    public class GUIContent
    {
        public string text, tooltip;
        public Texture image;
        public GUIContent() { }
        public GUIContent(string text) { this.text = text; }
        public GUIContent(string text, string tooltip) { this.text = text; this.tooltip = tooltip; }
        public GUIContent(Texture image) { this.image = image; }
        public GUIContent(Texture image, string tooltip) { this.image = image; this.tooltip = tooltip; }
    }

    public class GUIStyleState { public Texture2D background; }

    public class GUIStyle
    {
        public TextAnchor alignment;
        public bool wordWrap;
        public GUIStyleState normal = new GUIStyleState();
        public GUIStyle() { }
        /// <summary>
        /// Copies only alignment and wordWrap and leaves normal a fresh state without the other
        /// style's background; Unity's copy constructor copies every setting of the style.
        /// </summary>
        public GUIStyle(GUIStyle other) { alignment = other.alignment; wordWrap = other.wordWrap; }

        /// <summary>About 7 pixels a character and 20 a line.</summary>
        public float CalcHeight(GUIContent content, float width)
        {
            int lines = 0;
            foreach (string line in (content.text ?? string.Empty).Split('\n'))
                lines += 1 + (int)(line.Length * 7 / Math.Max(width, 1));
            return lines * 20;
        }
    }

    [Serializable]
    public class GUISkin : Object
    {
        public GUIStyle label = new GUIStyle(), box = new GUIStyle(), button = new GUIStyle(), textField = new GUIStyle();
    }

    public class GUILayoutOption
    {
        internal GUILayoutOption() { }
    }

    public static class GUI
    {
        static readonly GUISkin defaultSkin = new GUISkin();
        static GUISkin current = defaultSkin;
        static StringBuilder lines = new StringBuilder();
        static int depth, fields, sliders;
        static readonly Stack<bool> indents = new Stack<bool>();
        static string pendingClick, hoverTarget;
        static readonly Dictionary<int, string> fieldValues = new Dictionary<int, string>();
        static readonly Dictionary<int, float> sliderValues = new Dictionary<int, float>();

        public static GUISkin skin { get { return current; } set { current = value ?? defaultSkin; } }
        public static bool enabled = true;
        public static Color color = Color.white;
        public static string tooltip = string.Empty;

        /// <summary>Host: what the last frame drew, one control a line.</summary>
        public static string Outline { get; private set; }
        /// <summary>Host: a click on the next button drawn with this text, tooltip or texture name;
        /// the mouse rests there afterwards.</summary>
        public static void Click(string text) { pendingClick = text; hoverTarget = text; }
        /// <summary>Host: the mouse rests on the control with this text, tooltip or texture name.</summary>
        public static void Hover(string text) { hoverTarget = text; }
        public static void SetField(int number, string value) { fieldValues[number] = value; }
        public static void SetSlider(int number, float value) { sliderValues[number] = value; }
        /// <summary>Host: a queued input that no control took in the last frame, or null.</summary>
        public static string Unused { get; private set; }

        internal static void BeginFrame()
        {
            lines = new StringBuilder();
            fields = sliders = 0;
        }

        internal static void BeginBehaviour()
        {
            depth = 0; indents.Clear();
            enabled = true; color = Color.white; tooltip = string.Empty; current = defaultSkin;
        }

        internal static void EndBehaviour() { depth = 0; indents.Clear(); }

        internal static void EndFrame()
        {
            Outline = lines.ToString();
            List<string> unused = new List<string>();
            if (pendingClick != null) unused.Add("click " + pendingClick);
            foreach (int n in fieldValues.Keys) unused.Add("field " + n);
            foreach (int n in sliderValues.Keys) unused.Add("slider " + n);
            Unused = unused.Count == 0 ? null : string.Join(", ", unused);
            pendingClick = null; fieldValues.Clear(); sliderValues.Clear();
        }

        internal static void Line(string text)
        {
            string pad = new string(' ', depth * 2);
            foreach (string l in (text ?? string.Empty).TrimEnd('\n').Split('\n')) lines.Append(pad).Append(l.TrimEnd()).Append('\n');
        }

        internal static void Open(string title)
        {
            bool titled = !string.IsNullOrEmpty(title);
            if (titled) { Line("== " + title + " =="); depth++; }
            indents.Push(titled);
        }

        internal static void Close()
        {
            if (indents.Count > 0 && indents.Pop()) depth--;
        }

        static bool Matches(string target, GUIContent c)
        {
            if (target == null) return false;
            StringComparison ic = StringComparison.OrdinalIgnoreCase;
            return (c.text != null && string.Equals(c.text.Trim(), target.Trim(), ic))
                || (!string.IsNullOrEmpty(c.tooltip) && string.Equals(c.tooltip, target, ic))
                || (c.image != null && string.Equals(c.image.name, target, ic));
        }

        static string Describe(GUIContent c)
        {
            if (!string.IsNullOrEmpty(c.text)) return c.text;
            string s = "img:" + (c.image == null ? "(none)" : c.image.name);
            return string.IsNullOrEmpty(c.tooltip) ? s : s + " tip:" + c.tooltip;
        }

        internal static bool DoButton(GUIContent c)
        {
            bool hovered = Matches(hoverTarget, c);
            if (hovered && !string.IsNullOrEmpty(c.tooltip)) tooltip = c.tooltip;
            bool clicked = enabled && pendingClick != null && Matches(pendingClick, c);
            if (clicked) pendingClick = null;
            Line("[" + Describe(c) + "]" + (enabled ? "" : " (disabled)") + (hovered ? " (hover)" : ""));
            return clicked;
        }

        internal static string DoTextField(string text, int maxLength)
        {
            int n = ++fields;
            string v;
            if (enabled && fieldValues.TryGetValue(n, out v))
            {
                fieldValues.Remove(n);
                text = maxLength > 0 && v.Length > maxLength ? v.Substring(0, maxLength) : v;
            }
            Line("field #" + n + ": " + text);
            return text;
        }

        internal static float DoSlider(float value, float min, float max)
        {
            int n = ++sliders;
            float v;
            if (enabled && sliderValues.TryGetValue(n, out v)) { sliderValues.Remove(n); value = Mathf.Clamp(v, min, max); }
            Line("slider #" + n + ": " + value + " (" + min + ".." + max + ")");
            return value;
        }

        internal static void DoTexture(Texture t) { Line("texture " + (t == null ? "(none)" : t.name == string.Empty ? "(plain)" : t.name)); }

        public static bool Button(Rect position, string text) { return DoButton(new GUIContent(text)); }
        public static bool Button(Rect position, GUIContent content) { return DoButton(content); }
        /// <summary>
        /// The position and style are ignored here, as in the other GUI and GUILayout overloads
        /// below: controls only enter the outline in drawing order, while Unity places and draws
        /// them by these arguments.
        /// </summary>
        public static bool Button(Rect position, GUIContent content, GUIStyle style) { return DoButton(content); }
        /// <summary>
        /// A box with null or empty text leaves no line in the outline; Unity still draws the box
        /// itself.
        /// </summary>
        public static void Box(Rect position, string text) { if (!string.IsNullOrEmpty(text)) Line("box: " + text); }
        public static void Box(Rect position, string text, GUIStyle style) { Box(position, text); }
        public static void Box(Rect position, Texture image) { DoTexture(image); }
        public static void DrawTexture(Rect position, Texture image) { DoTexture(image); }
        public static void DrawTexture(Rect position, Texture image, ScaleMode mode) { DoTexture(image); }
        public static void BeginGroup(Rect position) { Open(null); }
        public static void BeginGroup(Rect position, GUIStyle style) { Open(null); }
        public static void EndGroup() { Close(); }
        /// <summary>
        /// Gives the scroll position back unchanged, so content never scrolls; Unity returns it
        /// moved by the user's scrolling.
        /// </summary>
        public static Vector2 BeginScrollView(Rect position, Vector2 scrollPosition, Rect viewRect) { Open(null); return scrollPosition; }
        public static void EndScrollView() { Close(); }
        /// <summary>
        /// Both do nothing in this stub, so controls get no names and focus never moves; in Unity,
        /// FocusControl moves keyboard focus to the control named by SetNextControlName.
        /// </summary>
        public static void SetNextControlName(string name) { }
        public static void FocusControl(string name) { }
    }

    public static class GUILayout
    {
        public static GUILayoutOption Width(float width) { return new GUILayoutOption(); }
        public static GUILayoutOption Height(float height) { return new GUILayoutOption(); }

        public static void BeginArea(Rect screenRect) { GUI.Open(null); }
        public static void BeginArea(Rect screenRect, string text) { GUI.Open(text); }
        public static void BeginArea(Rect screenRect, GUIStyle style) { GUI.Open(null); }
        public static void BeginArea(Rect screenRect, string text, GUIStyle style) { GUI.Open(text); }
        public static void EndArea() { GUI.Close(); }
        /// <summary>
        /// Horizontal and vertical groups, flexible space and spacing do nothing, since the outline
        /// only indents under titled areas; Unity lays controls out by them.
        /// </summary>
        public static void BeginHorizontal(params GUILayoutOption[] options) { }
        public static void EndHorizontal() { }
        public static void BeginVertical(params GUILayoutOption[] options) { }
        public static void EndVertical() { }
        public static Vector2 BeginScrollView(Vector2 scrollPosition, bool alwaysShowHorizontal, bool alwaysShowVertical, params GUILayoutOption[] options) { GUI.Open(null); return scrollPosition; }
        public static void EndScrollView() { GUI.Close(); }
        public static void FlexibleSpace() { }
        public static void Space(float pixels) { }

        public static void Label(string text, params GUILayoutOption[] options) { GUI.Line(GUI.color.r + GUI.color.g + GUI.color.b < 3 ? text + " (colour " + GUI.color + ")" : text); }
        public static void Label(Texture image, params GUILayoutOption[] options) { GUI.DoTexture(image); }
        public static bool Button(string text, params GUILayoutOption[] options) { return GUI.DoButton(new GUIContent(text)); }
        public static bool Button(GUIContent content, params GUILayoutOption[] options) { return GUI.DoButton(content); }
        public static bool Button(GUIContent content, GUIStyle style, params GUILayoutOption[] options) { return GUI.DoButton(content); }
        public static string TextField(string text, params GUILayoutOption[] options) { return GUI.DoTextField(text, 0); }
        public static string TextField(string text, int maxLength, params GUILayoutOption[] options) { return GUI.DoTextField(text, maxLength); }
        public static float HorizontalSlider(float value, float leftValue, float rightValue, params GUILayoutOption[] options) { return GUI.DoSlider(value, leftValue, rightValue); }
    }
}
