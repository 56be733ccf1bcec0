// Stand-in for UnityEngine.MonoBehaviour: script lifecycle state, coroutines and Invoke timers.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started, enabledState;
        internal readonly List<Coroutine> coroutines = new List<Coroutine>();

        public static void print(object message) { Debug.Log(message); }

        // ---- coroutines ----
        public Coroutine StartCoroutine(IEnumerator routine) { return StartCoroutineNamed(routine, null); }
        public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }
        public Coroutine StartCoroutine(string methodName, object value)
        {
            MethodInfo m = Messages.Find(GetType(), methodName, value == null ? 0 : 1);
            if (m == null || !typeof(IEnumerator).IsAssignableFrom(m.ReturnType))
            {
                Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
                return null;
            }
            IEnumerator e;
            try { e = (IEnumerator)m.Invoke(this, m.GetParameters().Length == 0 ? null : new object[] { value }); }
            catch (TargetInvocationException ex) { Engine.ReportException(ex.InnerException ?? ex); return null; }
            return StartCoroutineNamed(e, methodName);
        }

        Coroutine StartCoroutineNamed(IEnumerator routine, string methodName)
        {
            if (routine == null) throw new NullReferenceException("routine is null");
            if (destroyed || go == null || !go.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return null;
            }
            Coroutine c = new Coroutine(this, routine, methodName);
            coroutines.Add(c);
            Engine.AddCoroutine(c);
            c.Advance();
            return c;
        }

        public void StopCoroutine(IEnumerator routine)
        {
            foreach (Coroutine c in coroutines.ToArray()) if (c.root == routine) c.Stop();
        }
        public void StopCoroutine(Coroutine routine) { if (routine != null && routine.owner == this) routine.Stop(); }
        public void StopCoroutine(string methodName)
        {
            foreach (Coroutine c in coroutines.ToArray()) if (c.methodName == methodName) c.Stop();
        }
        public void StopAllCoroutines() { foreach (Coroutine c in coroutines.ToArray()) c.Stop(); }

        // ---- Invoke ----
        public void Invoke(string methodName, float time) { Engine.AddInvoke(this, methodName, time, -1f); }
        public void InvokeRepeating(string methodName, float time, float repeatRate) { Engine.AddInvoke(this, methodName, time, repeatRate); }
        public void CancelInvoke() { Engine.CancelInvokes(this, null); }
        public void CancelInvoke(string methodName) { Engine.CancelInvokes(this, methodName); }
        public bool IsInvoking() { return Engine.IsInvoking(this, null); }
        public bool IsInvoking(string methodName) { return Engine.IsInvoking(this, methodName); }
    }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }
    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current { get { return null; } }
        public bool MoveNext() { return keepWaiting; }
        public virtual void Reset() { }
    }

    public class WaitForSecondsRealtime : CustomYieldInstruction
    {
        float until;
        /// <summary>
        /// The deadline is fixed here at construction, so the wait counts from creation and a
        /// reused instance does not restart; Unity's version starts timing at the first keepWaiting
        /// check and resets after finishing.
        /// </summary>
        public WaitForSecondsRealtime(float time) { until = Time.realtimeSinceStartup + time; }
        public override bool keepWaiting { get { return Time.realtimeSinceStartup < until; } }
    }
    // A running coroutine: a stack of enumerators (nested IEnumerators run inside their parent).
    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner;
        internal readonly IEnumerator root;
        internal readonly string methodName;
        readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal bool done;
        // what the coroutine waits for
        enum Wait { None, NextFrame, ScaledTime, EndOfFrame, Routine, Custom }
        Wait wait;
        int waitFrame;
        float waitUntil;
        Coroutine waitRoutine;
        CustomYieldInstruction waitCustom;
        readonly List<Coroutine> waiters = new List<Coroutine>();

        internal Coroutine(MonoBehaviour owner, IEnumerator root, string methodName)
        {
            this.owner = owner; this.root = root; this.methodName = methodName;
            stack.Push(root);
        }

        internal void Stop()
        {
            if (done) return;
            done = true;
            stack.Clear();
            owner.coroutines.Remove(this);
        }

        // Whether the coroutine may run now (phase: false = after Update, true = end of frame).
        internal bool Ready(bool endOfFrame)
        {
            if (done) return false;
            switch (wait)
            {
                case Wait.None: return true;
                case Wait.NextFrame: return !endOfFrame && Time.frameCount > waitFrame;
                case Wait.ScaledTime: return !endOfFrame && Time.time >= waitUntil - 1e-5f;
                case Wait.EndOfFrame: return endOfFrame;
                case Wait.Routine: return !endOfFrame && (waitRoutine.done || waitRoutine.owner.destroyed);
                case Wait.Custom:
                    if (endOfFrame) return false;
                    try { return !waitCustom.keepWaiting; }
                    catch (Exception ex) { Engine.ReportException(ex); Stop(); return false; }
            }
            return false;
        }

        // a coroutine that ends resumes, in the same frame, the coroutines that yielded it
        void Finish()
        {
            Stop();
            Coroutine[] w = waiters.ToArray();
            waiters.Clear();
            foreach (Coroutine c in w) if (!c.done && c.wait == Wait.Routine && c.waitRoutine == this) c.Advance();
        }

        internal void Advance()
        {
            wait = Wait.None;
            while (!done)
            {
                if (owner.destroyed || owner.go == null || !owner.go.activeInHierarchy) { Stop(); return; }
                IEnumerator top = stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception ex) { Engine.ReportException(ex); Stop(); return; }
                if (done) return;
                if (!more)
                {
                    stack.Pop();
                    if (stack.Count == 0) { Finish(); return; }
                    continue;
                }
                object y = top.Current;
                if (y == null) { wait = Wait.NextFrame; waitFrame = Time.frameCount; return; }
                if (y is WaitForSeconds) { wait = Wait.ScaledTime; waitUntil = Time.time + ((WaitForSeconds)y).seconds; return; }
                if (y is WaitForEndOfFrame) { wait = Wait.EndOfFrame; return; }
                if (y is Coroutine)
                {
                    waitRoutine = (Coroutine)y;
                    if (waitRoutine.done) { wait = Wait.NextFrame; waitFrame = Time.frameCount; }
                    else { wait = Wait.Routine; waitRoutine.waiters.Add(this); }
                    return;
                }
                if (y is CustomYieldInstruction) { wait = Wait.Custom; waitCustom = (CustomYieldInstruction)y; return; }
                if (y is IEnumerator) { stack.Push((IEnumerator)y); continue; }
                // any other value (numbers, AsyncOperation that is done...): wait one frame
                wait = Wait.NextFrame; waitFrame = Time.frameCount; return;
            }
        }
    }
}
