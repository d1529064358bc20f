// Stand-in for the Unity engine (UnityEngine): Java bridge objects that log their calls into EngineHost.AndroidCalls.
using System.Linq;

namespace UnityEngine
{
    // There is no Java runtime: each call is recorded; object results are new bridge objects named after the call,
    // string results are the qualified member name, other results are default values.
    public class AndroidJavaObject
    {
        internal readonly string className;

        internal AndroidJavaObject(string className, bool silent) { this.className = className; }

        public AndroidJavaObject(string className, params object[] args)
        {
            this.className = className;
            EngineHost.AndroidCalls.Add("new " + className + "(" + Args(args) + ")");
        }

        static string Args(object[] args) =>
            string.Join(", ", (args ?? new object[0]).Select(a => a is AndroidJavaObject o ? o.className : a == null ? "null" : a.ToString()));

        static T Result<T>(string what)
        {
            if (typeof(T) == typeof(AndroidJavaObject))
                return (T)(object)new AndroidJavaObject(what, false);
            if (typeof(T) == typeof(string)) return (T)(object)what;
            return default;
        }

        string Log(string method, object[] args)
        {
            string entry = className + "." + method + "(" + Args(args) + ")";
            EngineHost.AndroidCalls.Add(entry);
            return entry;
        }

        public void Call(string methodName, params object[] args) => Log(methodName, args);
        public T Call<T>(string methodName, params object[] args) => Result<T>(Log(methodName, args));
        public T CallStatic<T>(string methodName, params object[] args) => Result<T>(Log(methodName, args));

        public T GetStatic<T>(string fieldName)
        {
            string entry = className + "." + fieldName;
            EngineHost.AndroidCalls.Add(entry);
            return Result<T>(entry);
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className, false) { }
    }
}
