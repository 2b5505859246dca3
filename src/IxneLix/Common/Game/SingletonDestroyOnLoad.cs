using System.Collections.Generic;
using UnityEngine;

namespace IxneLix.Common.Game
{
    /// <summary>
    /// A singleton that lives as long as the scene it was made in: a binder object in that scene hosts its coroutines,
    /// and when the scene unloads every such singleton gets OnDestroy and is dropped.
    /// </summary>
    public class SingletonDestroyOnLoad<T> : ISingletonDestroyOnLoad where T : class, new()
    {
        private static T s_Instance;
        private SingletonBinder m_Binder;

        public static T Inst
        {
            get
            {
                if (s_Instance == null)
                {
                    s_Instance = new T();
                    SingletonBinder.Track((ISingletonDestroyOnLoad)s_Instance, () => s_Instance = null);
                }
                return s_Instance;
            }
        }

        public static bool IsNull
        {
            get { return s_Instance == null; }
        }

        public MonoBehaviour Binder
        {
            get
            {
                if (m_Binder == null)
                    m_Binder = SingletonBinder.Current;
                return m_Binder;
            }
        }

        public void ClearBinder()
        {
            m_Binder = null;
        }

        public virtual void OnDestroy()
        {
        }
    }

    /// <summary>The scene object that hosts the scene singletons and drops them when its scene unloads.</summary>
    public class SingletonBinder : MonoBehaviour
    {
        private static SingletonBinder s_Current;
        private static readonly List<KeyValuePair<ISingletonDestroyOnLoad, System.Action>> s_Singletons = new List<KeyValuePair<ISingletonDestroyOnLoad, System.Action>>();

        internal static SingletonBinder Current
        {
            get
            {
                if (s_Current == null)
                    s_Current = new GameObject("SingletonBinder").AddComponent<SingletonBinder>();
                return s_Current;
            }
        }

        internal static void Track(ISingletonDestroyOnLoad singleton, System.Action drop)
        {
            if (Current != null)
                s_Singletons.Add(new KeyValuePair<ISingletonDestroyOnLoad, System.Action>(singleton, drop));
        }

        private void OnDestroy()
        {
            if (s_Current != this)
                return;
            s_Current = null;
            var list = s_Singletons.ToArray();
            s_Singletons.Clear();
            foreach (var pair in list)
            {
                pair.Value();
                pair.Key.ClearBinder();
                pair.Key.OnDestroy();
            }
        }
    }
}
