// Stand-in for the Unity engine (UnityEngine, UnityEngine.SceneManagement): Time, Screen, Application, PlayerPrefs, Debug, scenes.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Time
    {
        public static float time => (float)World.time;
        public static float deltaTime { get; internal set; }
        public static float unscaledDeltaTime { get; internal set; }
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float timeScale { get; set; } = 1f;
        public static int frameCount { get; internal set; }

        internal static void ResetHost()
        {
            deltaTime = unscaledDeltaTime = 0;
            fixedDeltaTime = 0.02f;
            timeScale = 1f;
            frameCount = 0;
        }
    }

    public static class Screen
    {
        public static int width => World.screenWidth;
        public static int height => World.screenHeight;
    }

    public static class Application
    {
        // GAME_DATA_PATH, else a folder in the temp folder; created if missing.
        public static string persistentDataPath
        {
            get
            {
                string p = Environment.GetEnvironmentVariable("GAME_DATA_PATH");
                if (string.IsNullOrEmpty(p)) p = Path.Combine(Path.GetTempPath(), "engine-standin-data");
                Directory.CreateDirectory(p);
                return p;
            }
        }

        /// <summary>
        /// Fixed false, whereas Unity gives true when the game runs inside the editor.
        /// </summary>
        public static bool isEditor => false;
        /// <summary>
        /// The URL is only recorded for the host to inspect; nothing is opened, unlike Unity.
        /// </summary>
        public static void OpenURL(string url) => EngineHost.OpenedUrls.Add(url);
        /// <summary>
        /// Only sets a flag and the run goes on; Unity's player shuts down.
        /// </summary>
        public static void Quit() => EngineHost.QuitRequested = true;
    }

    // Kept in memory for the run (wiped by EngineHost.Reset).
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public static string GetString(string key, string defaultValue = "") =>
            values.TryGetValue(key, out object v) && v is string s ? s : defaultValue;
        public static void DeleteAll() => values.Clear();
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogWarning(object message) => Console.WriteLine("Warning: " + message);
        public static void LogError(object message) => Console.Error.WriteLine("Error: " + message);

        // Scene-view drawing of the editor; a headless run has no view to draw in.
        public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration) { }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        internal Scene(string name, int buildIndex) { this.name = name; this.buildIndex = buildIndex; }
        public string name { get; }
        public int buildIndex { get; }
    }

    public static class SceneManager
    {
        public static Scene GetActiveScene() => World.activeScene;

        // Loads at the end of the current frame (or of the next one when called between frames).
        public static void LoadScene(string sceneName) { int i = Index(sceneName); if (i >= 0) LoadScene(i); }
        public static void LoadScene(int sceneBuildIndex) => World.RequestLoad(sceneBuildIndex, null);

        public static AsyncOperation LoadSceneAsync(string sceneName) { int i = Index(sceneName); return i < 0 ? null : LoadSceneAsync(i); }

        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex)
        {
            var op = new AsyncOperation();
            World.RequestLoad(sceneBuildIndex, op);
            return op;
        }

        static int Index(string sceneName)
        {
            int i = World.SceneIndex(sceneName);
            if (i < 0) World.EngineError("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings.");
            return i;
        }
    }
}

namespace UnityEngine
{
    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; private set; }
        /// <summary>
        /// Stays 0 until Finish sets it to 1, with none of the in-between values Unity reports
        /// while a scene loads.
        /// </summary>
        public float progress { get; private set; }
        internal void Finish() { isDone = true; progress = 1f; }
    }
}
