/*
 * Hands out ParticleInstance components and the effect objects they show. GetParticleInstance
 * takes a pooled instance and starts its load. LoadRes answers with a cached or newly copied
 * object, and loads the template through PrefabResMgr only when none is stored for the key.
 * Objects and instances come back through AddObjCache and AddCache, and OnUpdate drops pooled
 * instances that were destroyed.
 */
using UnityEngine;
using System.Collections.Generic;
using IxneLix.Common.Utility;
using IxneLix.Common.Resource;


namespace IxneLix.Common
{
    /// <summary>
    /// 特效池: ParticleInstance 组件由 MonoBehaviourPool 复用, 特效物体按名字缓存,
    /// 预制体由 PrefabResMgr 从特效目录加载一次作为模板
    /// </summary>
    public class ParticleManager : MonoBehaviourSingle<ParticleManager>
    {
        #region cathe
        protected Transform m_ActiveParticleRootTran = null;
        /// <summary>
        /// Created on first use far from the play area and kept across scene loads; new instances
        /// start under it.
        /// </summary>
        protected Transform activeRootTran
        {
            get
            {
                if (m_ActiveParticleRootTran == null)
                {
                    GameObject root_gObj = new GameObject("Particle_Active");
                    root_gObj.transform.localPosition = new Vector3(-10000, -10000, -10000);
                    UnityEngine.GameObject.DontDestroyOnLoad(root_gObj);
                    m_ActiveParticleRootTran = root_gObj.transform;
                }
                return m_ActiveParticleRootTran;
            }
        }

        protected MonoBehaviourPool<ParticleInstance> mParticlePool = new MonoBehaviourPool<ParticleInstance>();

        //已加载的特效模板
        protected Dictionary<string, GameObject> m_ParTempMap = new Dictionary<string, GameObject>();

        //回收的特效物体
        protected CommonCounter<string, GameObject> m_CacheCounter = new CommonCounter<string, GameObject>();
        #endregion

        #region Logic Life
        public override void OnUpdate(float deltaTime)
        {
            // Removes pooled instances that were destroyed after being pooled, so the pool keeps
            // no dead entries.
            mParticlePool.Update();
        }
        #endregion

        #region particle operation

        public void AddCache(ParticleInstance parInstance)
        {
            if (parInstance == null)
            {
                return;
            }

            // Clear runs first, so the instance's effect object goes back to the object cache
            // under its key before the instance itself is pooled.
            parInstance.Clear();

            if (mParticlePool == null)
            {
                UnityEngine.GameObject.Destroy(parInstance.gameObject);
                return;
            }
            mParticlePool.AddToCache(parInstance);
        }

        //添加可用对象时，可以满足条件延时添加
        public void AddCache(ParticleInstance parInstance, float durtion, bool unFollow = true)
        {
            if (parInstance == null)
            {
                return;
            }

            // The instance's own Update calls the other AddCache once the time has passed.
            parInstance.SetAutoRemove(durtion, unFollow);
        }

        /// <summary>
        /// 得到特效实例
        /// </summary>
        /// <param name="name">特效名</param>
        /// <param name="type">特效类型</param>
        /// <param name="gameObjectLayer">特效所处的Layer</param>
        /// <param name="pos">世界坐标</param>
        /// <param name="parent">父节点</param>
        public ParticleInstance GetParticleInstance(string name, EParticleType type, int gameObjectLayer = 0, Vector3? pos = null, Transform parent = null)
        {
            if (mParticlePool == null || string.IsNullOrEmpty(name))
            {
                return null;
            }
            ParticleInstance instance = mParticlePool.GetMonoBehaviour();
            if (instance == null)
            {
                return null;
            }
            instance.gameObject.transform.parent = activeRootTran;
            instance.gameObject.transform.localPosition = Vector3.zero;
            // Must come before LoadRes, because OnParticleLoaded rejects objects while the
            // instance is inactive, and pooled instances come back inactive.
            instance.gameObject.SetActive(true);
            instance.gameObject.name = name;
            instance.particleType = type;
            if (parent != null)
            {
                instance.SetParent(parent);
            }
            if (pos.HasValue)
            {
                instance.SetPostion(pos.Value);
            }
            // Runs last, since a cached object can be attached inside this call.
            instance.LoadRes(name, gameObjectLayer);
            return instance;
        }

        internal void LoadRes(string key, ParticleComplete fun)
        {
            GameObject gObj = GetParticleObj(key);
            // A cached object or a stored template means the callback is answered at once, before
            // LoadRes returns.
            if (gObj != null)
            {
                fun(key, gObj);
                return;
            }
            MonoBehaviourSingle<PrefabResMgr>.GetInstance().Load(key, (templete) =>
            {
                // Only the first non-null template per key is stored. After a failed load nothing
                // is stored, so GetParticleObj returns null and the instance marks itself failed;
                // while a template is stored, later requests for the key skip PrefabResMgr.
                if (templete != null && !m_ParTempMap.ContainsKey(key))
                {
                    m_ParTempMap.Add(key, templete);
                }
                fun(key, GetParticleObj(key));
            });
        }

        internal void AddObjCache(string key, GameObject gObj)
        {
            if (gObj == null)
            {
                return;
            }
            gObj.SetActive(false);
            // Parked under the manager's own object and added without checkMax, so maxCount does
            // not limit how many are kept per key.
            gObj.transform.parent = tran;
            m_CacheCounter.AddValue(key, gObj);
        }

        protected GameObject GetParticleObj(string key)
        {
            // The most recently cached object comes first; otherwise a new copy of the template,
            // named after the key.
            GameObject gObj = m_CacheCounter.PopupValue(key);
            if (gObj == null)
            {
                GameObject templete = null;
                if (!m_ParTempMap.TryGetValue(key, out templete) || templete == null)
                {
                    return null;
                }
                gObj = UnityEngine.Object.Instantiate(templete);
                gObj.name = key;
            }
            gObj.SetActive(true);
            return gObj;
        }
        #endregion
    }

}
