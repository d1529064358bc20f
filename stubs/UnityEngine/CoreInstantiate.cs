// Stand-in for the Unity engine (UnityEngine): Instantiate's copy of a whole hierarchy with references remapped onto the copies.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Copier
    {
        sealed class FieldPlan { public FieldInfo Field; public bool Engine; }

        // The original-to-copy map while copied components' OnAttached run (null otherwise).
        internal static Dictionary<Object, Object> CurrentMap;

        // A listener of a copied event, bound as the engine's persistent calls are: a target (or an object the
        // closure captured) inside the copied hierarchy becomes its copy.
        internal static T Rebind<T>(T listener) where T : Delegate
        {
            if (CurrentMap == null || listener == null) return listener;
            object target = RebindTarget(listener.Target, 0);
            return ReferenceEquals(target, listener.Target) ? listener : (T)Delegate.CreateDelegate(typeof(T), target, listener.Method);
        }

        static object RebindTarget(object target, int depth)
        {
            if (target is Object o) return CurrentMap.TryGetValue(o, out Object c) ? c : o;
            if (target == null || depth > 4 || !target.GetType().IsDefined(typeof(System.Runtime.CompilerServices.CompilerGeneratedAttribute), false)) return target;
            object clone = null;
            foreach (FieldInfo f in target.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
            {
                object v = f.GetValue(target), nv = RebindTarget(v, depth + 1);
                if (ReferenceEquals(v, nv)) continue;
                clone ??= typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(target, null);
                f.SetValue(clone, nv);
            }
            return clone ?? target;
        }

        static readonly Dictionary<Type, FieldPlan[]> plans = new Dictionary<Type, FieldPlan[]>();
        static readonly Dictionary<Type, FieldInfo[]> plainFields = new Dictionary<Type, FieldInfo[]>();
        const BindingFlags Declared = BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        internal static Object Instantiate(Object original, Transform parent, bool posed, Vector3 position, Quaternion rotation)
        {
            if (original is null || original.destroyed) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject src = original as GameObject ?? (original as Component)?.gameObject;
            if (src is null)
            {
                // Non-GameObject originals get a memberwise clone here, so reference-type fields
                // such as lists are shared with the original; Unity copies the serialized data
                // into a new object instead.
                Object plain = original.ShallowCopy();
                plain.name = original.name + "(Clone)";
                return plain;
            }

            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            GameObject copy = CopyTree(src, map);
            copy.name = src.name + "(Clone)";
            foreach (var kv in map)
                if (kv.Key is Component c) CopyFields(c, (Component)kv.Value, map);
            CurrentMap = map;
            try
            {
                foreach (var kv in map)
                    if (kv.Value is Component c) c.OnAttached();
            }
            finally { CurrentMap = null; }

            Transform t = copy.transform;
            if (parent is not null) t.SetParent(parent, false);
            if (posed) { t.position = position; t.rotation = rotation; }
            else { t.position = src.transform.position; t.rotation = src.transform.rotation; }
            World.WakeCopy(copy);
            return original is GameObject ? copy : map[original];
        }

        static GameObject CopyTree(GameObject src, Dictionary<Object, Object> map)
        {
            var g = new GameObject(src.transform.GetType(), src.name) { tag = src.tag, layer = src.layer };
            g.active = src.active;
            map[src] = g;
            Transform st = src.transform, gt = g.transform;
            map[st] = gt;
            gt.lp = st.lp; gt.lr = st.lr; gt.ls = st.ls;
            for (int i = 1; i < src.components.Count; i++)
            {
                Component sc = src.components[i];
                var cc = (Component)Activator.CreateInstance(sc.GetType(), true);
                cc.gameObject = g;
                g.components.Add(cc);
                map[sc] = cc;
            }
            foreach (Transform child in st.children)
            {
                if (child.destroyed) continue;
                GameObject cg = CopyTree(child.gameObject, map);
                cg.transform.parentT = gt;
                gt.children.Add(cg.transform);
            }
            return g;
        }

        // Engine components: all their fields. Scripts: public and [SerializeField] fields of serializable types.
        static void CopyFields(Component src, Component dst, Dictionary<Object, Object> map)
        {
            if (src is Behaviour sb) ((Behaviour)dst).isEnabled = sb.isEnabled;
            foreach (FieldPlan p in PlanOf(src.GetType()))
                p.Field.SetValue(dst, CopyValue(p.Field.GetValue(src), map, !p.Engine, 0));
        }

        static FieldPlan[] PlanOf(Type type)
        {
            if (plans.TryGetValue(type, out FieldPlan[] plan)) return plan;
            var l = new List<FieldPlan>();
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component)
                 && t != typeof(Transform) && t != typeof(Object); t = t.BaseType)
            {
                bool engine = t.Assembly == World.EngineAsm;
                foreach (FieldInfo f in t.GetFields(Declared))
                    if (engine || IsSerialized(f)) l.Add(new FieldPlan { Field = f, Engine = engine });
            }
            return plans[type] = l.ToArray();
        }

        static bool IsSerialized(FieldInfo f) =>
            !f.IsInitOnly && !f.IsLiteral && !f.IsDefined(typeof(NonSerializedAttribute), false)
            && (f.IsPublic || f.IsDefined(typeof(SerializeField), true)) && IsSerializableType(f.FieldType, 0);

        static bool IsSerializableType(Type t, int depth)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
            if (depth == 0 && t.IsArray && t.GetArrayRank() == 1) return IsSerializableType(t.GetElementType(), 1);
            if (depth == 0 && t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
                return IsSerializableType(t.GetGenericArguments()[0], 1);
            if (t.IsArray || typeof(Delegate).IsAssignableFrom(t) || t.IsInterface || t.IsAbstract) return false;
            return t.Assembly == World.EngineAsm || t.IsDefined(typeof(SerializableAttribute), false);
        }

        static object CopyValue(object v, Dictionary<Object, Object> map, bool deep, int depth)
        {
            // A null field of a [Serializable] script class stays null in the copy, whereas
            // Unity's serializer, which keeps no null for such classes, gives the copy a new
            // instance.
            if (v == null) return null;
            if (v is Object o) return map.TryGetValue(o, out Object c) ? c : o;
            Type t = v.GetType();
            if (t.IsPrimitive || t.IsEnum || v is string) return v;
            if (v is Array a)
            {
                Type et = t.GetElementType();
                if (a.Rank != 1 || (et.IsValueType && (et.IsPrimitive || et.IsEnum || et.Assembly == World.EngineAsm))) return a.Clone();
                Array na = Array.CreateInstance(et, a.Length);
                for (int i = 0; i < a.Length; i++) na.SetValue(CopyValue(a.GetValue(i), map, deep, depth + 1), i);
                return na;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var nl = (IList)Activator.CreateInstance(t);
                foreach (object item in (IList)v) nl.Add(CopyValue(item, map, deep, depth + 1));
                return nl;
            }
            // [Serializable] plain classes and structs of scripts are copied by value (the engine's depth limit is 10).
            if (!deep || depth >= 10 || t.Assembly == World.EngineAsm || !t.IsDefined(typeof(SerializableAttribute), false)) return v;
            object n = t.IsValueType ? v : CreatePlain(t);
            foreach (FieldInfo f in PlainFieldsOf(t)) f.SetValue(n, CopyValue(f.GetValue(v), map, true, depth + 1));
            return n;
        }

        static object CreatePlain(Type t)
        {
            try { return Activator.CreateInstance(t, true); }
            catch (MissingMethodException) { return System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t); }
        }

        static FieldInfo[] PlainFieldsOf(Type type)
        {
            if (plainFields.TryGetValue(type, out FieldInfo[] fs)) return fs;
            var l = new List<FieldInfo>();
            for (Type t = type; t != null && t != typeof(object) && t != typeof(ValueType); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(Declared)) if (IsSerialized(f)) l.Add(f);
            return plainFields[type] = l.ToArray();
        }
    }
}
