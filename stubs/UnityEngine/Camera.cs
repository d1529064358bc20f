// Stand-in for the Unity engine (UnityEngine): Camera, orthographic projection between world and screen pixels.
using System;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        /// <summary>
        /// True by default here, while a new Unity camera starts with a perspective projection.
        /// </summary>
        public bool orthographic { get; set; } = true;
        public float orthographicSize { get; set; } = 5f;
        public Rect rect { get; set; } = new Rect(0, 0, 1, 1);   // normalized viewport rectangle

        // The first active, enabled camera tagged "MainCamera".
        public static Camera main
        {
            get
            {
                foreach (GameObject go in World.Live())
                {
                    if (go.tag != "MainCamera") continue;
                    Camera c = go.GetComponent<Camera>();
                    if (c != null && c.enabled) return c;
                }
                return null;
            }
        }

        // The viewport in screen pixels (the rect clamped to the screen).
        Rect PixelRect()
        {
            Rect r = rect;
            float x0 = Mathf.Clamp01(r.x), y0 = Mathf.Clamp01(r.y), x1 = Mathf.Clamp01(r.x + r.width), y1 = Mathf.Clamp01(r.y + r.height);
            return new Rect(x0 * Screen.width, y0 * Screen.height, (x1 - x0) * Screen.width, (y1 - y0) * Screen.height);
        }

        public int pixelWidth => (int)Math.Round(PixelRect().width);
        public int pixelHeight => (int)Math.Round(PixelRect().height);

        public float aspect
        {
            get { Rect p = PixelRect(); return p.height > 0 ? p.width / p.height : 0f; }
        }

        /// <summary>
        /// This and ScreenToWorldPoint always map orthographically, even when orthographic is
        /// false, unlike Unity, which then projects in perspective.
        /// </summary>
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Rect p = PixelRect();
            float halfH = orthographicSize, halfW = halfH * aspect;
            Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float sx = p.x + (halfW == 0 ? 0.5f : (local.x / halfW + 1f) / 2f) * p.width;
            float sy = p.y + (halfH == 0 ? 0.5f : (local.y / halfH + 1f) / 2f) * p.height;
            return new Vector3(sx, sy, local.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            Rect p = PixelRect();
            float halfH = orthographicSize, halfW = halfH * aspect;
            float nx = p.width == 0 ? 0 : (position.x - p.x) / p.width * 2f - 1f;
            float ny = p.height == 0 ? 0 : (position.y - p.y) / p.height * 2f - 1f;
            return transform.position + transform.rotation * new Vector3(nx * halfW, ny * halfH, position.z);
        }
    }
}
