// Stand-in for the Unity engine (UnityEngine, UnityEngine.UI): RectTransform, Canvas and CanvasScaler.
namespace UnityEngine
{
    // In the stand-in, position is the rectangle's centre in screen pixels and sizeDelta its size (times lossyScale).
    public class RectTransform : Transform
    {
        public Vector2 sizeDelta;

        internal Rect ScreenRect()
        {
            Vector3 s = lossyScale;
            var size = new Vector2(sizeDelta.x * System.Math.Abs(s.x), sizeDelta.y * System.Math.Abs(s.y));
            Vector3 c = position;
            return new Rect(c.x - size.x / 2f, c.y - size.y / 2f, size.x, size.y);
        }
    }

    public class Canvas : Behaviour { }
}

namespace UnityEngine.UI
{
    public class CanvasScaler : Behaviour
    {
        public float matchWidthOrHeight;
    }
}
