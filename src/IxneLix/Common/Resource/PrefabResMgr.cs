/*
 * Loads effect prefabs by name as loader batches and passes the root GameObject to a callback.
 * GetBatchFromName either reuses the batch cached for that name or starts a batch load over the
 * paths from GetPanelPaths. OnLoadComplete runs in both cases, first loading the dependency assets
 * and then taking the prefab from the first asset. Batches stay in mPanelLoaderList keyed by name,
 * so later requests for the same name skip loading.
 */
using System;
using System.Collections.Generic;
using IxneLix.Common.Utility;
using IxneLix.Common.Load;
using IxneLix.Resources;

namespace IxneLix.Common.Resource
{
    public class PrefabResMgr : MonoBehaviourSingle<PrefabResMgr>
    {
        /// <summary>
        /// Cache of batches keyed by prefab name. Entries are added here and never removed in this
        /// class.
        /// </summary>
        protected Dictionary<string, LoaderBatch> mPanelLoaderList = new Dictionary<string, LoaderBatch>();

        internal void Load(string panelName, Action<UnityEngine.GameObject> callBack)
        {
            if (string.IsNullOrEmpty(panelName))
            {
                return;
            }

            LoaderBatch batch = GetBatchFromName(panelName, callBack);
            if (batch == null)
            {
                return;
            }
        }

        protected LoaderBatch GetBatchFromName(string name, Action<UnityEngine.GameObject> callBack, bool isurl = false)
        {
            if (string.IsNullOrEmpty(name))
            {
                return null;
            }

            Dictionary<string, LoaderBatch> batchDic = null;
            batchDic = mPanelLoaderList;

            if (batchDic == null)
            {
                return null;
            }

            LoaderBatch batch = null;
            // A cached finished batch calls back at once, synchronously; an unfinished one calls
            // back when its load completes. Its refCount is not increased again.
            if (batchDic.TryGetValue(name, out batch))
            {
                if (!batch.isDone)
                {
                    batch.completeHandler += loaderBatch => OnLoadComplete(loaderBatch, callBack);
                    return batch;
                }
                OnLoadComplete(batch, callBack);
                return batch;
            }

            // Null or empty paths, for example under a loader type that neither case handles, end
            // the request with no callback at all.
            string[] pathes = GetPanelPaths(name);
            if (pathes == null || pathes.Length < 1)
            {
                return null;
            }

            batch = LoaderManager.GetInstance().LoadBatchAsset(pathes, delegate(LoaderBatch loaderBatch) 
            {
                OnLoadComplete(loaderBatch, callBack);
            }, false, IxneLix.Common.Load.EResType.AssetType_Default, AssetPathType.Type_Default, isurl, name);

                // The reference count and cache entry are set right after the batch is requested,
                // so a repeat request for the same name finds this batch even while it is still
                // loading.
                batch.refCount++;
                batchDic[name] = batch;
                return batch;
        }

        protected string[] GetPanelPaths(string name)
        {
            switch (ResourcesSetting.LoaderType)
            {
                // In bundle mode the path list comes from the dependency manager, with the
                // prefab's own asset expected first. In local mode it is a single path, so "Fire"
                // becomes "{PrefabFxFolder}/Fire".
                case ELoaderType.LoaderType_AssetBundle:
                    {
                        return BundleDependciesMgr.GetInstance().GetParticleRes(name);
                    }
                case ELoaderType.LoaderType_Local:
                    {
                        return new string[1] { string.Format("{0}/{1}", ResourcesSetting.PrefabFxFolder, name) };
                    }
            }
            return null;
        }

        protected void OnLoadComplete(LoaderBatch batch, Action<UnityEngine.GameObject> callBack)
        {
            if (batch == null)
            {
                return;
            }

            // prefab的name
            string assetName = batch.GetParameter<string>(0);
            if (string.IsNullOrEmpty(assetName))
            {
                return;
            }

            // An unfinished, failed or empty batch still calls back, with null, so callers must
            // handle a missing model.
            if (!batch.isDone || batch.isError || batch.assetCount < 1)
            {
                callBack(null);
                return;
            }
            //loadAll,先把依赖的东西加载进来。
            for (int i = batch.assetCount - 1; i > 0;--i)
            {
                // Dependencies sit at indices 1 to assetCount-1 and are loaded in reverse before
                // index 0. With 3 assets the order is 2, 1, then the prefab at 0.
                Loader loader = batch.GetAsset(i);
                if (loader == null)
                {
                    continue;
                }
                loader.LoadAll();
            }

            Loader modelLoader = batch.GetAsset(0);
            if (modelLoader == null)
            {
                callBack(null);
                return;
            }

            UnityEngine.Object[] objs = modelLoader.LoadAll();
            // Only the first object loaded from the prefab's asset is used. If it is not a
            // GameObject, the callback receives null.
            UnityEngine.GameObject model = objs[0] as UnityEngine.GameObject;
            callBack(model);
        }
    }
}
