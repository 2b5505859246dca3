using System.Collections.Generic;
using UnityEngine;

namespace IxneLix.Common
{
    /// <summary>
    /// Pool of components on their own objects: GetMonoBehaviour reuses a cached one or makes a new object with T;
    /// AddToCache deactivates and keeps one; Update forgets cached ones that were destroyed meanwhile.
    /// </summary>
    public class MonoBehaviourPool<T> where T : MonoBehaviour
    {
        private readonly List<T> m_Cache = new List<T>();

        public T GetMonoBehaviour()
        {
            while (m_Cache.Count > 0)
            {
                T item = m_Cache[m_Cache.Count - 1];
                m_Cache.RemoveAt(m_Cache.Count - 1);
                if (item != null)
                    return item;
            }
            return new GameObject(typeof(T).Name).AddComponent<T>();
        }

        public void AddToCache(T item)
        {
            if (item == null || m_Cache.Contains(item))
                return;
            item.gameObject.SetActive(false);
            m_Cache.Add(item);
        }

        public void Update()
        {
            m_Cache.RemoveAll(item => item == null);
        }
    }
}
