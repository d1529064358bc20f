// Stand-in for the Unity engine (UnityEngine): immediate-mode GUI (GUI, GUILayout) that records labels and answers host clicks.
namespace UnityEngine
{
    public class GUIStyle
    {
        public int fontSize;
        public GUIStyle() { }
        public GUIStyle(GUIStyle other) { if (other != null) fontSize = other.fontSize; }
    }

    public sealed class GUILayoutOption
    {
        internal readonly string kind;
        internal readonly float value;
        internal GUILayoutOption(string kind, float value) { this.kind = kind; this.value = value; }
    }

    public static class GUI
    {
        // Labels drawn during a frame replace the previous frame's list.
        internal static void RecordLabel(string text)
        {
            if (Time.frameCount != EngineHost.guiLabelsFrame)
            {
                EngineHost.GUILabels.Clear();
                EngineHost.guiLabelsFrame = Time.frameCount;
            }
            EngineHost.GUILabels.Add(text ?? "");
        }

        internal static bool TakeClick(string text)
        {
            int i = EngineHost.pendingGUIClicks.IndexOf(text);
            if (i < 0) return false;
            EngineHost.pendingGUIClicks.RemoveAt(i);
            return true;
        }

        public static void Label(Rect position, string text) => RecordLabel(text);
        public static bool Button(Rect position, string text) => TakeClick(text);
    }

    // Nothing is drawn: layout calls place nothing; labels are recorded and buttons answer host clicks.
    public static class GUILayout
    {
        public static void BeginArea(Rect screenRect) { }
        public static void EndArea() { }
        public static void BeginHorizontal(params GUILayoutOption[] options) { }
        public static void EndHorizontal() { }
        public static void BeginVertical(params GUILayoutOption[] options) { }
        public static void EndVertical() { }
        public static void FlexibleSpace() { }
        public static void Space(float pixels) { }

        public static void Label(string text, params GUILayoutOption[] options) => GUI.RecordLabel(text);
        public static void Label(string text, GUIStyle style, params GUILayoutOption[] options) => GUI.RecordLabel(text);
        public static bool Button(string text, params GUILayoutOption[] options) => GUI.TakeClick(text);
        public static bool Button(string text, GUIStyle style, params GUILayoutOption[] options) => GUI.TakeClick(text);
        public static string TextField(string text, params GUILayoutOption[] options) => text;
        public static string TextField(string text, GUIStyle style, params GUILayoutOption[] options) => text;

        public static GUILayoutOption Width(float width) => new GUILayoutOption("Width", width);
        public static GUILayoutOption Height(float height) => new GUILayoutOption("Height", height);
        public static GUILayoutOption MinWidth(float width) => new GUILayoutOption("MinWidth", width);
        public static GUILayoutOption MinHeight(float height) => new GUILayoutOption("MinHeight", height);
    }
}
