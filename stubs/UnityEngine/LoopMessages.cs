// Stand-in for the Unity engine (UnityEngine): finding and calling script messages by name (reflection, cached per type).
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    // A message method of a script type, with 0 or 1 parameter.
    internal sealed class Msg
    {
        public readonly MethodInfo Method;
        public readonly int Params;
        public readonly Type ParamType;

        public Msg(MethodInfo m)
        {
            Method = m;
            ParameterInfo[] ps = m.GetParameters();
            Params = ps.Length;
            ParamType = Params == 1 ? ps[0].ParameterType : null;
        }
    }

    internal sealed class ScriptInfo
    {
        public Msg Awake, OnEnable, Start, FixedUpdate, Update, LateUpdate, OnGUI, OnDisable, OnDestroy;
        public Msg OnMouseDown, OnMouseOver, OnMouseUp, OnMouseDrag, OnMouseEnter, OnMouseExit;

        internal static bool anyMouse;   // some script type defines a mouse message
        static readonly Dictionary<Type, ScriptInfo> infos = new Dictionary<Type, ScriptInfo>();
        static readonly Dictionary<(Type, string), Msg[]> found = new Dictionary<(Type, string), Msg[]>();

        public static ScriptInfo Of(Type t)
        {
            if (infos.TryGetValue(t, out ScriptInfo i)) return i;
            // Lifecycle and mouse messages take only the no-parameter overload here, so one with a
            // parameter is silently never called; Unity reports it as a script error.
            i = new ScriptInfo
            {
                Awake = Find(t, "Awake")[0], OnEnable = Find(t, "OnEnable")[0], Start = Find(t, "Start")[0],
                FixedUpdate = Find(t, "FixedUpdate")[0], Update = Find(t, "Update")[0], LateUpdate = Find(t, "LateUpdate")[0],
                OnGUI = Find(t, "OnGUI")[0], OnDisable = Find(t, "OnDisable")[0], OnDestroy = Find(t, "OnDestroy")[0],
                OnMouseDown = Find(t, "OnMouseDown")[0], OnMouseOver = Find(t, "OnMouseOver")[0], OnMouseUp = Find(t, "OnMouseUp")[0],
                OnMouseDrag = Find(t, "OnMouseDrag")[0], OnMouseEnter = Find(t, "OnMouseEnter")[0], OnMouseExit = Find(t, "OnMouseExit")[0],
            };
            if (i.OnMouseDown != null || i.OnMouseOver != null || i.OnMouseUp != null || i.OnMouseDrag != null
                || i.OnMouseEnter != null || i.OnMouseExit != null) anyMouse = true;
            return infos[t] = i;
        }

        // [0]: the method without parameters, [1]: the one with one parameter (the most derived of each), any access level.
        public static Msg[] Find(Type type, string name)
        {
            if (found.TryGetValue((type, name), out Msg[] r)) return r;
            r = new Msg[2];
            const BindingFlags flags = BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
            for (Type t = type; t != null && t.Assembly != World.EngineAsm; t = t.BaseType)
                foreach (MethodInfo m in t.GetMethods(flags))
                {
                    if (m.Name != name || m.IsGenericMethodDefinition) continue;
                    int n = m.GetParameters().Length;
                    if (n < 2 && r[n] == null) r[n] = new Msg(m);
                }
            return found[(type, name)] = r;
        }
    }
}
