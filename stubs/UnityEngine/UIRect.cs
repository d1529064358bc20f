// Stand-in for the Unity engine (UnityEngine, UnityEngine.UI): RectTransform, Canvas, CanvasScaler and GridLayoutGroup.
using System;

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

    // Places its active children in cells of cellSize, spacing apart, row by row from its rectangle's top left, as many
    // to a row as its width holds. The loop lays out every group once a frame, after LateUpdate.
    public class GridLayoutGroup : Behaviour
    {
        public Vector2 cellSize = new Vector2(100, 100);
        public Vector2 spacing;

        internal static void LayoutScene()
        {
            foreach (GameObject go in EngineHost.SceneObjects())
                foreach (GridLayoutGroup g in go.GetComponents<GridLayoutGroup>())
                    if (g.enabled) g.Layout();
        }

        void Layout()
        {
            Rect area = ((RectTransform)transform).ScreenRect();
            int perRow = Math.Max(1, (int)((area.width + spacing.x) / (cellSize.x + spacing.x)));
            int i = 0;
            foreach (Transform child in transform)
            {
                if (!child.gameObject.activeSelf) continue;
                float x = area.xMin + (i % perRow) * (cellSize.x + spacing.x) + cellSize.x / 2f;
                float y = area.yMax - (i / perRow) * (cellSize.y + spacing.y) - cellSize.y / 2f;
                child.position = new Vector3(x, y, child.position.z);
                i++;
            }
        }
    }
}
