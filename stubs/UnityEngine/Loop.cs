// Stand-in for the Unity engine (UnityEngine): the object registry, lifecycle, Invoke, destroys, scene loads and the player loop.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    internal static class World
    {
        internal static readonly Assembly EngineAsm = typeof(Object).Assembly;
        internal static readonly List<GameObject> objects = new List<GameObject>();   // creation order
        internal static bool building;   // a scene builder runs: Awake/OnEnable wait
        internal static double time, fixedAccumulator;
        /// <summary>
        /// A fixed portrait size stands in for the screen here, while Unity reads the size of the
        /// real display or window.
        /// </summary>
        internal static int screenWidth = 1080, screenHeight = 1920;

        internal static readonly List<(string name, Action build)> scenes = new List<(string, Action)>();
        internal static Scene activeScene = new Scene("", -1);
        internal static int pendingLoad = -1;
        internal static readonly List<AsyncOperation> pendingOps = new List<AsyncOperation>();

        sealed class Invocation { public MonoBehaviour target; public string method; public double due, repeat; public bool cancelled; }
        static readonly List<Invocation> invokes = new List<Invocation>();
        static readonly List<(Object obj, double due)> destroys = new List<(Object, double)>();
        static GameObject hover, pressed;

        // ---- errors ----

        internal static void Report(Exception e)
        {
            EngineHost.Errors.Add(e);
            Console.Error.WriteLine(e.GetType().FullName + ": " + e.Message + Environment.NewLine + e.StackTrace);
        }

        internal static void EngineError(string message)
        {
            EngineHost.Errors.Add(new InvalidOperationException(message));
            Console.Error.WriteLine("Error: " + message);
        }

        // ---- calling scripts ----

        internal static object Call(MonoBehaviour mb, Msg m, object arg, bool coroutine = true)
        {
            if (m == null) return null;
            try
            {
                object r = m.Method.Invoke(mb, BindingFlags.DoNotWrapExceptions, null, m.Params == 0 ? null : new[] { arg }, null);
                if (coroutine && r is System.Collections.IEnumerator e) Coroutines.Start(mb, e, m.Method.Name);
                return r;
            }
            catch (Exception e) { Report(e); return null; }
        }

        // SendMessage: every script on the object; true if one had the method.
        internal static bool Send(GameObject go, string name, object arg)
        {
            if (go.destroyed || go.prefab || !go.activeInHierarchy) return false;
            bool received = false;
            List<Component> cs = go.components;
            for (int i = 0; i < cs.Count; i++)
            {
                if (!(cs[i] is MonoBehaviour mb) || mb.destroyed) continue;
                Msg[] ms = ScriptInfo.Find(mb.GetType(), name);
                Msg m = arg != null && ms[1] != null && ms[1].ParamType.IsInstanceOfType(arg) ? ms[1] : ms[0] ?? (arg == null ? ms[1] : null);
                if (m == null) continue;
                Call(mb, m, arg);
                received = true;
            }
            return received;
        }

        static void Send(GameObject go, Func<ScriptInfo, Msg> pick)
        {
            if (go.destroyed || !go.activeInHierarchy) return;
            List<Component> cs = go.components;
            for (int i = 0; i < cs.Count; i++)
                if (cs[i] is MonoBehaviour mb && !mb.destroyed) Call(mb, pick(mb.Info), null);
        }

        // ---- registry ----

        internal static bool InScene(GameObject go) => !go.destroyed && !go.prefab;

        internal static IEnumerable<GameObject> Live()
        {
            for (int i = 0; i < objects.Count; i++)
            {
                GameObject go = objects[i];
                if (InScene(go) && go.activeInHierarchy) yield return go;
            }
        }

        internal static List<Object> FindObjects(Type type, bool first)
        {
            var l = new List<Object>();
            foreach (GameObject go in Live())
            {
                if (type.IsInstanceOfType(go)) l.Add(go);
                foreach (Component c in go.components) if (type.IsInstanceOfType(c)) l.Add(c);
                if (first && l.Count > 0) break;
            }
            return l;
        }

        internal static void SetFlags(GameObject go, bool prefab, bool ddol)
        {
            go.prefab = prefab;
            go.ddol = ddol;
            foreach (Transform c in go.transform.children) SetFlags(c.gameObject, prefab, ddol);
        }

        // ---- lifecycle ----

        internal static void Wake(MonoBehaviour mb)
        {
            if (mb.destroyed) return;
            if (!mb.awoken) { mb.awoken = true; Call(mb, mb.Info.Awake, null); }
            if (mb.isEnabled && !mb.enabledCalled && !mb.destroyed && mb.gameObject.activeInHierarchy)
            {
                mb.enabledCalled = true;
                Call(mb, mb.Info.OnEnable, null);
            }
        }

        static void WakeTree(GameObject go)
        {
            if (!InScene(go) || !go.activeInHierarchy) return;
            List<Component> cs = go.components;
            for (int i = 0; i < cs.Count; i++)
            {
                if (cs[i] is MonoBehaviour mb) Wake(mb);
                if (!go.activeInHierarchy) return;
            }
            Transform t = go.transform;
            for (int i = 0; i < t.children.Count; i++) WakeTree(t.children[i].gameObject);
        }

        static void SleepTree(GameObject go, bool top)
        {
            if (!top && !go.active) return;
            foreach (Component c in go.components.ToArray())
            {
                if (!(c is MonoBehaviour mb)) continue;
                Coroutines.Stop(mb, null);
                if (mb.enabledCalled) { mb.enabledCalled = false; Call(mb, mb.Info.OnDisable, null); }
            }
            foreach (Transform c in go.transform.children.ToArray()) SleepTree(c.gameObject, false);
        }

        internal static void ComponentAdded(Component c)
        {
            c.OnAttached();
            if (c is MonoBehaviour mb && !building && InScene(c.gameObject) && c.gameObject.activeInHierarchy) Wake(mb);
        }

        internal static void WakeCopy(GameObject copy)
        {
            if (!building) WakeTree(copy);
        }

        internal static void ActiveChanged(GameObject go, bool nowActive)
        {
            if (!InScene(go)) return;
            if (!nowActive) SleepTree(go, true);
            else if (!building) WakeTree(go);
        }

        internal static void EnabledChanged(MonoBehaviour mb)
        {
            GameObject go = mb.gameObject;
            if (go == null || mb.destroyed || !InScene(go) || !mb.awoken || !go.activeInHierarchy) return;
            if (mb.isEnabled && !mb.enabledCalled) { mb.enabledCalled = true; Call(mb, mb.Info.OnEnable, null); }
            else if (!mb.isEnabled && mb.enabledCalled) { mb.enabledCalled = false; Call(mb, mb.Info.OnDisable, null); }
        }

        // ---- Invoke ----

        internal static void AddInvoke(MonoBehaviour mb, string method, float delay, float repeat) =>
            invokes.Add(new Invocation { target = mb, method = method, due = time + delay, repeat = repeat });

        internal static void CancelInvoke(MonoBehaviour mb, string method)
        {
            foreach (Invocation v in invokes)
                if (v.target == (object)mb && (method == null || v.method == method)) v.cancelled = true;
        }

        static void RunInvokes()
        {
            int n = invokes.Count;
            for (int i = 0; i < n; i++)
            {
                Invocation v = invokes[i];
                for (int guard = 0; guard < 1000 && !v.cancelled && time >= v.due - 1e-7; guard++)
                {
                    if (v.target.destroyed) { v.cancelled = true; break; }
                    if (v.repeat > 0) v.due += v.repeat; else v.cancelled = true;
                    Msg m = ScriptInfo.Find(v.target.GetType(), v.method)[0];
                    if (m == null)
                    {
                        EngineError("Trying to Invoke method: " + v.target.GetType().Name + "." + v.method + " couldn't be called.");
                        v.cancelled = true;
                        break;
                    }
                    Call(v.target, m, null, false);
                }
            }
            invokes.RemoveAll(v => v.cancelled);
        }

        // ---- Destroy ----

        internal static void Destroy(Object obj, float t)
        {
            if (obj is null || obj.destroyed) return;
            GameObject go = obj as GameObject ?? (obj as Component)?.gameObject;
            if (go != null && go.prefab) { EngineError("Destroying assets is not permitted to avoid data loss."); return; }
            destroys.Add((obj, time + Math.Max(0f, t)));
        }

        internal static void RunDestroys()
        {
            for (int round = 0; round < 100; round++)
            {
                var due = new List<Object>();
                destroys.RemoveAll(d => { if (d.due > time + 1e-7) return false; due.Add(d.obj); return true; });
                if (due.Count == 0) break;
                foreach (Object o in due) DestroyNow(o);
            }
            objects.RemoveAll(g => g.destroyed);
        }

        static void Collect(GameObject go, List<GameObject> into)
        {
            into.Add(go);
            foreach (Transform c in go.transform.children) Collect(c.gameObject, into);
        }

        // OnDisable and OnDestroy are called, then the object and its children equal null.
        internal static void DestroyNow(Object o)
        {
            if (o is null || o.destroyed) return;
            if (o is GameObject go)
            {
                var tree = new List<GameObject>();
                Collect(go, tree);
                foreach (GameObject g in tree)
                    foreach (Component c in g.components.ToArray())
                        if (c is MonoBehaviour mb && mb.enabledCalled) { mb.enabledCalled = false; Call(mb, mb.Info.OnDisable, null); }
                foreach (GameObject g in tree)
                    foreach (Component c in g.components.ToArray())
                        if (c is MonoBehaviour mb && mb.awoken && !mb.destroyed) Call(mb, mb.Info.OnDestroy, null);
                foreach (GameObject g in tree)
                {
                    g.destroyed = true;
                    foreach (Component c in g.components) { c.destroyed = true; if (c is MonoBehaviour mb) Coroutines.Stop(mb, null); }
                }
                Transform t = go.transform;
                t.parentT?.children.Remove(t);
                t.parentT = null;
            }
            else if (o is Component comp)
            {
                if (comp is Transform) { EngineError("Can't destroy Transform component of '" + comp.name + "'."); return; }
                if (comp is MonoBehaviour mb)
                {
                    if (mb.enabledCalled) { mb.enabledCalled = false; Call(mb, mb.Info.OnDisable, null); }
                    if (mb.awoken) Call(mb, mb.Info.OnDestroy, null);
                    Coroutines.Stop(mb, null);
                }
                comp.destroyed = true;
                comp.gameObject.components.Remove(comp);
            }
            else o.destroyed = true;
        }

        // ---- scenes ----

        internal static int SceneIndex(string name) => scenes.FindIndex(s => s.name == name);

        internal static void RequestLoad(int index, AsyncOperation op)
        {
            if (index < 0 || index >= scenes.Count)
            {
                EngineError("Scene with build index " + index + " couldn't be loaded because it has not been added to the build settings.");
                return;
            }
            pendingLoad = index;
            if (op != null) pendingOps.Add(op);
        }

        // Destroys all but DontDestroyOnLoad objects and prefabs, builds the scene, then runs Awake/OnEnable in creation order.
        internal static void LoadNow(int index)
        {
            pendingLoad = -1;
            foreach (GameObject go in objects.ToArray())
                if (InScene(go) && !go.ddol && go.transform.parentT is null) DestroyNow(go);
            objects.RemoveAll(g => g.destroyed);
            activeScene = new Scene(scenes[index].name, index);
            building = true;
            try { scenes[index].build(); }
            catch (Exception e) { Report(e); }
            finally { building = false; }
            for (int i = 0; i < objects.Count; i++)
            {
                GameObject go = objects[i];
                if (!InScene(go)) continue;
                for (int j = 0; j < go.components.Count && go.activeInHierarchy; j++)
                    if (go.components[j] is MonoBehaviour mb) Wake(mb);
            }
            foreach (AsyncOperation op in pendingOps) op.Finish();
            pendingOps.Clear();
            RunDestroys();
        }

        // ---- the player loop ----

        static void ForEachScript(Func<ScriptInfo, Msg> pick)
        {
            for (int i = 0; i < objects.Count; i++)
            {
                GameObject go = objects[i];
                if (!InScene(go) || !go.activeInHierarchy) continue;
                List<Component> cs = go.components;
                for (int j = 0; j < cs.Count; j++)
                {
                    if (!(cs[j] is MonoBehaviour mb) || !mb.started || !mb.enabledCalled || mb.destroyed) continue;
                    Msg m = pick(mb.Info);
                    if (m != null) Call(mb, m, null);
                    if (!go.activeInHierarchy) break;
                }
            }
        }

        static void RunStarts()
        {
            for (int round = 0; round < 20; round++)
            {
                bool any = false;
                for (int i = 0; i < objects.Count; i++)
                {
                    GameObject go = objects[i];
                    if (!InScene(go) || !go.activeInHierarchy) continue;
                    List<Component> cs = go.components;
                    for (int j = 0; j < cs.Count; j++)
                    {
                        if (!(cs[j] is MonoBehaviour mb) || mb.started || !mb.enabledCalled || mb.destroyed) continue;
                        mb.started = true;
                        any = true;
                        Call(mb, mb.Info.Start, null);
                        if (!go.activeInHierarchy) break;
                    }
                }
                if (!any) break;
            }
        }

        static void RunMouse()
        {
            if (!ScriptInfo.anyMouse) return;
            GameObject over = null;
            Camera cam = Camera.main;
            if (cam != null)
            {
                Vector3 w = cam.ScreenToWorldPoint(Input.mousePosition);
                // Only 2D colliders are hit-tested here; Unity also raises the OnMouse messages
                // for objects with 3D colliders.
                Collider2D col = Physics2D.OverlapPoint(new Vector2(w.x, w.y));
                if (col != null) over = col.gameObject;
            }
            if (!ReferenceEquals(hover, over))
            {
                if (hover != null) Send(hover, i => i.OnMouseExit);
                if (over != null) Send(over, i => i.OnMouseEnter);
                hover = over;
            }
            if (over != null) Send(over, i => i.OnMouseOver);
            if (over != null && Input.GetMouseButtonDown(0)) { pressed = over; Send(over, i => i.OnMouseDown); }
            else if (pressed != null && Input.GetMouseButton(0)) Send(pressed, i => i.OnMouseDrag);
            // Only OnMouseUp is sent on release; Unity also sends OnMouseUpAsButton when the
            // button comes up over the same object it went down on.
            if (pressed != null && Input.GetMouseButtonUp(0)) { Send(pressed, i => i.OnMouseUp); pressed = null; }
        }

        internal static void Frame(float dt)
        {
            Time.frameCount++;
            Time.unscaledDeltaTime = dt;
            Time.deltaTime = dt * Time.timeScale;
            time += Time.deltaTime;
            Input.BeginFrame();

            RunStarts();
            fixedAccumulator += Time.deltaTime;
            float step = Time.fixedDeltaTime;
            // No maximum delta time applies here, so one long frame runs as many fixed steps as
            // the accumulated time needs; Unity limits this catch-up with Time.maximumDeltaTime.
            while (step > 0 && fixedAccumulator >= step - 1e-6)
            {
                fixedAccumulator -= step;
                Time.deltaTime = step;
                ForEachScript(i => i.FixedUpdate);
                Physics2D.Simulate(step);
                Coroutines.Resume(Coroutine.Wait.Fixed);
            }
            Time.deltaTime = dt * Time.timeScale;
            RunMouse();
            ForEachScript(i => i.Update);
            RunInvokes();
            Coroutines.Resume(null);
            ForEachScript(i => i.LateUpdate);
            UI.GridLayoutGroup.LayoutScene();
            // OnGUI runs once per frame here with no event; Unity calls it once for each GUI
            // event, so at least twice per frame for layout and repaint.
            ForEachScript(i => i.OnGUI);
            Coroutines.Resume(Coroutine.Wait.EndOfFrame);
            RunDestroys();
            if (pendingLoad >= 0) LoadNow(pendingLoad);
            Input.EndFrame();
        }

        internal static void Reset()
        {
            foreach (GameObject go in objects)
            {
                go.destroyed = true;
                foreach (Component c in go.components) c.destroyed = true;
            }
            objects.Clear();
            scenes.Clear();
            activeScene = new Scene("", -1);
            pendingLoad = -1;
            pendingOps.Clear();
            invokes.Clear();
            destroys.Clear();
            Coroutines.all.Clear();
            hover = pressed = null;
            building = false;
            time = fixedAccumulator = 0;
            Time.ResetHost();
            Input.ResetHost();
            screenWidth = 1080;
            screenHeight = 1920;
            PlayerPrefs.DeleteAll();
        }
    }
}
