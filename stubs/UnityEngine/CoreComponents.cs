// Stand-in for the Unity engine (UnityEngine): Component, Behaviour and MonoBehaviour (Invoke, coroutines, print).
using System;
using System.Collections;

namespace UnityEngine
{
    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject?.transform;

        public override string name
        {
            get => gameObject != null ? gameObject.name : base.name;
            set { if (gameObject != null) gameObject.name = value; else base.name = value; }
        }

        public string tag { get => gameObject.tag; set => gameObject.tag = value; }

        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public Component GetComponent(Type type) => gameObject.GetComponent(type);
        public T[] GetComponents<T>() => gameObject.GetComponents<T>();
        public T GetComponentInChildren<T>(bool includeInactive = false) => gameObject.GetComponentInChildren<T>(includeInactive);
        public T GetComponentInParent<T>() => gameObject.GetComponentInParent<T>();
        /// <summary>
        /// This is a plain string comparison that accepts any tag, while Unity reports an error for
        /// a tag not defined in the project.
        /// </summary>
        public bool CompareTag(string t) => gameObject.tag == t;

        public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) =>
            gameObject.SendMessage(methodName, value, options);

        // Called after AddComponent and after Instantiate has copied the fields.
        internal virtual void OnAttached() { }
    }

    public class Behaviour : Component
    {
        internal bool isEnabled = true;

        public bool enabled
        {
            get => isEnabled;
            set { if (isEnabled == value) return; isEnabled = value; if (this is MonoBehaviour mb) World.EnabledChanged(mb); }
        }

        public bool isActiveAndEnabled => isEnabled && gameObject != null && gameObject.activeInHierarchy;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, enabledCalled, started;
        ScriptInfo info;
        internal ScriptInfo Info => info ??= ScriptInfo.Of(GetType());

        public static void print(object message) => Debug.Log(message);

        public void Invoke(string methodName, float time) => World.AddInvoke(this, methodName, time, 0);
        public void InvokeRepeating(string methodName, float time, float repeatRate) => World.AddInvoke(this, methodName, time, repeatRate);
        public void CancelInvoke(string methodName) => World.CancelInvoke(this, methodName);

        public Coroutine StartCoroutine(IEnumerator routine) => Coroutines.Start(this, routine, null);

        public Coroutine StartCoroutine(string methodName)
        {
            Msg m = ScriptInfo.Find(GetType(), methodName)[0];
            if (m == null || !typeof(IEnumerator).IsAssignableFrom(m.Method.ReturnType))
            {
                World.EngineError("Coroutine '" + methodName + "' couldn't be started!");
                return null;
            }
            var routine = (IEnumerator)World.Call(this, m, null, false);
            return routine == null ? null : Coroutines.Start(this, routine, methodName);
        }

        public void StopCoroutine(string methodName) => Coroutines.Stop(this, methodName);
    }
}
