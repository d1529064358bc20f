// Stand-in for the Unity engine (UnityEngine): host API (not engine API), core part: world, scenes, frames, input, screen.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static partial class EngineHost
    {
        // Exceptions thrown by script messages (logged and skipped, as the engine does) and engine errors the engine would log.
        public static List<Exception> Errors { get; } = new List<Exception>();

        // Set by Application.Quit.
        public static bool QuitRequested { get; set; }

        // Wipes everything: objects (also DontDestroyOnLoad ones and prefabs), the scene list, time, input, screen, PlayerPrefs.
        public static void Reset()
        {
            World.Reset();
            Errors.Clear();
            QuitRequested = false;
            Physics2D.ResetHost();
            ResetMedia();
        }

        // Appends a scene to the build list (its index is the order of registration).
        public static void RegisterScene(string name, Action build) => World.scenes.Add((name, build));

        // Loads a scene at once, by name (or by index written as a number).
        public static void LoadScene(string nameOrIndex)
        {
            int i = World.SceneIndex(nameOrIndex);
            if (i < 0 && !int.TryParse(nameOrIndex, out i)) throw new ArgumentException("No scene named " + nameOrIndex);
            LoadScene(i);
        }

        public static void LoadScene(int index)
        {
            if (index < 0 || index >= World.scenes.Count) throw new ArgumentOutOfRangeException(nameof(index), "No scene " + index);
            World.LoadNow(index);
        }

        // Makes go and its children an asset: out of the scene, no messages, never found, kept across scene loads.
        public static GameObject Prefab(GameObject go)
        {
            World.SetFlags(go, true, false);
            return go;
        }

        public static void Step(float dt = 1f / 60f) => World.Frame(dt);

        // Frames of 1/60 s of real time until the seconds have passed.
        public static void Run(float seconds)
        {
            int frames = (int)Math.Ceiling(seconds * 60f - 1e-3);
            for (int i = 0; i < frames; i++) Step();
        }

        // Steps frames until done() is true (checked before each frame) or maxSeconds of real time have passed.
        public static bool RunUntil(Func<bool> done, float maxSeconds)
        {
            int frames = (int)Math.Ceiling(maxSeconds * 60f - 1e-3);
            for (int i = 0; i < frames; i++)
            {
                if (done()) return true;
                Step();
            }
            return done();
        }

        public static Vector3 MousePosition { get => Input.mouse; set => Input.mouse = value; }
        public static void SetMouseButton(int button, bool down) => Input.SetButton(button, down);
        public static void SetTouches(params Touch[] touches) => Input.touchList = (Touch[])(touches ?? new Touch[0]).Clone();

        public static void SetScreen(int width, int height)
        {
            World.screenWidth = width;
            World.screenHeight = height;
        }

        // Live, active, non-prefab objects in creation order.
        public static IEnumerable<GameObject> SceneObjects() => World.Live();
    }
}
