// Stand-in for Unity's immediate-mode GUI (GUI, GUILayout, GUIStyle, GUISkin, GUIContent),
// written from the game's calls. Nothing is drawn: every control of a pass is recorded, so the
// host can print the screen, and buttons, toggles, selection grids and text fields answer the
// input the host queued (a click by text, texture name or number; typed text).
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace UnityEngine
{
    /// <summary>One control drawn in a GUI pass.</summary>
    public class GuiControl
    {
        /// <summary>label, texture (drawn), button, toggle, option (a selection grid cell), field (text field) or window.</summary>
        public string Kind;
        public string Text;
        /// <summary>The name of its texture (a placeholder is named after its Resources path).</summary>
        public string Texture;
        public bool Enabled = true;
        /// <summary>Toggle and option: on / selected.</summary>
        public bool On;

        public override string ToString() { return Describe().TrimEnd(); }

        private string Describe()
        {
            string text = Gui.Fold(Text);
            string shown = text + (Texture != null ? (text.Length > 0 ? " " : string.Empty) + "[" + Texture + "]" : string.Empty);
            switch (Kind)
            {
                case "button": return "(" + shown + ")" + (Enabled ? string.Empty : " disabled");
                case "toggle": return (On ? "[x] " : "[ ] ") + shown + (Enabled ? string.Empty : " disabled");
                case "option": return (On ? "<*" : "< ") + shown + ">" + (Enabled ? string.Empty : " disabled");
                case "field": return "{" + text + "}";
                case "window": return "== " + text + " ==";
                case "texture": return "[" + Texture + "] " + text;
                default: return shown;
            }
        }
    }

    internal static class Gui
    {
        internal static List<GuiControl> pass = new List<GuiControl>();
        internal static List<GuiControl> lastPass = new List<GuiControl>();
        internal static string pendingClick;
        internal static string pendingText;
        internal static string clickResult;
        private static bool modalLastPass;
        private static bool modalThisPass;
        private static int windowDepth;
        private static readonly Stack<Vector2> offsets = new Stack<Vector2>();

        internal static Vector2 Offset { get { return offsets.Count == 0 ? new Vector2() : offsets.Peek(); } }

        internal static string Fold(string text)
        {
            return text == null ? string.Empty : Regex.Replace(text, @"\s+", " ").Trim();
        }

        internal static void BeginPass()
        {
            pass = new List<GuiControl>();
            modalThisPass = false;
            windowDepth = 0;
            offsets.Clear();
            GUI.enabled = true;
            GUI.color = Color.white;
        }

        internal static void EndPass()
        {
            lastPass = pass;
            modalLastPass = modalThisPass;
            if (pendingClick != null)
            {
                clickResult = "nothing to click named '" + pendingClick + "'";
                pendingClick = null;
            }
            pendingText = null;
        }

        internal static void PushOffset(Rect rect) { offsets.Push(Offset + new Vector2(rect.x, rect.y)); }

        internal static void PopOffset()
        {
            if (offsets.Count > 0)
            {
                offsets.Pop();
            }
        }

        /// <summary>A texture made by the game, not loaded from Resources, has no name: it shows as "image".</summary>
        private static string TextureName(Texture texture) { return texture == null ? null : texture.name ?? "image"; }

        internal static void Record(string kind, string text, Texture texture)
        {
            if (kind == "label" && Fold(text).Length == 0 && texture == null)
            {
                return;
            }
            pass.Add(new GuiControl { Kind = kind, Text = text ?? string.Empty, Texture = TextureName(texture), Enabled = GUI.enabled });
        }

        /// <summary>Records a clickable control and answers whether the queued click names it.</summary>
        internal static bool Clickable(string kind, string text, Texture texture, bool on)
        {
            GuiControl control = new GuiControl { Kind = kind, Text = text ?? string.Empty, Texture = TextureName(texture), Enabled = GUI.enabled, On = on };
            int number = pass.Count;
            pass.Add(control);
            if (pendingClick == null || !Names(control, number, pendingClick))
            {
                return false;
            }
            if (!control.Enabled || (modalLastPass && windowDepth == 0))
            {
                clickResult = "'" + pendingClick + "' is not clickable now";
                pendingClick = null;
                return false;
            }
            clickResult = "clicked " + control;
            pendingClick = null;
            return true;
        }

        private static bool Names(GuiControl control, int number, string target)
        {
            if (target == "#" + number)
            {
                return true;
            }
            string folded = Fold(target);
            if (folded.Length > 0 && Fold(control.Text) == folded)
            {
                return true;
            }
            string tex = control.Texture;
            return !string.IsNullOrEmpty(tex) && (tex == folded || tex.Substring(tex.LastIndexOf('/') + 1) == folded);
        }

        internal static string Field(string value)
        {
            pass.Add(new GuiControl { Kind = "field", Text = value ?? string.Empty, Enabled = GUI.enabled });
            if (pendingText != null && GUI.enabled)
            {
                value = pendingText;
                pendingText = null;
                pass[pass.Count - 1].Text = value;
            }
            return value;
        }

        internal static int Grid(int selected, string[] texts)
        {
            int result = selected;
            for (int i = 0; i < texts.Length; i++)
            {
                if (Clickable("option", texts[i], null, i == selected))
                {
                    result = i;
                }
            }
            return result;
        }

        internal static void Window(int id, Rect rect, GUI.WindowFunction func, string caption)
        {
            pass.Add(new GuiControl { Kind = "window", Text = caption ?? string.Empty });
            modalThisPass = true;
            windowDepth++;
            PushOffset(rect);
            try
            {
                func(id);
            }
            finally
            {
                PopOffset();
                windowDepth--;
            }
        }
    }

    /// <summary>
    /// Only three of Unity's nine text anchors are declared here.
    /// </summary>
    public enum TextAnchor { UpperCenter, MiddleLeft, MiddleCenter }

    public class GUIStyleState
    {
        public Texture2D background { get; set; }
        public Color textColor { get; set; }
    }

    public class GUIStyle
    {
        public TextAnchor alignment { get; set; }
        public RectOffset border { get; set; }
        public RectOffset margin { get; set; }
        public RectOffset padding { get; set; }
        public RectOffset overflow { get; private set; }
        public GUIStyleState normal { get; private set; }
        public float fixedHeight { get; set; }
        public float fixedWidth { get; set; }
        public int fontSize { get; set; }
        public bool wordWrap { get; set; }

        public GUIStyle()
        {
            border = new RectOffset();
            margin = new RectOffset();
            padding = new RectOffset();
            overflow = new RectOffset();
            normal = new GUIStyleState();
        }
    }

    public class GUISkin : Object
    {
        public GUIStyle button = new GUIStyle();
        public GUIStyle label = new GUIStyle();
        public GUIStyle textField = new GUIStyle();
        public GUIStyle toggle = new GUIStyle();
        public GUIStyle verticalScrollbar = new GUIStyle();
        public GUIStyle verticalScrollbarThumb = new GUIStyle();
        public GUIStyle window = new GUIStyle();
    }

    public class GUIContent
    {
        internal string text;
        internal Texture image;

        public GUIContent(string text) { this.text = text; }
        public GUIContent(Texture image) { this.image = image; }
        public GUIContent(string text, Texture image) { this.text = text; this.image = image; }
    }

    public class GUILayoutOption { }

    public static class GUIUtility
    {
        /// <summary>
        /// Empty here, while Unity scales the GUI matrix around the pivot, so scaling leaves no
        /// trace in what is recorded.
        /// </summary>
        public static void ScaleAroundPivot(Vector2 scale, Vector2 pivotPoint) { }
    }

    public static class GUI
    {
        public delegate void WindowFunction(int id);

        public static GUISkin skin { get; set; }
        public static Color color { get; set; }
        /// <summary>
        /// These are plain properties here, so enabled reads false until Gui.BeginPass sets it
        /// true, whereas in Unity it starts true.
        /// </summary>
        public static bool enabled { get; set; }

        /// <summary>
        /// The rect is ignored here, and a click comes only from a queued name matching the text,
        /// texture name or number, whereas Unity tests the mouse against the rect.
        /// </summary>
        public static bool Button(Rect position, string text) { return Gui.Clickable("button", text, null, false); }
        public static bool Button(Rect position, Texture image) { return Gui.Clickable("button", null, image, false); }
        public static void Label(Rect position, string text) { Gui.Record("label", text, null); }
        /// <summary>
        /// The style is ignored here, so alignment, font size and wrapping leave no trace in the
        /// record.
        /// </summary>
        public static void Label(Rect position, string text, GUIStyle style) { Gui.Record("label", text, null); }
        public static void Label(Rect position, Texture image) { Gui.Record("label", null, image); }
        /// <summary>Recorded with its size, when it can be seen at all (GUI.color's alpha above 0).</summary>
        public static void DrawTexture(Rect position, Texture image)
        {
            if (image != null && color.a > 0)
            {
                Gui.Record("texture", Mathf.RoundToInt(position.width) + "x" + Mathf.RoundToInt(position.height) + (color.a < 1 ? " faded" : string.Empty), image);
            }
        }
        public static void BeginGroup(Rect position) { Gui.PushOffset(position); }
        public static void EndGroup() { Gui.PopOffset(); }

        /// <summary>Calls the window function; while a modal window shows, controls outside it take no clicks.</summary>
        public static Rect ModalWindow(int id, Rect clientRect, WindowFunction func, string text)
        {
            Gui.Window(id, clientRect, func, text);
            return clientRect;
        }
    }

    public static class GUILayout
    {
        /// <summary>
        /// The size is dropped here, and the option returned carries nothing, unlike Unity's, which
        /// holds the width or height.
        /// </summary>
        public static GUILayoutOption Width(float width) { return new GUILayoutOption(); }
        public static GUILayoutOption Height(float height) { return new GUILayoutOption(); }

        public static void BeginArea(Rect screenRect) { Gui.PushOffset(screenRect); }
        public static void BeginArea(Rect screenRect, GUIStyle style) { Gui.PushOffset(screenRect); }
        public static void EndArea() { Gui.PopOffset(); }
        /// <summary>
        /// Layout groups and spacing do nothing here, unlike Unity, which arranges the controls
        /// between them.
        /// </summary>
        public static void BeginHorizontal(params GUILayoutOption[] options) { }
        public static void EndHorizontal() { }
        public static void BeginVertical(params GUILayoutOption[] options) { }
        public static void EndVertical() { }
        /// <summary>
        /// The given position is returned unchanged, so the view never scrolls, and every control
        /// inside is recorded with none clipped away.
        /// </summary>
        public static Vector2 BeginScrollView(Vector2 scrollPosition, bool alwaysShowHorizontal, bool alwaysShowVertical, params GUILayoutOption[] options) { return scrollPosition; }
        public static void EndScrollView() { }
        public static void Space(float pixels) { }
        public static void FlexibleSpace() { }

        public static bool Button(string text, params GUILayoutOption[] options) { return Gui.Clickable("button", text, null, false); }
        public static bool Button(string text, GUIStyle style, params GUILayoutOption[] options) { return Gui.Clickable("button", text, null, false); }
        public static bool Button(Texture image, params GUILayoutOption[] options) { return Gui.Clickable("button", null, image, false); }
        public static bool Button(Texture image, GUIStyle style, params GUILayoutOption[] options) { return Gui.Clickable("button", null, image, false); }
        public static bool Button(GUIContent content, params GUILayoutOption[] options) { return Gui.Clickable("button", content.text, content.image, false); }
        public static bool Button(GUIContent content, GUIStyle style, params GUILayoutOption[] options) { return Gui.Clickable("button", content.text, content.image, false); }

        public static void Label(string text, params GUILayoutOption[] options) { Gui.Record("label", text, null); }
        public static void Label(string text, GUIStyle style, params GUILayoutOption[] options) { Gui.Record("label", text, null); }
        public static void Label(Texture image, GUIStyle style, params GUILayoutOption[] options) { Gui.Record("label", null, image); }
        public static void Label(GUIContent content, GUIStyle style, params GUILayoutOption[] options) { Gui.Record("label", content.text, content.image); }

        /// <summary>A click on the toggle flips it.</summary>
        public static bool Toggle(bool value, string text, params GUILayoutOption[] options)
        {
            return Gui.Clickable("toggle", text, null, value) ? !value : value;
        }

        /// <summary>
        /// xCount is ignored here, and each cell is recorded in order as an option, whereas Unity
        /// lays the cells out in xCount columns.
        /// </summary>
        public static int SelectionGrid(int selected, string[] texts, int xCount, params GUILayoutOption[] options) { return Gui.Grid(selected, texts); }
        public static int SelectionGrid(int selected, string[] texts, int xCount, GUIStyle style, params GUILayoutOption[] options) { return Gui.Grid(selected, texts); }

        /// <summary>Typed text replaces the field's text.</summary>
        public static string TextField(string text, params GUILayoutOption[] options) { return Gui.Field(text); }
    }
}
