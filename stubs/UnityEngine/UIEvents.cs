// Stand-in for the Unity engine (UnityEngine.EventSystems): the event system's UI raycast and pointer event data.
using System.Collections.Generic;
using UnityEngine.UI;

namespace UnityEngine.EventSystems
{
    /// <summary>
    /// This interface is empty, whereas Unity's declares OnPointerClick(PointerEventData), so
    /// nothing here is ever called on a click.
    /// </summary>
    public interface IPointerClickHandler
    {
    }

    public class BaseEventData
    {
        public BaseEventData(EventSystem eventSystem) { currentEventSystem = eventSystem; }
        public EventSystem currentEventSystem { get; }
    }

    public class PointerEventData : BaseEventData
    {
        public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }
        public Vector2 position;
    }

    public struct RaycastResult
    {
        public GameObject gameObject;
    }

    public class EventSystem : Behaviour
    {
        // The last enabled EventSystem in the loaded scene, or null.
        public static EventSystem current
        {
            get
            {
                EventSystem last = null;
                foreach (var go in EngineHost.SceneObjects())
                    foreach (var es in go.GetComponents<EventSystem>())
                        if (es.enabled) last = es;
                return last;
            }
        }

        // Active UI objects (an enabled Graphic with raycastTarget) whose screen rectangle holds the point,
        // topmost first: later in hierarchy order is on top.
        public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults)
        {
            // Canvases, sort orders, cameras and non-UI raycasters play no part here. Unity asks
            // each active raycaster and sorts by canvas order and graphic depth, while this scans
            // every scene object and orders by hierarchy alone.
            raycastResults.Clear();
            var hits = new List<(List<int> order, GameObject go)>();
            var rootOrder = new Dictionary<Transform, int>();
            foreach (var go in EngineHost.SceneObjects())
            {
                if (go.transform.parent == null && !rootOrder.ContainsKey(go.transform)) rootOrder[go.transform] = rootOrder.Count;
                if (!(go.transform is RectTransform rt) || !rt.ScreenRect().Contains(eventData.position)) continue;
                bool target = false;
                foreach (var g in go.GetComponents<Graphic>()) if (g.enabled && g.raycastTarget) target = true;
                if (target) hits.Add((null, go));
            }
            for (int i = 0; i < hits.Count; i++) hits[i] = (HierarchyOrder(hits[i].go.transform, rootOrder), hits[i].go);
            hits.Sort((a, b) => Compare(b.order, a.order));
            foreach (var h in hits) raycastResults.Add(new RaycastResult { gameObject = h.go });
        }

        static List<int> HierarchyOrder(Transform t, Dictionary<Transform, int> rootOrder)
        {
            var path = new List<int>();
            while (t.parent != null)
            {
                Transform p = t.parent;
                int index = 0;
                for (int i = 0; i < p.childCount; i++) if (p.GetChild(i) == t) index = i;
                path.Insert(0, index);
                t = p;
            }
            path.Insert(0, rootOrder.TryGetValue(t, out int r) ? r : int.MaxValue);
            return path;
        }

        // Depth-first order: a parent comes before its children, siblings in index order.
        static int Compare(List<int> a, List<int> b)
        {
            for (int i = 0; i < a.Count && i < b.Count; i++)
                if (a[i] != b[i]) return a[i].CompareTo(b[i]);
            return a.Count.CompareTo(b.Count);
        }
    }
}
