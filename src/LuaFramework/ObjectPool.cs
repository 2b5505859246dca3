/*
 * Pools of reusable objects: ObjectPool<T> for plain objects, GameObjectPool for clones of a prefab kept under a
 * parent while unused.
 */
using System.Collections.Generic;
using UnityEngine;

namespace LuaFramework
{
    /// <summary>
    /// Plain objects are reused last in, first out. An empty stack makes a fresh instance with the
    /// parameterless constructor.
    /// </summary>
    public class ObjectPool<T> where T : new()
    {
        private readonly Stack<T> m_Stack = new Stack<T>();

        public T Get()
        {
            return m_Stack.Count > 0 ? m_Stack.Pop() : new T();
        }

        public void Release(T element)
        {
            // Null and an element already on the stack are ignored, so releasing twice never hands
            // one object to two Get callers. The Contains check walks the whole stack.
            if (element != null && !m_Stack.Contains(element))
                m_Stack.Push(element);
        }
    }

    /// <summary>
    /// Unused clones sit inactive under the root transform. While in use, they are active and
    /// belong to the caller.
    /// </summary>
    public class GameObjectPool
    {
        private readonly string m_PoolName;
        private readonly GameObject m_Prefab;
        /// <summary>
        /// Caps only the unused clones kept waiting; objects that are handed out are not counted.
        /// </summary>
        private readonly int m_MaxSize;
        private readonly Transform m_Root;
        private readonly Stack<GameObject> m_Available = new Stack<GameObject>();

        public GameObjectPool(string poolName, GameObject poolObjectPrefab, int initCount, int maxSize, Transform pool)
        {
            m_PoolName = poolName;
            m_Prefab = poolObjectPrefab;
            m_MaxSize = maxSize;
            m_Root = pool;
            // initCount clones are made even when initCount is above maxSize, because the cap is
            // applied only when an object is returned.
            for (int i = 0; i < initCount; i++)
                AddToPool(NewObject());
        }

        private GameObject NewObject()
        {
            GameObject go = Object.Instantiate(m_Prefab);
            // The clone takes the prefab's name, replacing the name Unity gives a fresh clone.
            go.name = m_Prefab.name;
            return go;
        }

        private void AddToPool(GameObject go)
        {
            go.SetActive(false);
            // false keeps the clone's local position, rotation and scale rather than its world
            // ones.
            go.transform.SetParent(m_Root, false);
            m_Available.Push(go);
        }

        /// <summary>An unused object from the pool, or a new clone; it comes back active.</summary>
        public GameObject NextAvailableObject()
        {
            GameObject go = null;
            // Pops past entries whose GameObject was destroyed while pooled, since Unity's == null
            // is true for those.
            while (go == null && m_Available.Count > 0)
                go = m_Available.Pop();
            if (go == null)
                go = NewObject();
            go.SetActive(true);
            return go;
        }

        /// <summary>Takes the object back (destroyed when the pool is full).</summary>
        public void ReturnObjectToPool(string poolName, GameObject po)
        {
            if (po == null)
                return;
            if (poolName != m_PoolName)
            {
                Debug.LogWarning(string.Format("Trying to add object to wrong pool {0} (pool is {1})", poolName, m_PoolName));
                return;
            }
            // With maxSize 5 and five clones waiting, a sixth returned clone is destroyed instead
            // of stored.
            if (m_Available.Count >= m_MaxSize)
            {
                Object.Destroy(po);
                return;
            }
            AddToPool(po);
        }
    }

    /// <summary>
    /// Named pools of clones of an entity's object, handed out by id (from Lua through Util).
    /// </summary>
    public class ObjectPoolManager : Manager
    {
        /// <summary>
        /// One pool's state. free holds inactive clones, and used maps each handed-out id to its
        /// clone until ReleaseObj takes it back.
        /// </summary>
        private class Pool
        {
            public GameObject template;
            public int max;
            public readonly Stack<GameObject> free = new Stack<GameObject>();
            public readonly Dictionary<int, GameObject> used = new Dictionary<int, GameObject>();
        }

        private readonly Dictionary<string, Pool> m_Pools = new Dictionary<string, Pool>();
        /// <summary>
        /// Shared by all pools, so ids are unique across them. The first id is 1, which keeps -1
        /// free as GetObj's answer for an unknown pool.
        /// </summary>
        private int m_NextId;

        public void CreatePool(string poolName, int min, int max, int entityId)
        {
            // A second CreatePool with a taken name keeps the first pool, whatever entity or sizes
            // are passed.
            if (m_Pools.ContainsKey(poolName))
                return;
            EntityBase entity = SingletonBase<EntityManager>.GetInstance().GetEntity(entityId);
            if (entity == null || entity.GetInstance() == null)
            {
                Debug.LogError("CreatePool " + poolName + ": no entity " + entityId);
                return;
            }
            // The template is the entity's live object, so each clone copies that object's state
            // at the moment the clone is made.
            Pool pool = new Pool { template = entity.GetInstance().gameObject, max = max };
            m_Pools[poolName] = pool;
            for (int i = 0; i < min; i++)
            {
                // Warm-up clones are parented to this manager's transform, like released ones.
                GameObject go = Instantiate(pool.template, transform);
                go.SetActive(false);
                pool.free.Push(go);
            }
        }

        /// <summary>Takes an object out of the pool; returns its id, or -1 when there is no such pool.</summary>
        public int GetObj(string poolName)
        {
            Pool pool;
            if (!m_Pools.TryGetValue(poolName, out pool))
                return -1;
            // An empty free stack makes a new clone, so neither min nor max limits how many
            // objects can be out at once.
            GameObject go = pool.free.Count > 0 ? pool.free.Pop() : Instantiate(pool.template, transform);
            go.SetActive(true);
            int id = ++m_NextId;
            pool.used[id] = go;
            return id;
        }

        public GameObject GetObjById(string poolName, int id)
        {
            Pool pool;
            GameObject go;
            if (m_Pools.TryGetValue(poolName, out pool) && pool.used.TryGetValue(id, out go))
                return go;
            return null;
        }

        /// <summary>An object taken out of any of the pools, by its id (ids are not repeated across the pools).</summary>
        public GameObject GetObjById(int id)
        {
            GameObject go;
            foreach (Pool pool in m_Pools.Values)
                if (pool.used.TryGetValue(id, out go))
                    return go;
            return null;
        }

        public void ReleaseObj(string poolName, int id)
        {
            Pool pool;
            GameObject go;
            if (!m_Pools.TryGetValue(poolName, out pool) || !pool.used.TryGetValue(id, out go))
                return;
            // The id is dropped before the null check, so an id whose object was destroyed is
            // still cleaned up. Unknown pools or ids are ignored.
            pool.used.Remove(id);
            if (go == null)
                return;
            // Keeps at most max clones waiting; for example, with max 3 and three waiting, a
            // fourth released clone is destroyed.
            if (pool.free.Count >= pool.max)
            {
                Destroy(go);
                return;
            }
            go.SetActive(false);
            go.transform.SetParent(transform, false);
            pool.free.Push(go);
        }
    }
}
