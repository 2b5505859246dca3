// Stand-in for the Unity engine: UnityEngine.Events - UnityAction and UnityEvent with runtime listeners and the
// persistent listeners a view file wires (see Views.cs).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);
    public delegate void UnityAction<T0, T1, T2>(T0 arg0, T1 arg1, T2 arg2);
    public delegate void UnityAction<T0, T1, T2, T3>(T0 arg0, T1 arg1, T2 arg2, T3 arg3);

    public enum PersistentListenerMode { EventDefined = 0, Void = 1, Object = 2, Int = 3, Float = 4, String = 5, Bool = 6 }
    public enum UnityEventCallState { Off = 0, EditorAndRuntime = 1, RuntimeOnly = 2 }

    [Serializable]
    public class PersistentCall
    {
        public Object m_Target;
        public string m_MethodName;
        public string m_Argument;
        public bool m_HasArgument;
        internal void Invoke(object[] args)
        {
            if (m_Target == null) return;
            var type = m_Target.GetType();
            var methods = type.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).Where(m => m.Name == m_MethodName).ToArray();
            MethodInfo mi;
            object[] callArgs;
            if (m_HasArgument)
            {
                mi = methods.FirstOrDefault(m => m.GetParameters().Length == 1);
                callArgs = mi == null ? null : new[] { UnityEngine.Views.Parse(m_Argument, mi.GetParameters()[0].ParameterType, null, m_MethodName) };
            }
            else
            {
                mi = methods.FirstOrDefault(m => m.GetParameters().Length == args.Length) ?? methods.FirstOrDefault(m => m.GetParameters().Length == 0);
                callArgs = mi != null && mi.GetParameters().Length == args.Length ? args : new object[0];
            }
            if (mi == null) { Debug.LogError($"event listener {type.Name}.{m_MethodName} not found"); return; }
            try { mi.Invoke(m_Target, callArgs); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
        }
    }

    [Serializable]
    public abstract class UnityEventBase
    {
        public List<PersistentCall> m_PersistentCalls = new List<PersistentCall>();
        [NonSerialized] internal List<Delegate> m_Calls = new List<Delegate>();

        public int GetPersistentEventCount() => m_PersistentCalls.Count;
        public string GetPersistentMethodName(int index) => m_PersistentCalls[index].m_MethodName;
        public Object GetPersistentTarget(int index) => m_PersistentCalls[index].m_Target;
        /// <summary>
        /// This method is empty in this stub. The state is not kept, and InvokeAll calls every
        /// persistent listener, whereas Unity does not invoke a call set to Off.
        /// </summary>
        public void SetPersistentListenerState(int index, UnityEventCallState state) { }
        public void RemoveAllListeners() => m_Calls.Clear();

        /// <summary>"@path:[Type.]Method[(arg)]" from a view file.</summary>
        internal void AddViewListener(string spec, GameObject root)
        {
            int colon = spec.LastIndexOf(':');
            string path = spec.Substring(1, colon - 1), method = spec.Substring(colon + 1), arg = null;
            int paren = method.IndexOf('(');
            if (paren >= 0) { arg = method.Substring(paren + 1, method.Length - paren - 2); method = method.Substring(0, paren); }
            var go = Views.ResolvePath(root, path);
            Object target = go;
            int dot = method.LastIndexOf('.');
            if (dot >= 0)
            {
                var t = Engine.FindType(method.Substring(0, dot));
                method = method.Substring(dot + 1);
                if (go != null && t != null) target = go.GetComponent(t);
            }
            m_PersistentCalls.Add(new PersistentCall { m_Target = target, m_MethodName = method, m_Argument = arg, m_HasArgument = arg != null });
        }

        protected void InvokeAll(params object[] args)
        {
            foreach (var p in m_PersistentCalls.ToArray()) p.Invoke(args);
            foreach (var d in m_Calls.ToArray())
            {
                try { d.DynamicInvoke(args); }
                catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
            }
        }
        public override string ToString() => base.ToString() + " " + GetType().FullName;
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) => m_Calls.Add(call);
        public void RemoveListener(UnityAction call) => m_Calls.Remove(call);
        public void Invoke() => InvokeAll();
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) => m_Calls.Add(call);
        public void RemoveListener(UnityAction<T0> call) => m_Calls.Remove(call);
        public void Invoke(T0 arg0) => InvokeAll(arg0);
    }

    [Serializable]
    public class UnityEvent<T0, T1> : UnityEventBase
    {
        public void AddListener(UnityAction<T0, T1> call) => m_Calls.Add(call);
        public void RemoveListener(UnityAction<T0, T1> call) => m_Calls.Remove(call);
        public void Invoke(T0 arg0, T1 arg1) => InvokeAll(arg0, arg1);
    }

    [Serializable]
    public class UnityEvent<T0, T1, T2> : UnityEventBase
    {
        public void AddListener(UnityAction<T0, T1, T2> call) => m_Calls.Add(call);
        public void RemoveListener(UnityAction<T0, T1, T2> call) => m_Calls.Remove(call);
        public void Invoke(T0 arg0, T1 arg1, T2 arg2) => InvokeAll(arg0, arg1, arg2);
    }
}
