// Stand-in for the Unity engine (UnityEngine): Object (destroyed equals null, Instantiate, Destroy, Find), attributes, SendMessageOptions.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        string objectName = "";

        public virtual string name { get => objectName; set => objectName = value; }

        static bool IsNull(Object o) => o is null || o.destroyed;

        public static bool operator ==(Object a, Object b)
        {
            if (ReferenceEquals(a, b)) return true;
            bool an = IsNull(a), bn = IsNull(b);
            return an && bn;
        }

        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !IsNull(o);
        public override bool Equals(object other) => ReferenceEquals(this, other);
        public override int GetHashCode() => System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);
        public override string ToString() => name + " (" + GetType().FullName + ")";

        internal Object ShallowCopy() => (Object)MemberwiseClone();

        public static T Instantiate<T>(T original) where T : Object =>
            (T)Copier.Instantiate(original, null, false, default, default);

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object =>
            (T)Copier.Instantiate(original, null, true, position, rotation);

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object =>
            (T)Copier.Instantiate(original, parent, true, position, rotation);

        // Marks the object for destruction at the end of the frame (or t seconds of scaled time later).
        public static void Destroy(Object obj, float t = 0f) => World.Destroy(obj, t);

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (go == null) return;
            if (go.transform.parent != null)
            {
                Debug.LogWarning("DontDestroyOnLoad only works for root GameObjects or components on root GameObjects.");
                return;
            }
            World.SetFlags(go, go.prefab, true);
        }

        // Find* see active objects of the loaded scene (and DontDestroyOnLoad ones), in creation order.
        public static T FindObjectOfType<T>() where T : Object => (T)FindObjectOfType(typeof(T));
        public static T[] FindObjectsOfType<T>() where T : Object => World.FindObjects(typeof(T), false).ConvertAll(o => (T)o).ToArray();
        public static Object FindObjectOfType(Type type) { var l = World.FindObjects(type, true); return l.Count > 0 ? l[0] : null; }
    }

    public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class HeaderAttribute : Attribute
    {
        public readonly string header;
        public HeaderAttribute(string header) { this.header = header; }
    }
}

namespace UnityEngine.Serialization
{
    // The namespace is imported by a script; the attribute is not used.
    public class FormerlySerializedAsAttribute : Attribute { }
}

namespace UnityEngine.Assertions
{
    // The namespace is imported by a script; no assertion it offers is called.
    public static class Assert { }
}
