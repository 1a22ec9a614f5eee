// Stands in for UnityEngine.GUI, GUILayout, GUIStyle, GUISkin and Event: immediate-mode GUI that draws nothing headless,
// so OnGUI only ever sees the repaint event.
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

    public enum EventType { MouseUp = 1, Repaint = 7, Used = 12 }

    public sealed class Event
    {
        /// <summary>
        /// Returns a fresh Repaint event on each read, so calling Use on one is not seen by the
        /// next read; Unity hands out the single event being processed.
        /// </summary>
        public static Event current { get { return new Event(); } }
        public EventType type { get; private set; } = EventType.Repaint;
        public Vector2 mousePosition { get; private set; }
        public void Use() { type = EventType.Used; }
    }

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
