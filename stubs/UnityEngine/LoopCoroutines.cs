// Stand-in for the Unity engine (UnityEngine): coroutines and what they can wait for.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }
    public sealed class WaitForFixedUpdate : YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal enum Wait { Frame, Seconds, EndOfFrame, Fixed, Other }

        internal MonoBehaviour owner;
        internal string name;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal bool done;
        internal Wait wait;
        internal double until;
        internal int frame;
        internal object waitingOn;
    }

    internal static class Coroutines
    {
        internal static readonly List<Coroutine> all = new List<Coroutine>();

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine, string name)
        {
            if (routine == null) return null;
            if (owner.destroyed || owner.gameObject.prefab || !owner.gameObject.activeInHierarchy)
            {
                World.EngineError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var c = new Coroutine { owner = owner, name = name };
            c.stack.Push(routine);
            all.Add(c);
            Advance(c);
            return c;
        }

        internal static void Stop(MonoBehaviour owner, string name)
        {
            foreach (Coroutine c in all)
                if (c.owner == (object)owner && (name == null || c.name == name)) c.done = true;
        }

        // Runs the coroutine to its next yield and notes what it waits for.
        static void Advance(Coroutine c)
        {
            while (!c.done)
            {
                IEnumerator top = c.stack.Peek();
                bool moved;
                try { moved = top.MoveNext(); }
                catch (Exception e) { c.done = true; World.Report(e); return; }
                if (c.done) return;   // stopped by its own code
                if (!moved)
                {
                    c.stack.Pop();
                    if (c.stack.Count == 0) c.done = true;
                    continue;
                }
                object y = top.Current;
                if (y is IEnumerator nested) { c.stack.Push(nested); continue; }
                c.frame = Time.frameCount;
                c.waitingOn = y;
                switch (y)
                {
                    case WaitForSeconds w: c.wait = Coroutine.Wait.Seconds; c.until = World.time + w.seconds; break;
                    case WaitForEndOfFrame _: c.wait = Coroutine.Wait.EndOfFrame; break;
                    case WaitForFixedUpdate _: c.wait = Coroutine.Wait.Fixed; break;
                    case Coroutine _: case WWW _: case AsyncOperation _: c.wait = Coroutine.Wait.Other; break;
                    default: c.wait = Coroutine.Wait.Frame; break;
                }
                return;
            }
        }

        static bool Ready(Coroutine c)
        {
            bool later = Time.frameCount > c.frame;
            switch (c.wait)
            {
                case Coroutine.Wait.Frame: return later;
                case Coroutine.Wait.Seconds: return later && World.time >= c.until - 1e-7;
                case Coroutine.Wait.Other:
                    return later && (c.waitingOn is Coroutine o ? o.done : c.waitingOn is WWW w ? w.isDone : ((AsyncOperation)c.waitingOn).isDone);
                default: return false;
            }
        }

        // Resumes the coroutines waiting for this point of the frame: normal waits, end of frame or a fixed step.
        internal static void Resume(Coroutine.Wait? point)
        {
            int n = all.Count;
            for (int i = 0; i < n; i++)
            {
                Coroutine c = all[i];
                if (c.done) continue;
                if (c.owner.destroyed) { c.done = true; continue; }
                bool due = point == null ? Ready(c) : c.wait == point.Value;
                if (due) Advance(c);
            }
            all.RemoveAll(c => c.done);
        }
    }
}
