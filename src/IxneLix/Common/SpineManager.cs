/*
 * Pools SpineInstance components, hands them out for loading by name and keeps per-ESpineType
 * registries of live instances: one for loaded or pending instances and one for failed loads.
 * GetSpineInstance takes an instance from the pool, parks it under a persistent off-screen root,
 * starts its load and files it in a registry. A failure reported later moves the instance over
 * through ChangeCounterToFake. AddCache returns an instance: its Clear hands the skeleton to
 * SpineResMgr and removes it from the registries through RemoveFromSpineCounter, and the component
 * goes back to the pool, which Update ticks each frame.
 */
using UnityEngine;
using System.Collections.Generic;
using IxneLix.Common;
using IxneLix.Common.Utility;
using System;


namespace IxneLix.Common
{
    public class SpineManager : MonoBehaviourSingle<SpineManager>
    {
        public enum ESpineState
        {
            State_Real,
            State_Failed,
            State_All
        }

        #region cathe
        protected Transform m_ActiveSpineRootTran = null;
        protected Transform activeRootTran
        {
            get
            {
                if (m_ActiveSpineRootTran == null)
                {
                    // Created on first use at -10000 on each axis and kept across scene loads, so
                    // new instances sit far from the scene until the caller positions them.
                    GameObject root_gObj = new GameObject("Spine_Active");
                    root_gObj.transform.localPosition = new Vector3(-10000, -10000, -10000);
                    UnityEngine.GameObject.DontDestroyOnLoad(root_gObj);
                    m_ActiveSpineRootTran = root_gObj.transform;
                }
                return m_ActiveSpineRootTran;
            }
        }

        CommonCounter<ESpineType, SpineInstance> m_SpineCounter = new CommonCounter<ESpineType, SpineInstance>();
        CommonCounter<ESpineType, SpineInstance> m_SpineFailedCounter = new CommonCounter<ESpineType, SpineInstance>();

        protected MonoBehaviourPool<SpineInstance> mSpinePool = new MonoBehaviourPool<SpineInstance>();

        #endregion

        #region Logic Life
        protected override void OnInit()
        {
        }

        public override void OnUpdate(float deltaTime)
        {
        }

        public override void OnReConnect()
        {
        }

        public override void Clear()
        {
        }
        #endregion

        #region spine operation 

        public void AddCache(SpineInstance spineInstance)
        {
            if (spineInstance == null)
            {
                return;
            }

            // Clear comes first so the instance leaves the registries and releases its skeleton
            // before it is pooled.
            spineInstance.Clear();

            if (mSpinePool == null)
            {
                UnityEngine.GameObject.Destroy(spineInstance.gameObject);
                return;
            }
            mSpinePool.AddToCache(spineInstance);
        }

        //添加可用对象时，可以满足条件延时添加
        public void AddCache(SpineInstance parInstance, float durtion, bool unFollow = true)
        {
            // Only sets the instance's deadline; the instance's own Update calls the other
            // AddCache after durtion seconds. unFollow defaults to true here, which detaches the
            // instance from its parent.
            if (parInstance == null)
            {
                return;
            }

            parInstance.SetAutoRemove(durtion, unFollow);
        }

        public void ClearAll()
        {
            // Walks every integer from ESpineType.Unknown through ESpineType.Other.
            for (int i = (int)ESpineType.Unknown; i <= (int)ESpineType.Other; ++i)
            {
                ClearType((ESpineType)i);
            }
        }

        public void ClearType(ESpineType type)
        {
            // GetSpineList builds a new list, so recycling, which removes entries from the
            // registries, does not disturb this loop.
            List<SpineInstance> l_list = GetSpineList(type);
            if (l_list == null || l_list.Count < 1)
            {
                return;
            }
            for (int i = 0; i < l_list.Count; i++)
            {
                AddCache(l_list[i]);
            }
        }

        public SpineInstance GetSpineInstance(string name, ESpineType type, Vector3 pos, int gameObjectLayer = 0, SpineInstance.SpineLoadedComplete handleLoadComplete = null)
        {
            SpineInstance instance = GetSpineInstance(name, type, gameObjectLayer, handleLoadComplete);
            if (instance != null)
            {
                // The position is in world space and is set right after the load request, whether
                // or not loading has finished.
                instance.SetPostion(pos);
            }
            return instance;
        }

        /// <summary>
        /// 得到spine实例，最常用的接口
        /// </summary>
        /// <param name="name">特效名</param>
        /// <param name="type">特效类型，类型决定了最大实例个数</param>
        /// <param name="gameObjectLayer">特效所处的Layer，建议使用LAYER_Default，默认值 = 0</param>
        /// <param name="handleLoadComplete">加载完特效回调函数，建议使用，可不赋值</param>
        public SpineInstance GetSpineInstance(string name, ESpineType type, int gameObjectLayer = 0, SpineInstance.SpineLoadedComplete handleLoadComplete = null)
        {
            if (mSpinePool == null || string.IsNullOrEmpty(name))
            {
                return null;
            }
            SpineInstance instance = mSpinePool.GetMonoBehaviour();
            if (instance == null)
            {
                return null;
            }
            // Parked at the local origin of the off-screen root.
            instance.gameObject.transform.parent = activeRootTran;
            instance.gameObject.transform.localPosition = Vector3.zero;
            instance.gameObject.SetActive(true);
            instance.gameObject.name = name;
            instance.spineType = type;
            instance.LoadRes(name, gameObjectLayer, handleLoadComplete);

            // loadFailed is read right after LoadRes starts the load; the Clear done when the
            // instance was pooled had reset it.
            if (instance.loadFailed)
            {
                m_SpineFailedCounter.AddValue(type, instance, false, true);
            }
            else
            {
                m_SpineCounter.AddValue(type, instance, false, true);
            }
            return instance;
        }

        public int GetSpineCount(ESpineType type, ESpineState state)
        {
            switch (state)
            {
                case ESpineState.State_Real: return m_SpineCounter.GetTypeCount(type);
                case ESpineState.State_Failed: return m_SpineFailedCounter.GetTypeCount(type);
                // State_All is the sum of both registries.
                case ESpineState.State_All: return m_SpineCounter.GetTypeCount(type) + m_SpineFailedCounter.GetTypeCount(type);
            }
            return 0;
        }

        public List<SpineInstance> GetSpineList(ESpineType type, ESpineState state)
        {
            switch (state)
            {
                // The counters' own lists are returned here, while State_All builds a new merged
                // list.
                case ESpineState.State_Real: return m_SpineCounter.GetList(type, false);
                case ESpineState.State_Failed: return m_SpineFailedCounter.GetList(type, false);
                case ESpineState.State_All: return GetSpineList(type);
            }
            return null;
        }


        internal void RemoveFromSpineCounter(SpineInstance parInstance)
        {
            if (parInstance == null)
            {
                return;
            }
            // The registry is chosen by loadFailed, so this must be called while that flag still
            // reflects the instance.
            if (parInstance.loadFailed)
            {
                m_SpineFailedCounter.RemoveValue(parInstance.spineType, parInstance);
                return;
            }
            m_SpineCounter.RemoveValue(parInstance.spineType, parInstance);
        }

        internal void ChangeCounterToFake(SpineInstance parInstance)
        {
            if (parInstance == null)
            {
                return;
            }
            // The instance is added to the failed registry before it is removed from the real one.
            m_SpineFailedCounter.AddValue(parInstance.spineType, parInstance, false, true);
            m_SpineCounter.RemoveValue(parInstance.spineType, parInstance);
        }

        internal List<SpineInstance> GetSpineList(ESpineType type)
        {
            // Fresh list holding the real instances first, then the failed ones.
            List<SpineInstance> result = new List<SpineInstance>();
            result.CopyFrom(m_SpineCounter.GetList(type, false), true);
            result.CopyFrom(m_SpineFailedCounter.GetList(type, false), true);
            return result;
        }
        #endregion

        private void Update()
        {
            // Lets the pool do its per-frame work.
            mSpinePool.Update();
        }
    }

}
