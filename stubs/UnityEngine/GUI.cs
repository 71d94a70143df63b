// Stand-in for the Unity engine's immediate-mode GUI (not the engine): nothing is drawn. Each call records
// what it shows, in order, for the host to print; a button returns true in the frame in which the host
// presses it, and a text field returns what the host typed.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace UnityEngine {
    public class GUIStyle {
        public int fontSize;
    }

    public class GUISkin : Object {
        public GUIStyle label = new GUIStyle(), button = new GUIStyle(), textField = new GUIStyle();
    }

    public class GUILayoutOption { }

    public static class GUI {
        public static GUISkin skin;
        /// <summary>Stand-in state: what this frame's OnGUI calls showed.</summary>
        public static readonly List<string> shown = new List<string>();
        /// <summary>Stand-in state: the caption (or texture name) that the host presses this frame, and which of those alike.</summary>
        public static string pressed;
        public static int pressedIndex = 1;
        /// <summary>Stand-in state: what the host types into the text field this frame.</summary>
        public static string typed;
        internal static readonly Dictionary<string, int> seen = new Dictionary<string, int>();

        internal static bool Press(string caption) {
            shown.Add("button " + caption);
            seen[caption] = seen.GetValueOrDefault(caption) + 1;
            return caption == pressed && seen[caption] == pressedIndex;
        }
        public static bool Button(Rect position, Texture image) => Press(image.name);
        public static void Label(Rect position, Texture image, GUIStyle style) => shown.Add("label " + image.name);
        public static Rect Window(int id, Rect clientRect, Action<int> func, string text, GUIStyle style = null) {
            shown.Add("window " + id + " " + clientRect);
            func(id);
            return clientRect;
        }
    }

    public static class GUILayout {
        public static GUILayoutOption Width(float width) => new GUILayoutOption();
        public static GUILayoutOption Height(float height) => new GUILayoutOption();
        public static void Space(float pixels) { }
        public static void FlexibleSpace() { }
        public static void BeginHorizontal(params GUILayoutOption[] options) { }
        public static void EndHorizontal() { }
        public static void BeginVertical(params GUILayoutOption[] options) { }
        public static void EndVertical() { }
        public static void BeginArea(Rect screenRect) { }
        public static void EndArea() { }
        public static void Label(string text, params GUILayoutOption[] options) => GUI.shown.Add("label " + text);
        public static void Label(Texture image, params GUILayoutOption[] options) => GUI.shown.Add("label " + image.name);
        public static bool Button(string text, params GUILayoutOption[] options) => GUI.Press(text);
        public static bool Button(Texture image, params GUILayoutOption[] options) => GUI.Press(image.name);
        public static string TextField(string text, int maxLength, params GUILayoutOption[] options) {
            if (GUI.typed != null) text = GUI.typed.Length > maxLength ? GUI.typed.Substring(0, maxLength) : GUI.typed;
            GUI.shown.Add("field " + text);
            return text;
        }
    }

    public static class GUIUtility {
        public static void RotateAroundPivot(float angle, Vector2 pivotPoint) => GUI.shown.Add("rotate " + angle.ToString(CultureInfo.InvariantCulture));
    }
}
