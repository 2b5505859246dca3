using System;
using System.Collections;
using System.Collections.Generic;
using IxneLix.Resources;
using UnityEngine;
using IxneLix.Common.Load;
using IxneLix.Common.Utility;


namespace IxneLix.Common.Resource
{
    internal class SpineResMgr : MonoBehaviourSingle<SpineResMgr>
    {
        protected ResourceData m_SpineData;

        protected int m_CacheMaxCount = 2;

        protected Dictionary<string, GameObject> m_ParTempMap = new Dictionary<string, GameObject>();

        protected CommonCounter<string, GameObject> m_CacheCounter = new CommonCounter<string, GameObject>();

        protected CommonCounter<string, GameObject> m_ActiveCounter = new CommonCounter<string, GameObject>();

        Dictionary<string, LoaderBatch> m_LoadingBatch = new Dictionary<string, LoaderBatch>();

        protected List<string> m_UselessList = new List<string>();

        internal static bool s_playing = true;

        private void Awake()
        {
            SpineResMgr.s_playing = true;
            cacheMaxCount = 2;
        }

        private void OnApplicationQuit()
        {
            SpineResMgr.s_playing = false;
        }

        public int cacheMaxCount
        {
            get
            {
                return m_CacheMaxCount;
            }
            set
            {
                m_CacheMaxCount = value;
                m_CacheCounter.maxCount = m_CacheMaxCount;
            }
        }

        public void AddCache(string key, GameObject gObj)
        {
            if (gObj == null)
                return;
            if (string.IsNullOrEmpty(key))
            {
#if ENABLE_UNITY_EDITOR
                Debug.LogWarning("key is null.");
#endif
                GameObject.Destroy(gObj);
                return;
            }
            gObj.name = key;

            gObj.SetActive(false);
            gObj.transform.parent = tran;
            gObj.layer = LayerMask.NameToLayer("Default");
#if ENABLE_UNITY_EDITOR
            Debug.LogWarning(string.Format("add spine cache name {0}", key));
#endif

            m_CacheCounter.AddValue(key, gObj);

            int count = m_ActiveCounter.RemoveValue(gObj.name, gObj);

            if (count <= 0)
            {
                if (!m_UselessList.Contains(key))
                    m_UselessList.Add(key);
            }
        }

        public void SetSpineData(ResourceData data)
        {
            m_SpineData = data;
        }

        public void LoadRes(string key, SpineComplete fun)
        {
            if (string.IsNullOrEmpty(key))
            {
#if ENABLE_UNITY_EDITOR
                Debug.LogWarning("key is null.");
#endif
                this.ActionLoadCompleteDel(fun, key, null);
                return;
            }

            GameObject gObj = this.GetSpineObj(key);
            if (gObj == null)
            {
                base.StartCoroutine(this.LoadResAsync(key, fun));
                return;
            }
            this.ActionLoadCompleteDel(fun, key, gObj);
        }

        public void ClearAllUseless()
        {
            for (int i = m_UselessList.Count - 1; i >= 0; i--)
            {
                this.ClearUseless(m_UselessList[i]);
            }
            m_UselessList.Clear();
        }

        public void ClearUseless(string key)
        {
            if (string.IsNullOrEmpty(key))
            {
                return;
            }

            if (!m_UselessList.Contains(key))
            {
                return;
            }

#if ENABLE_UNITY_EDITOR
            Debug.LogWarning(string.Format("Destroy {0}", key));
#endif
            DestoryTemplete(key);
            DestoryCache(key);

            m_UselessList.Remove(key);
        }

        protected void DestoryTemplete(string key)
        {
            if (string.IsNullOrEmpty(key))
            {
                return;
            }
            GameObject gobj = null;

            if (!m_ParTempMap.TryGetValue(key, out gobj))
            {
                return;
            }

            if (gobj == null)
            {
                return;
            }

            LoaderBatch batch = null;

            if (m_LoadingBatch.TryGetValue(key, out batch))
            {
                batch.RemoveReference();
                m_LoadingBatch.Remove(key);
            }

            m_ParTempMap.Remove(key);
            GameObject.Destroy(gobj);
        }

        protected void DestoryCache(string key)
        {
            if (string.IsNullOrEmpty(key))
            {
                return;
            }
            List<GameObject> list = m_CacheCounter.GetList(key);
            m_CacheCounter.RemoveType(key);

            if (list == null)
            {
                return;
            }

            for (int i = list.Count - 1; i >= 0; i--)
            {
                GameObject.Destroy(list[i]);
            }

            list.Clear();
        }

        protected IEnumerator LoadResAsync(string key, SpineComplete fun)
        {
            if (string.IsNullOrEmpty(key))
            {
#if ENABLE_UNITY_EDITOR
                Debug.LogWarning("key is null.");
#endif
                ActionLoadCompleteDel(fun, key, null);
                yield break;
            }

            LoaderBatch batch = this.GetBatchFromSpine(key);
            if (batch == null)
            {
#if ENABLE_UNITY_EDITOR
                Debug.LogWarning(string.Format("load error in LoadResAsync for spine : {0}", key));
#endif
                this.ActionLoadCompleteDel(fun, key, null);
                yield break;
            }

            yield return StartCoroutine(batch.Wating());

            GameObject gObj = this.GetSpineObj(key);

            this.ActionLoadCompleteDel(fun, key, gObj);
        }

        private LoaderBatch GetBatchFromSpine(string key)
        {
            if (string.IsNullOrEmpty(key))
                return null;

            LoaderBatch batch = null;

            if (this.m_LoadingBatch.TryGetValue(key, out batch))
            {
                if (!batch.isError)
                    return batch;
                batch.RemoveReference();
                this.m_LoadingBatch.Remove(key);
            }

            string[] paths = GetSpinePaths(key);

            if (paths == null || paths.Length < 1)
            {
                return null;
            }

            batch = MonoBehaviourSingle<LoaderManager>.GetInstance().LoadBatchAsset(paths, OnSpineComplete, true, EResType.AssetType_Spine,AssetPathType.Type_Default,false,key);

            batch.AddReference();

            this.m_LoadingBatch[key] = batch;

            return batch;
        }


        protected GameObject GetSpineObj(string key)
        {
            if (string.IsNullOrEmpty(key))
            {
                return null;
            }

            GameObject gObj = m_CacheCounter.PopupValue(key);

            if (gObj != null)
            {
                gObj.SetActive(true);
                return gObj;
            }

            GameObject templete = null;

            m_ParTempMap.TryGetValue(key, out templete);

            if (templete == null)
            {
                return null;
            }

            gObj = MonoBehaviour.Instantiate(templete);
            gObj.name = key;
            gObj.SetActive(true);

            return gObj;
        }

        protected string[] GetSpinePaths(string key)
        {
            switch(ResourcesSetting.LoaderType)
            {
                case ELoaderType.LoaderType_AssetBundle:
                    return BundleDependciesMgr.GetInstance().GetSpineRes(key);
                case ELoaderType.LoaderType_Local:
                    return new string[] { string.Format("{0}/{1}", ResourcesSetting.PrefabSpineFolder, key) };
            }
            return null;
        }

        protected void ActionLoadCompleteDel(SpineComplete fun, string key, GameObject gObj)
        {
            if (fun == null)
            {
#if ENABLE_UNITY_EDITOR
                if (gObj == null)
                    Debug.LogError(string.Format("Load spine {0} error",key));
#endif
                return;
            }
            try
            {
                bool rs = fun(key, gObj);
                if (!rs)
                {
                    return;
                }
            }
            catch (Exception e)
            {
                Debug.LogError(e.ToString());
                m_CacheCounter.AddValue(key, gObj,false);
                return;
            }

            if (gObj == null)
                return;

            //记录正在使用的spine
            m_ActiveCounter.AddValue(key, gObj);

            if (m_UselessList.Contains(key))
                m_UselessList.Remove(key);
        }

        protected void AddTemplete(string key, GameObject gObj)
        {
            if (string.IsNullOrEmpty(key) || gObj == null)
                return;
            if (m_ParTempMap.ContainsKey(key))
                return;

            gObj.transform.parent = tran;
            gObj.SetActive(false);
            m_ParTempMap.Add(key, gObj);
        }


        void OnSpineComplete(LoaderBatch batch)
        {
            if (batch == null || !batch.isDone || batch.isError || batch.assetCount < 1)
            {
                return;
            }

            string key = batch.GetParameter<string>(0);

            if (string.IsNullOrEmpty(key))
                return;

            for (int i = batch.assetCount - 1; i >= 0; i--)
            {
                Loader temp = batch.GetAsset(i);
                if (temp == null)
                    continue;
                temp.LoadAll();
            }

            Loader asset = batch.GetAsset(0);
            if (asset == null)
                return;

            GameObject gobj = asset.Instantiate<GameObject>();
            if (gobj == null)
                return;
            gobj.name = string.Format("_t_{0}", key);
            AddTemplete(key, gobj);

            asset.UnLoad();
        }
    }
}
