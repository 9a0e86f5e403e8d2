// Stands in for Unity's MonoBehaviour and its coroutines (nested routines, waits in scaled game time).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, isOn, started;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            // A null routine only logs an error and returns null here, whereas Unity throws a
            // NullReferenceException with the message "routine is null".
            if (routine == null) { Debug.LogError("Coroutine couldn't be started: routine is null"); return null; }
            if (!gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
                return null;
            }
            return Coroutines.Start(this, routine);
        }

        public Coroutine StartCoroutine(string methodName)
        {
            MethodInfo m = Engine.FindMethod(GetType(), methodName, 0);
            if (m == null || !typeof(IEnumerator).IsAssignableFrom(m.ReturnType))
            {
                Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
                return null;
            }
            IEnumerator routine;
            try { routine = (IEnumerator)m.Invoke(this, null); }
            catch (TargetInvocationException e) { Engine.Report(e.InnerException); return null; }
            return StartCoroutine(routine);
        }

        public void StopAllCoroutines() { Coroutines.StopAll(this); }
    }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal bool finished, stopped;
        internal Coroutine waitingFor;
        internal int readyFrame;
        internal double readyTime;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            stack.Push(routine);
        }
    }

    // Runs every live coroutine; the frame loop calls Resume once a frame.
    static class Coroutines
    {
        internal static readonly List<Coroutine> running = new List<Coroutine>();

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine)
        {
            var co = new Coroutine(owner, routine);
            running.Add(co);
            Step(co);
            return co;
        }

        // Runs the routine up to its next wait; a finished nested routine hands control back to its caller.
        static void Step(Coroutine co)
        {
            while (true)
            {
                if (co.stopped) return;
                IEnumerator top = co.stack.Peek();
                bool moved;
                try { moved = top.MoveNext(); }
                catch (Exception e) { Engine.Report(e); Finish(co); return; }
                if (co.stopped) return;
                if (!moved)
                {
                    co.stack.Pop();
                    if (co.stack.Count == 0) { Finish(co); return; }
                    continue;
                }
                object y = top.Current;
                if (y is IEnumerator nested) { co.stack.Push(nested); continue; }
                if (y is Coroutine other)
                {
                    if (other.finished) continue;
                    co.waitingFor = other;
                    return;
                }
                co.readyFrame = Engine.frameCount + 1;
                co.readyTime = y is WaitForSeconds w ? Time.now + w.seconds : 0;
                return;
            }
        }

        static void Finish(Coroutine co)
        {
            co.finished = true;
            foreach (var waiter in running.ToArray())
                if (waiter.waitingFor == co && !waiter.finished)
                {
                    waiter.waitingFor = null;
                    Step(waiter);
                }
        }

        internal static void Resume()
        {
            foreach (var co in running.ToArray())
            {
                if (co.finished) continue;
                if (co.waitingFor != null)
                {
                    if (!co.waitingFor.finished) continue;
                    co.waitingFor = null;
                }
                else if (Engine.frameCount < co.readyFrame || Time.now < co.readyTime - 1e-6) continue;
                Step(co);
            }
            running.RemoveAll(c => c.finished);
        }

        internal static void StopAll(MonoBehaviour owner)
        {
            foreach (var co in running)
                if (ReferenceEquals(co.owner, owner)) co.stopped = co.finished = true;
        }
    }
}
