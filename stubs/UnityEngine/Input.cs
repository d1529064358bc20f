// Stand-in for the Unity engine (UnityEngine): Input (mouse, touches, acceleration) fed by the host part, Touch, TouchPhase.
namespace UnityEngine
{
    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    /// <summary>
    /// Only fingerId, position, deltaPosition and phase are kept here; Unity's Touch also carries
    /// tapCount, deltaTime, pressure, radius and other fields.
    /// </summary>
    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public Vector2 deltaPosition { get; set; }
        public TouchPhase phase { get; set; }
    }

    public static class Input
    {
        internal static Vector3 mouse;
        internal static Vector3 accel;
        internal static Touch[] touchList = new Touch[0];
        static readonly bool[] held = new bool[3], pressedNext = new bool[3], releasedNext = new bool[3];
        static readonly bool[] pressedNow = new bool[3], releasedNow = new bool[3];

        public static Vector3 mousePosition => mouse;
        public static Vector3 acceleration => accel;
        public static Touch[] touches => (Touch[])touchList.Clone();
        public static Touch GetTouch(int index) => touchList[index];

        public static bool GetMouseButton(int button) => Ok(button) && held[button];
        public static bool GetMouseButtonDown(int button) => Ok(button) && pressedNow[button];
        public static bool GetMouseButtonUp(int button) => Ok(button) && releasedNow[button];
        static bool Ok(int b) => b >= 0 && b < 3;

        // Down/Up are true for the one frame after the change.
        internal static void SetButton(int b, bool down)
        {
            if (!Ok(b) || held[b] == down) return;
            held[b] = down;
            if (down) pressedNext[b] = true; else releasedNext[b] = true;
        }

        internal static void BeginFrame()
        {
            for (int b = 0; b < 3; b++)
            {
                pressedNow[b] = pressedNext[b]; releasedNow[b] = releasedNext[b];
                pressedNext[b] = releasedNext[b] = false;
            }
        }

        internal static void EndFrame()
        {
            for (int b = 0; b < 3; b++) pressedNow[b] = releasedNow[b] = false;
        }

        internal static void ResetHost()
        {
            mouse = accel = Vector3.zero;
            touchList = new Touch[0];
            for (int b = 0; b < 3; b++) held[b] = pressedNext[b] = releasedNext[b] = pressedNow[b] = releasedNow[b] = false;
        }
    }
}
