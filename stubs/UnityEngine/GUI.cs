// Stands in for UnityEngine.GUI, GUILayout, GUIStyle and GUISkin: immediate-mode GUI that draws nothing headless.
using System;

namespace UnityEngine
{
    public class GUIStyle
    {
        public int fontSize { get; set; }
    }

    public sealed class GUISkin
    {
        public GUIStyle box { get; } = new GUIStyle();
    }

    public sealed class GUILayoutOption { }

    public static class GUI
    {
        public static Color contentColor { get; set; } = Color.white;
        public static GUISkin skin { get; } = new GUISkin();
        // Nothing is drawn, so no button is ever pressed.
        public static bool Button(Rect position, string text) { return false; }
    }

    public static class GUILayout
    {
        public static void Label(string text, params GUILayoutOption[] options) { }
        public static void Label(string text, GUIStyle style, params GUILayoutOption[] options) { }
        public static void Space(float pixels) { }
        public static void FlexibleSpace() { }

        public class Scope : IDisposable { public void Dispose() { } }
        public sealed class AreaScope : Scope { public AreaScope(Rect screenRect) { } }
        public sealed class VerticalScope : Scope { public VerticalScope(params GUILayoutOption[] options) { } }
        public sealed class HorizontalScope : Scope
        {
            public HorizontalScope(params GUILayoutOption[] options) { }
            public HorizontalScope(GUIStyle style, params GUILayoutOption[] options) { }
        }
    }
}
