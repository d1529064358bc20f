// Stand-in for the Unity engine (UnityEngine): Transform (hierarchy and local/world position, rotation, scale).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        internal Transform parentT;
        internal readonly List<Transform> children = new List<Transform>();
        internal Vector3 lp;
        internal Quaternion lr = Quaternion.identity;
        internal Vector3 ls = Vector3.one;

        // World position, rotation and scale (scale without rotation skew, like lossyScale).
        internal void Pose(out Vector3 p, out Quaternion r, out Vector3 s)
        {
            if (parentT is null) { p = lp; r = lr; s = ls; return; }
            parentT.Pose(out Vector3 pp, out Quaternion pr, out Vector3 ps);
            p = pp + pr * Vector3.Scale(ps, lp);
            r = pr * lr;
            s = Vector3.Scale(ps, ls);
        }

        static float Div(float a, float b) => b == 0 ? 0 : a / b;
        static Vector3 Div(Vector3 a, Vector3 b) => new Vector3(Div(a.x, b.x), Div(a.y, b.y), Div(a.z, b.z));

        public Vector3 localPosition { get => lp; set => lp = value; }
        public Quaternion localRotation { get => lr; set => lr = value; }
        public Vector3 localScale { get => ls; set => ls = value; }

        public Vector3 position
        {
            get { Pose(out Vector3 p, out _, out _); return p; }
            set
            {
                if (parentT is null) { lp = value; return; }
                parentT.Pose(out Vector3 pp, out Quaternion pr, out Vector3 ps);
                lp = Div(Quaternion.Inverse(pr) * (value - pp), ps);
            }
        }

        public Quaternion rotation
        {
            get { Pose(out _, out Quaternion r, out _); return r; }
            set => lr = parentT is null ? value : Quaternion.Inverse(parentT.rotation) * value;
        }

        public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }

        public Vector3 lossyScale { get { Pose(out _, out _, out Vector3 s); return s; } }

        public Vector3 TransformPoint(Vector3 p)
        {
            Pose(out Vector3 wp, out Quaternion wr, out Vector3 ws);
            return wp + wr * Vector3.Scale(ws, p);
        }

        // Relative to the transform's own axes (Space.Self), as the engine's default.
        public void Translate(Vector3 translation) => position += rotation * translation;
        public void Translate(float x, float y, float z) => Translate(new Vector3(x, y, z));
        public void Rotate(Vector3 axis, float angle) => lr = lr * Quaternion.AngleAxis(angle, axis);

        public Transform parent { get => parentT; set => SetParent(value, true); }

        public void SetParent(Transform newParent, bool worldPositionStays)
        {
            if (newParent == parentT) return;
            for (Transform t = newParent; t != null; t = t.parentT)
                if (t == this) { World.EngineError("Can't make a transform a child of itself or of its own child."); return; }
            Pose(out Vector3 wp, out Quaternion wr, out Vector3 ws);
            bool wasActive = gameObject.activeInHierarchy;
            parentT?.children.Remove(this);
            parentT = newParent;
            newParent?.children.Add(this);
            if (worldPositionStays)
            {
                if (newParent == null) { lp = wp; lr = wr; ls = ws; }
                else
                {
                    newParent.Pose(out Vector3 pp, out Quaternion pr, out Vector3 ps);
                    lp = Div(Quaternion.Inverse(pr) * (wp - pp), ps);
                    lr = Quaternion.Inverse(pr) * wr;
                    ls = Div(ws, ps);
                }
            }
            if (newParent != null) World.SetFlags(gameObject, newParent.gameObject.prefab, newParent.gameObject.ddol);
            bool nowActive = gameObject.activeInHierarchy;
            if (wasActive != nowActive) World.ActiveChanged(gameObject, nowActive);
        }

        public int childCount => children.Count;
        /// <summary>
        /// An index out of range throws the list's ArgumentOutOfRangeException here, where Unity
        /// throws a UnityException.
        /// </summary>
        public Transform GetChild(int index) => children[index];

        // A direct child by name, or a path of names separated by '/'.
        public Transform Find(string n)
        {
            Transform t = this;
            foreach (string part in n.Split('/'))
            {
                Transform next = null;
                foreach (Transform c in t.children) if (c.gameObject.name == part) { next = c; break; }
                if (next == null) return null;
                t = next;
            }
            return t;
        }

        public IEnumerator GetEnumerator()
        {
            for (int i = 0; i < children.Count; i++) yield return children[i];
        }

        // Used when a RectTransform replaces a plain Transform on the same object.
        internal void TakeOver(Transform old)
        {
            lp = old.lp; lr = old.lr; ls = old.ls;
            parentT = old.parentT;
            if (parentT is not null) parentT.children[parentT.children.IndexOf(old)] = this;
            children.AddRange(old.children);
            foreach (Transform c in children) c.parentT = this;
            old.children.Clear();
            old.parentT = null;
            old.destroyed = true;
        }
    }
}
