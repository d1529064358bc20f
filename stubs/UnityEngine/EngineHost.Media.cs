// Stand-in for the Unity engine (UnityEngine): host API (not engine API), media part: servers, GUI clicks, call logs.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static partial class EngineHost
    {
        internal static readonly Dictionary<string, Func<WebRequest, byte[]>> servers = new Dictionary<string, Func<WebRequest, byte[]>>();
        internal static readonly List<string> pendingGUIClicks = new List<string>();
        internal static int guiLabelsFrame = -1;

        // Registers the in-process server for a host (the URL's authority, e.g. "levels.example" or "localhost:2475").
        public static void Serve(string host, Func<WebRequest, byte[]> handler) => servers[host.ToLowerInvariant()] = handler;

        // The next GUILayout.Button / GUI.Button drawn with this label returns true, once.
        public static void ClickGUIButton(string label) => pendingGUIClicks.Add(label);

        // What GUILayout.Label / GUI.Label drew in the last frame's OnGUI pass.
        public static List<string> GUILabels { get; } = new List<string>();

        // Application.OpenURL calls, in order.
        public static List<string> OpenedUrls { get; } = new List<string>();

        // AndroidJavaClass/AndroidJavaObject calls, as "Class.Method(args)", "new Class(args)" or "Class.FIELD".
        public static List<string> AndroidCalls { get; } = new List<string>();

        public static void ResetMedia()
        {
            servers.Clear();
            pendingGUIClicks.Clear();
            GUILabels.Clear();
            guiLabelsFrame = -1;
            OpenedUrls.Clear();
            AndroidCalls.Clear();
        }
    }
}
