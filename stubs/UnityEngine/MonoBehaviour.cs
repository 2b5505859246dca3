// Stand-in for the Unity engine: MonoBehaviour (coroutines, Invoke, messages) and the yield instructions.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        internal bool m_Awoken, m_Started, m_StartPending, m_OnEnableCalled;
        internal readonly List<Coroutine> m_Coroutines = new List<Coroutine>();

        public bool useGUILayout { get; set; } = true;
        /// <summary>
        /// Only stored here, while Unity uses it to run the script in the editor outside play mode.
        /// </summary>
        public bool runInEditMode { get; set; }
        public static void print(object message) => Debug.Log(message);

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine == null) throw new NullReferenceException("routine is null");
            if (m_Destroyed || !gameObject.activeInHierarchy)
            {
                Debug.LogError($"Coroutine couldn't be started because the the game object '{name}' is inactive!");
                return null;
            }
            var c = new Coroutine(this, routine);
            m_Coroutines.Add(c);
            Coroutines.Start(c);
            return c;
        }
        public Coroutine StartCoroutine(string methodName) => StartCoroutine(methodName, null);
        public Coroutine StartCoroutine(string methodName, object value)
        {
            var e = Messages.InvokeForResult(this, methodName, value) as IEnumerator;
            if (e == null) { Debug.LogError($"Coroutine '{methodName}' couldn't be started!"); return null; }
            var c = StartCoroutine(e);
            if (c != null) c.m_MethodName = methodName;
            return c;
        }
        [Obsolete] public Coroutine StartCoroutine_Auto(IEnumerator routine) => StartCoroutine(routine);
        public void StopCoroutine(IEnumerator routine) { foreach (var c in m_Coroutines.ToArray()) if (c.m_Root == routine) c.Stop(); }
        public void StopCoroutine(Coroutine routine) { routine?.Stop(); }
        public void StopCoroutine(string methodName) { foreach (var c in m_Coroutines.ToArray()) if (c.m_MethodName == methodName) c.Stop(); }
        public void StopAllCoroutines() { foreach (var c in m_Coroutines.ToArray()) c.Stop(); }

        public void Invoke(string methodName, float time) => Invokes.Add(this, methodName, time, -1f);
        /// <summary>
        /// A repeatRate of zero or less makes the call fire once here, while Unity throws a
        /// UnityException when repeatRate is not above 0.00001.
        /// </summary>
        public void InvokeRepeating(string methodName, float time, float repeatRate) => Invokes.Add(this, methodName, time, repeatRate);
        public void CancelInvoke() => Invokes.Cancel(this, null);
        public void CancelInvoke(string methodName) => Invokes.Cancel(this, methodName);
        public bool IsInvoking() => Invokes.IsInvoking(this, null);
        public bool IsInvoking(string methodName) => Invokes.IsInvoking(this, methodName);
    }

    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour m_Owner;
        internal readonly IEnumerator m_Root;
        internal readonly Stack<IEnumerator> m_Stack = new Stack<IEnumerator>();
        internal string m_MethodName;
        internal bool m_Done;
        internal object m_Wait;
        internal int m_WaitFrame;
        internal float m_WaitUntil;
        internal Coroutine(MonoBehaviour owner, IEnumerator root) { m_Owner = owner; m_Root = root; m_Stack.Push(root); }
        internal void Stop()
        {
            if (m_Done) return;
            m_Done = true;
            m_Owner?.m_Coroutines.Remove(this);
        }
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float m_Seconds;
        public WaitForSeconds(float seconds) { m_Seconds = seconds; }
    }
    public sealed class WaitForEndOfFrame : YieldInstruction { }
    public sealed class WaitForFixedUpdate : YieldInstruction { }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current => null;
        public bool MoveNext() => keepWaiting;
        public virtual void Reset() { }
    }
    public class WaitForSecondsRealtime : CustomYieldInstruction
    {
        float m_Until;
        public float waitTime { get; set; }
        public WaitForSecondsRealtime(float time) { waitTime = time; m_Until = Time.realtimeSinceStartup + time; }
        public override bool keepWaiting => Time.realtimeSinceStartup < m_Until;
    }
    public sealed class WaitUntil : CustomYieldInstruction
    {
        readonly Func<bool> m_Predicate;
        public WaitUntil(Func<bool> predicate) { m_Predicate = predicate; }
        public override bool keepWaiting => !m_Predicate();
    }
    public sealed class WaitWhile : CustomYieldInstruction
    {
        readonly Func<bool> m_Predicate;
        public WaitWhile(Func<bool> predicate) { m_Predicate = predicate; }
        public override bool keepWaiting => m_Predicate();
    }

    /// <summary>An operation that finishes over frames (scene loads, resource requests, web requests).</summary>
    public class AsyncOperation : YieldInstruction
    {
        internal Func<bool> m_IsDone;
        internal Func<float> m_Progress;
        bool m_Completed;
        Action<AsyncOperation> m_OnCompleted;
        public AsyncOperation() { }
        internal AsyncOperation(Func<bool> isDone, Func<float> progress = null)
        {
            m_IsDone = isDone; m_Progress = progress;
            Engine.PendingOperations.Add(this);
        }
        public virtual bool isDone => m_IsDone == null || m_IsDone();
        public virtual float progress => isDone ? 1f : m_Progress?.Invoke() ?? 0f;
        public int priority { get; set; }
        public virtual bool allowSceneActivation { get; set; } = true;
        public event Action<AsyncOperation> completed
        {
            add { if (m_Completed) value(this); else m_OnCompleted += value; }
            remove { m_OnCompleted -= value; }
        }
        /// <summary>Called each frame by the loop; raises completed once.</summary>
        internal bool Poll()
        {
            if (m_Completed || !isDone) return m_Completed;
            m_Completed = true;
            var cb = m_OnCompleted; m_OnCompleted = null;
            if (cb != null) try { cb(this); } catch (Exception e) { Debug.LogException(e); }
            return true;
        }
    }

    internal static class Coroutines
    {
        static readonly List<Coroutine> s_Running = new List<Coroutine>();
        internal static void Clear() => s_Running.Clear();

        internal static void Start(Coroutine c)
        {
            s_Running.Add(c);
            Step(c);
        }

        /// <summary>Runs the coroutine until its next wait.</summary>
        static void Step(Coroutine c)
        {
            c.m_Wait = null;
            while (!c.m_Done)
            {
                if (c.m_Owner != null && (c.m_Owner.m_Destroyed || !c.m_Owner.gameObject.activeInHierarchy)) { c.Stop(); return; }
                var top = c.m_Stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); c.Stop(); return; }
                if (!more)
                {
                    c.m_Stack.Pop();
                    if (c.m_Stack.Count == 0) { c.Stop(); return; }
                    continue;
                }
                object y = top.Current;
                switch (y)
                {
                    case IEnumerator inner:
                        c.m_Stack.Push(inner);
                        continue;
                    case WaitForSeconds w:
                        c.m_Wait = w; c.m_WaitUntil = Time.time + w.m_Seconds;
                        return;
                    case Coroutine other:
                        if (other.m_Done) continue;
                        c.m_Wait = other; return;
                    case AsyncOperation op:
                        if (op.isDone) { c.m_Wait = null; c.m_WaitFrame = Time.frameCount; return; }
                        c.m_Wait = op; return;
                    case WaitForEndOfFrame _:
                    case WaitForFixedUpdate _:
                        c.m_Wait = y; c.m_WaitFrame = Time.frameCount; return;
                    default:
                        c.m_Wait = null; c.m_WaitFrame = Time.frameCount; return;
                }
            }
        }

        /// <summary>Resumes the coroutines whose wait is over. phase: 0 after Update, 1 end of frame, 2 after FixedUpdate.</summary>
        internal static void Resume(int phase)
        {
            foreach (var c in s_Running.ToArray())
            {
                if (c.m_Done) continue;
                bool go;
                switch (c.m_Wait)
                {
                    case WaitForEndOfFrame _: go = phase == 1; break;
                    case WaitForFixedUpdate _: go = phase == 2; break;
                    case WaitForSeconds _: go = phase == 0 && Time.time >= c.m_WaitUntil; break;
                    case Coroutine other: go = phase == 0 && other.m_Done; break;
                    case AsyncOperation op: go = phase == 0 && op.isDone; break;
                    default: go = phase == 0 && Time.frameCount > c.m_WaitFrame; break;
                }
                if (go) Step(c);
            }
            s_Running.RemoveAll(c => c.m_Done);
        }
    }

    internal static class Invokes
    {
        class Entry { public MonoBehaviour target; public string method; public float time; public float rate; public bool cancelled; }
        static readonly List<Entry> s_Entries = new List<Entry>();
        internal static void Clear() => s_Entries.Clear();
        internal static void Add(MonoBehaviour mb, string method, float time, float rate)
            => s_Entries.Add(new Entry { target = mb, method = method, time = Time.time + Mathf.Max(0f, time), rate = rate });
        internal static void Cancel(MonoBehaviour mb, string method)
        {
            foreach (var e in s_Entries) if (e.target == mb && (method == null || e.method == method)) e.cancelled = true;
            s_Entries.RemoveAll(e => e.cancelled);
        }
        internal static bool IsInvoking(MonoBehaviour mb, string method)
        {
            foreach (var e in s_Entries) if (!e.cancelled && e.target == mb && (method == null || e.method == method)) return true;
            return false;
        }
        internal static void Run()
        {
            foreach (var e in s_Entries.ToArray())
            {
                if (e.cancelled) continue;
                if (e.target == null) { e.cancelled = true; continue; }
                if (Time.time < e.time) continue;
                if (e.rate > 0f) e.time += e.rate; else e.cancelled = true;
                if (e.target.gameObject.activeInHierarchy)
                    Messages.Send(e.target, e.method, null);
            }
            s_Entries.RemoveAll(e => e.cancelled);
        }
    }
}
