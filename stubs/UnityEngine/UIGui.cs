// Stand-in for the Unity engine (UnityEngine): immediate-mode GUI (GUI, GUILayout) that records labels and answers host clicks.
namespace UnityEngine
{
    public sealed class GUILayoutOption
    {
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
    }

    // Nothing is drawn: layout calls place nothing; labels are recorded and buttons answer host clicks.
    public static class GUILayout
    {
        public static void BeginArea(Rect screenRect) { }
        public static void EndArea() { }
        public static void BeginHorizontal(params GUILayoutOption[] options) { }
        public static void EndHorizontal() { }
        public static void FlexibleSpace() { }
        public static void Space(float pixels) { }

        public static void Label(string text, params GUILayoutOption[] options) => GUI.RecordLabel(text);
        public static bool Button(string text, params GUILayoutOption[] options) => GUI.TakeClick(text);
    }
}
