// Stand-in for the Unity engine (UnityEngine): materials, renderers, animator and gizmos as plain data that remembers what scripts set.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Material : Object
    {
        readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
        readonly Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();
        readonly Dictionary<string, Vector2> scales = new Dictionary<string, Vector2>();
        internal Renderer owner;   // the renderer this copy was made for by Renderer.material

        public Material(string name) { this.name = name; }

        public Material(Material source)
        {
            name = source.name;
            foreach (var kv in source.colors) colors[kv.Key] = kv.Value;
            foreach (var kv in source.offsets) offsets[kv.Key] = kv.Value;
            foreach (var kv in source.scales) scales[kv.Key] = kv.Value;
        }

        public void SetColor(string propertyName, Color color) => colors[propertyName] = color;
        public void SetTextureOffset(string propertyName, Vector2 value) => offsets[propertyName] = value;
        public void SetTextureScale(string propertyName, Vector2 value) => scales[propertyName] = value;
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public int sortingOrder;
        public Material sharedMaterial;

        // As in the engine, reading material gives this renderer its own copy of the shared material (made once).
        public Material material
        {
            get
            {
                if (ReferenceEquals(sharedMaterial, null) || !ReferenceEquals(sharedMaterial.owner, this))
                {
                    var copy = ReferenceEquals(sharedMaterial, null) ? new Material("Default-Material")
                                                                      : new Material(sharedMaterial);
                    copy.name += " (Instance)";
                    copy.owner = this;
                    sharedMaterial = copy;
                }
                return sharedMaterial;
            }
            set => sharedMaterial = value;
        }
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
    }

    public class LineRenderer : Renderer
    {
        public float startWidth = 1f;
        public float endWidth = 1f;
        Vector3[] positions = { Vector3.zero, new Vector3(0, 0, 1) };

        public void SetPosition(int index, Vector3 position)
        {
            if (index < 0 || index >= positions.Length) { Debug.LogError("LineRenderer.SetPosition index out of bounds!"); return; }
            positions[index] = position;
        }

        public Vector3 GetPosition(int index) => positions[index];
    }

    public class TrailRenderer : Renderer { }

    // Remembers the parameters scripts set; there are no states or clips.
    public class Animator : Behaviour
    {
        Dictionary<string, bool> bools = new Dictionary<string, bool>();

        internal override void OnAttached() => bools = new Dictionary<string, bool>(bools);   // a copy keeps its own

        public void SetBool(string name, bool value) => bools[name] = value;
        public bool GetBool(string name) => bools.TryGetValue(name, out var v) && v;
    }

    public class StateMachineBehaviour : Object { }

    // Gizmos are drawn only in the editor's scene view, which the stand-in does not have.
    public static class Gizmos
    {
        public static Color color = Color.white;
        public static void DrawWireSphere(Vector3 center, float radius) { }
    }
}
