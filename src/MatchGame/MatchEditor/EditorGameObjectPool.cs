/*
 * Recycles instances of one prefab. Pop reuses a stacked object or instantiates a new one, and
 * Push detaches, persists and deactivates an object before stacking it. Objects from Pop come back
 * inactive, so callers must activate them.
 */
using UnityEngine;
using System.Collections.Generic;

namespace MatchGame.MatchEditor
{
    public class EditorGameObjectPool
    {
        /// <summary>
        /// Component that MakeStatic adds to a persistent holder object; it keeps a reference to
        /// the pool.
        /// </summary>
        public class T : MonoBehaviour
        {
            public EditorGameObjectPool Pool;
        }

        Stack<GameObject> _objs;
        GameObject _prefab;

        public EditorGameObjectPool(GameObject prefab)
        {
            _objs = new Stack<GameObject>();
            _prefab = prefab;
        }

        public static EditorGameObjectPool MakeStatic(GameObject prefab)
        {
            var pool = new EditorGameObjectPool(prefab);

            var gogo0 = new GameObject("EditorGameObjectPool" + prefab.name);
            Object.DontDestroyOnLoad(gogo0);
            var t0 = gogo0.AddComponent<T>();
            t0.Pool = pool;

            return pool;
        }

        public GameObject Pop()
        {
            if (_objs.Count > 0)
            {
                var gogo0 = _objs.Pop();
                return gogo0;
            }

            var gogo1 = Object.Instantiate(_prefab);
            gogo1.SetActive(false);
            return gogo1;
        }

        public void Push(GameObject obj)
        {
            // Detaching first makes obj a root object, which DontDestroyOnLoad requires.
            obj.transform.SetParent(null);
            Object.DontDestroyOnLoad(obj);
            obj.SetActive(false);
            _objs.Push(obj);
        }
    }
}
