// Stand-in for the Unity engine (UnityEngine): GameObject (components, activation, tags, Find, SendMessage).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool active = true;
        internal bool prefab;   // an asset: out of the scene, no messages
        internal bool ddol;     // DontDestroyOnLoad
        Transform tr;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(null, name) { }

        public GameObject(string name, params Type[] components)
            : this(Array.Find(components ?? new Type[0], t => typeof(Transform).IsAssignableFrom(t)), name)
        {
            foreach (Type t in components ?? new Type[0])
                if (!typeof(Transform).IsAssignableFrom(t)) AddComponent(t);
        }

        internal GameObject(Type transformType, string name)
        {
            this.name = name;
            tr = (Transform)Activator.CreateInstance(transformType ?? typeof(Transform), true);
            tr.gameObject = this;
            components.Add(tr);
            World.objects.Add(this);
            tr.OnAttached();
        }

        public Transform transform => tr;
        public GameObject gameObject => this;
        /// <summary>
        /// Any string is taken as a tag here, while Unity throws for a tag not defined in the
        /// project.
        /// </summary>
        public string tag { get; set; } = "Untagged";
        public int layer { get; set; }
        public bool activeSelf => active;

        public bool activeInHierarchy
        {
            get
            {
                for (Transform t = tr; t is not null; t = t.parentT)
                    if (!t.gameObject.active) return false;
                return true;
            }
        }

        public void SetActive(bool value)
        {
            if (active == value || destroyed) return;
            bool was = activeInHierarchy;
            active = value;
            bool now = activeInHierarchy;
            if (was != now) World.ActiveChanged(this, now);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            if (typeof(Transform).IsAssignableFrom(type))
            {
                if (type.IsInstanceOfType(tr)) return tr;
                // A RectTransform replaces the plain Transform.
                var nt = (Transform)Activator.CreateInstance(type, true);
                nt.gameObject = this;
                nt.TakeOver(tr);
                components[0] = nt;
                tr = nt;
                nt.OnAttached();
                return nt;
            }
            var c = (Component)Activator.CreateInstance(type, true);
            c.gameObject = this;
            components.Add(c);
            World.ComponentAdded(c);
            return c;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components) if (c is T t) return t;
            return default;
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in components) if (type.IsInstanceOfType(c)) return c;
            return null;
        }

        public T[] GetComponents<T>()
        {
            var l = new List<T>();
            foreach (Component c in components) if (c is T t) l.Add(t);
            return l.ToArray();
        }

        // Self first, then children depth first; only active objects (unless includeInactive).
        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            if (!includeInactive && !activeInHierarchy) return default;
            T t = GetComponent<T>();
            if (t != null) return t;
            foreach (Transform child in tr.children)
            {
                t = child.gameObject.GetComponentInChildren<T>(includeInactive);
                if (t != null) return t;
            }
            return default;
        }

        // Self first, then the parents.
        public T GetComponentInParent<T>()
        {
            for (Transform t = tr; t is not null; t = t.parentT)
            {
                T c = t.gameObject.GetComponent<T>();
                if (c != null) return c;
            }
            return default;
        }

        public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            bool received = World.Send(this, methodName, value);
            if (!received && options == SendMessageOptions.RequireReceiver && !destroyed && activeInHierarchy && !prefab)
                World.EngineError("SendMessage " + methodName + " has no receiver!");
        }

        /// <summary>
        /// Matches whole names only, while Unity also accepts a path of parent and child names
        /// joined by '/'.
        /// </summary>
        public static GameObject Find(string name)
        {
            foreach (GameObject go in World.Live()) if (go.name == name) return go;
            return null;
        }

        /// <summary>
        /// A tag that is not defined gives null here, unlike Unity, which throws.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag)
        {
            foreach (GameObject go in World.Live()) if (go.tag == tag) return go;
            return null;
        }

        /// <summary>
        /// An undefined tag gives an empty array here, where Unity throws.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            var l = new List<GameObject>();
            foreach (GameObject go in World.Live()) if (go.tag == tag) l.Add(go);
            return l.ToArray();
        }
    }
}
