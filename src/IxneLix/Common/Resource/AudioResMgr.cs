/*
 * Loads audio clips by key, keeps one template clip per key and hands out pooled clips or clones.
 * LoadRes serves a clip at once when the pool or the template can supply one. Otherwise a
 * coroutine shares or starts a loader batch, whose completion handler stores the template, and
 * then tries again. Successful hand-outs are counted as active, and AddCache returns clips to the
 * pool, marking a key useless once its active count reaches zero. ClearUseless and ClearAllUseless
 * then destroy the template, release the batch and empty the pool, for useless keys only.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using IxneLix.Common.Load;
using IxneLix.Common.Utility;
using IxneLix.Resources;

namespace IxneLix.Common.Resource {

    /// <summary>
    /// 音频资源加载和缓存管理
    /// 1.key---value类型的缓存因为有了缓存避免重复加载
    /// 2.key---List<value>类型的缓存统计key资源当前缓存数量 清理时即池大小。
    /// </summary>
    class AudioResMgr : MonoBehaviourSingle<AudioResMgr> {

        protected Dictionary<string, LoaderBatch> mLoadingBatch = new Dictionary<string, LoaderBatch>();
        //加载缓存
        protected Dictionary<string, UnityEngine.AudioClip> mAudioMap = new Dictionary<string, UnityEngine.AudioClip>();//音频加载模板
        
        //当前激活资源数量统计
        protected CommonCounter<string, UnityEngine.AudioClip> mActiveCounter = new CommonCounter<string, UnityEngine.AudioClip>();//激活统计
        //单个key对象池
        protected CommonCounter<string, UnityEngine.AudioClip> mCacheCounter = new CommonCounter<string, UnityEngine.AudioClip>();
        //废弃搁置的音频缓存列表
        protected List<string> mUselessList = new List<string>();
        //单个key最大池缓存数量
        protected int mCacheMaxCount = 2;

        private void Awake() {
            // The value is assigned through the property so that the limit also reaches
            // mCacheCounter; the field initializer alone leaves the counter untouched.
            cacheMaxCount = 2;
        }

        /// <param name="key">音频资源的KEY</param>
        /// <param name="fun">加载完成回调</param>
        public void LoadRes(string key, AudioComplete fun)
        {
            if (string.IsNullOrEmpty(key))
            {
                ActionLoadCompleteDel(fun, key, null);
                return;
            }

            UnityEngine.AudioClip audio = GetAudioClip(key);
            
            //从不同的方式获取，也可假设在内存加载完毕后，获取资源。
            if (audio == null)
            {
                // The folder matters only in local mode; bundle mode asks BundleDependciesMgr for
                // the paths instead.
                StartCoroutine(LoadResAsync(key, "prefab/audio/", fun));
            }
            else
            {
                // A clip served immediately is renamed to the current total active count before
                // the callback runs.
                int counter = mActiveCounter.GetTotalCount();
                audio.name = counter.ToString();
                ActionLoadCompleteDel(fun, key, audio);
            }
        }
 
        /// <summary>
        /// 音频资源异步加载方法
        /// </summary>
        /// <param name="key"></param>
        /// <param name="foldName"></param>
        /// <param name="fun"></param>
        /// <returns></returns>
        protected IEnumerator LoadResAsync(string key, string foldName, AudioComplete fun)
        {
            if (string.IsNullOrEmpty(key))
            {
                ActionLoadCompleteDel(fun, key, null);
                yield break;
            }
           
            // 尝试从加载列表获取资源，如果没有加载再进行加载。
            LoaderBatch batch = GetBatchFromObj(key, foldName);
            if (batch == null)
            {
                ActionLoadCompleteDel(fun, key, null);
                yield break;
            }

            // wait for the done
            yield return StartCoroutine(batch.Wating());

            // Tries the pool and the template again after the wait. If the batch failed, no
            // template exists and the callback receives null.
            AudioClip clip = GetAudioClip(key);
            ActionLoadCompleteDel(fun, key, clip);
        }


        /// <summary>
        /// 从加载模板列表获取资源(尚未加载获取RES管理器来加载)
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        private LoaderBatch GetBatchFromObj(string key, string foldName)
        {
            if (string.IsNullOrEmpty(key)) return null;
            //获取已经加载的资源
            LoaderBatch batch = null;
            // One batch is kept per key until DestoryTemplete releases it, so later loads for the
            // key reuse it. A batch that ended in error is released here and loaded again.
            if (mLoadingBatch.TryGetValue(key, out batch))
            {
                if (batch == null || !batch.isDone || !batch.isError)
                {
                    return batch;
                }
                batch.RemoveReference();
                mLoadingBatch.Remove(key);
            }
            //获取需要加载路径的资源
            string[] strs = GetActorResPaths(key, foldName);
            if (strs == null || strs.Length < 1)
            {
                return null;
            }
           
            //加载资源batch
            batch = MonoBehaviourSingle<LoaderManager>.GetInstance().LoadBatchAsset(strs, 
                OnActorResComplete,
                true, 
                EResType.AssetType_Audio,
                 AssetPathType.Type_Default,
                 false,
                 key);
            // The single reference taken here is the one DestoryTemplete removes.
            batch.AddReference();
            mLoadingBatch[key] = batch;

            return batch;
        }



        private void OnActorResComplete(LoaderBatch batch) {
            if (batch == null || !batch.isDone || batch.isError || batch.assetCount < 1) return;
            string strKey = batch.GetParameter<string>(0);
            if (string.IsNullOrEmpty(strKey)) {
                return;
            }
            Loader loader = batch.GetAsset(0);
            if (loader == null) return;
            // The template is an instantiated copy of the batch's first asset, tagged with a "_t_"
            // prefix.
            AudioClip clip = loader.Instantiate<AudioClip>();
            clip.name = string.Format("_t_{0}", strKey);

            //添加templete
            AddTemplete(strKey, clip);
        }

        /// <summary>
        /// 添加audio缓存
        /// </summary>
        /// <param name="key"></param>
        /// <param name="clip"></param>
        protected void AddTemplete(string key, UnityEngine.AudioClip clip) {
            if (string.IsNullOrEmpty(key) || clip == null)
                return;
            // The first template stored for a key is kept; later ones are ignored.
            if (mAudioMap.ContainsKey(key))
                return;
            mAudioMap.Add(key, clip);
        }

        protected string[] GetActorResPaths(string key,string foldName) {
            switch(ResourcesSetting.LoaderType) {
                case ELoaderType.LoaderType_AssetBundle:
                    // Bundle paths come from BundleDependciesMgr and ignore foldName. An unknown
                    // loader type gives null, which ends the load with a null clip passed to the
                    // callback.
                    return BundleDependciesMgr.GetInstance().GetAudioRes(key);
                case ELoaderType.LoaderType_Local:
                    string[] localPath = new string[1];
                    localPath[0] = string.Format("{0}{1}", foldName, key);
                    return localPath;
                default:
                    return null;
            }
        }

        /// <summary>
        /// 获取音频资源两种方式 
        /// 1：缓存中获取。
        /// 2:clone模板获取
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns> 
        private AudioClip GetAudioClip(string key)
        {
            if (string.IsNullOrEmpty(key)) return null;
            //第一种：缓存获取,优先缓存
            UnityEngine.AudioClip clip = mCacheCounter.PopupValue(key);
            if (clip != null)
            {
                return clip;
            }

            //第二种：先从缓存获取模板，再clone(未缓存模板，走加载路线)
            mAudioMap.TryGetValue(key, out clip);
            if (clip == null) { //没有加载的
                return null;
            }

            // Every hand-out from the template is a fresh clone, so the template itself stays
            // untouched.
            return UnityEngine.Object.Instantiate(clip);//clone
        }

        /// <summary>
        /// 执行音频加载完成之后回调，如AudioSource播放等
        /// </summary>
        /// <param name="fun">completion callback</param>
        /// <param name="key">key</param>
        /// <param name="clip">audio</param>
        private void ActionLoadCompleteDel(AudioComplete fun, string key, UnityEngine.AudioClip clip)
        {
            if (fun == null)
            {
                return;
            }

            // If the callback throws, the clip is put back in the pool and is not counted as
            // active.
            try {
                fun(key, clip);//调用
            }
            catch (System.Exception e) {
                Debug.LogError(e.ToString());
               
                //回调失败时资源放回缓存
                mCacheCounter.AddValue(key, clip);//key----List<value>
                return;
            }

            /* 一、对于加载成功的执行具体操作
             * 1.激活引用计数器（记录KEY引用数，归还属性=false）
             * 2.判定失效集合有着失效的key，需剔除
            */
	        if(clip == null) return;
            // Counting the clip as active, and taking its key off the useless list, keeps a key
            // that is in use from being purged by ClearUseless.
            mActiveCounter.AddValue(key, clip);//key----List<value>
            if (mUselessList.Contains(key))
            {
                mUselessList.Remove(key);
            }
        }

        /// <summary>
        /// 归还音频资源到缓存，激活计数归零的key记为失效
        /// </summary>
        /// <param name="key"></param>
        /// <param name="clip"></param>
        public void AddCache(string key, UnityEngine.AudioClip clip)
        {
            if (clip == null)
            {
                return;
            }
            if (string.IsNullOrEmpty(key))
            {
                UnityEngine.Object.Destroy(clip);
                return;
            }
            // The clip is renamed to the key, so the RemoveValue below looks it up under that same
            // key.
            clip.name = key;
            //缓存添加资源(归还属性=true)。
            //cache中添加资源
            mCacheCounter.AddValue(key, clip, true);
            //从counter中删除
            int activeCount = mActiveCounter.RemoveValue(clip.name, clip);
            //counter已经无该key资源，说明该资源已经失效，添加到useless进行GC挂起。
            if (activeCount <= 0 && !mUselessList.Contains(key))
            {
                mUselessList.Add(key);
            }
        }

        public int cacheMaxCount
        {
            get
            {
                return mCacheMaxCount;
            }
            set
            {
                mCacheMaxCount = value;
                // The pool counter gets the same limit as the per-key pool size.
                mCacheCounter.maxCount = mCacheMaxCount;
            }
        }

        /// <summary>
        /// 销毁个缓存资源
        /// </summary>
        /// <param name="key"></param>
        protected void DestoryCache(string key)
        {
            if (string.IsNullOrEmpty(key))
            {
                return;
            }
            // The list is fetched before the key is removed from the pool, so its clips can still
            // be destroyed afterwards.
            List<UnityEngine.AudioClip> objs = mCacheCounter.GetList(key);
            mCacheCounter.RemoveType(key);
            if (objs == null)
            {
                return;
            }
            int nCount = objs.Count;
            for (int i = nCount - 1; i >= 0; i--)
            {
                UnityEngine.Object.DestroyImmediate(objs[i]);
            }
            objs.Clear();
        }
        /// <summary>
        /// 销毁单个音频模板
        /// 1.mAudioMap 销毁clip
        /// 2.mLoadingBatch引用数减1
        /// 
        /// </summary>
        protected void DestoryTemplete(string key)
        {
            if (string.IsNullOrEmpty(key))
            {
                return;
            }

            UnityEngine.AudioClip clip = null;
            if (!mAudioMap.TryGetValue(key, out clip))
            {
                return;
            }
            if (clip == null) {
                return;
            }
            
            LoaderBatch batch = null;
            // Releasing the batch and dropping it from mLoadingBatch means a later LoadRes for
            // this key starts a new batch.
            if (mLoadingBatch.TryGetValue(key, out batch))
            {
                batch.RemoveReference();
                mLoadingBatch.Remove(key);
            }
            mAudioMap.Remove(key);
            // The second argument allows the clip to be destroyed even when it is an asset rather
            // than a scene instance.
            UnityEngine.Object.DestroyImmediate(clip, true);
        }

        /// <summary>
        /// 清除清除无用的音效资源
        /// </summary>
        /// <param name="key"></param>
        public void ClearUseless(string key)
        {
            if (string.IsNullOrEmpty(key))
            {
                return;
            }
            // Only keys that AddCache marked as useless are destroyed.
            if (!mUselessList.Contains(key))
            {
                return;
            }
            DestoryTemplete(key);
            DestoryCache(key);
            mUselessList.Remove(key);
        }
        //清理全部无用音频内存
        public void ClearAllUseless()
        {
            int nCount = mUselessList.Count;
            // The loop runs backwards because ClearUseless removes each key from the list as it
            // goes.
            for (int i = nCount - 1; i >= 0; i--)
            {
                ClearUseless(mUselessList[i]);
            }
            mUselessList.Clear();
        }
    }
}
