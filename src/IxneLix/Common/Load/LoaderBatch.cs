/*
 * Groups the loaders for several paths into one unit with a single completion callback and its own
 * reference count. CreateBatch asks LoaderManager for each path, keeps each distinct loader once,
 * raises each loader's refCount and hooks CheckComplete to each loader's completion. When the last
 * loader finishes, CheckComplete calls the handler once, then gives back the loaders' references
 * unless the batch has been referenced. Callers that keep using the assets call AddReference, and
 * RemoveReference down to zero later releases the loaders.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using IxneLix.Common.Utility;

namespace IxneLix.Common.Load
{
    public class LoaderBatch
    {
        /// <summary>
        /// References taken by users of the batch; reaching zero or below releases the loaders once
        /// they are all done.
        /// </summary>
        protected int m_RefCount;
        /// <summary>
        /// Copy of the extra arguments passed to CreateBatch, read back with GetParameter.
        /// </summary>
        private object[] m_BatchParams;
        protected List<Loader> m_LoaderList = new List<Loader>();
        internal BatchComplete completeHandler;
        /// <summary>
        /// Makes the handler run once even though every finishing loader calls CheckComplete.
        /// </summary>
        protected bool callCompleted = false;
        /// <summary>
        /// Set once CutAssetRefCount has given back the loaders' references.
        /// </summary>
        private bool m_LoadersReleased = false;

        /// <summary>
        /// Null entries are ignored, and an empty batch counts as done.
        /// </summary>
        public bool isDone
        {
            get
            {
                for (int i = 0; i < m_LoaderList.Count; i++)
                {
                    Loader loader = m_LoaderList[i];
                    if (loader == null)
                    {
                        continue;
                    }
                    if (!loader.isDone)
                    {
                        return false;
                    }
                }
                return true;
            }
        }

        public bool isError
        {
            get
            {
                for (int i = 0; i < m_LoaderList.Count; i++)
                {
                    if (!string.IsNullOrEmpty(m_LoaderList[i].error))
                    {
                        return true;
                    }
                }
                return false;
            }
        }
        public int assetCount
        {
            get
            {
                return m_LoaderList.Count;
            }
        }

        public int completeCount
        {
            get
            {
                if (m_LoaderList == null || m_LoaderList.Count < 1)
                {
                    return 0;
                }
                int count = 0;
                for (int i = 0; i < m_LoaderList.Count; i++)
                {
                    Loader loader = m_LoaderList[i];
                    if (loader == null)
                    {
                        continue;
                    }
                    if (loader.isDone)
                    {
                        count++;
                    }
                }
                return count;
            }
        }

        /// <summary>
        /// Setting the same value does nothing; any change that leaves the count at zero or below
        /// tries to release the loaders.
        /// </summary>
        public int refCount
        {
            get
            {
                return m_RefCount;
            }
            set
            {
                if (m_RefCount == value)
                {
                    return;
                }
                m_RefCount = value;
                if (m_RefCount <= 0)
                {
                    CutAssetRefCount();
                }
            }
        }

        public object[] batchParams
        {
            get
            {
                return m_BatchParams;
            }
        }

        /// <summary>
        /// Fraction of loaders done, e.g. 3 of 4 gives 0.75; an empty batch or a batch with none
        /// done gives 0.
        /// </summary>
        public float progress
        {
            get
            {
                int count = assetCount;
                int complete = completeCount;
                if (count <= 0 || complete <= 0)
                {
                    return 0;
                }
                return (float)complete / count;
            }
        }

        public void AddReference()
        {
            refCount = refCount + 1;
        }

        public void RemoveReference()
        {
            refCount = refCount - 1;
        }


        /// <summary>
        /// A path for which LoaderManager returns null is left out, and paths that share a loader
        /// add it once, so batch indices follow path order only when every path yields its own
        /// loader.
        /// </summary>
        internal static LoaderBatch CreateBatch(string[] paths, BatchComplete completeFun = null,
            bool unloadAllLoadedObjects = true, EResType resType = EResType.AssetType_Default, AssetPathType pathType = AssetPathType.Type_RunAssets, bool isurl = false, params object[] arms)
        {
            LoaderBatch batch = new LoaderBatch();
            for (int i = 0; i < paths.Length; i++)
            {
                // For a loader that is already done, LoaderManager runs CheckComplete a frame
                // later; otherwise it runs when that loader completes.
                Loader loader = MonoBehaviourSingle<LoaderManager>.GetInstance().Load(paths[i],
                    batch.CheckComplete, unloadAllLoadedObjects, resType,pathType,isurl);
                if (loader == null)
                {
                    continue;
                }
                batch.AddLoader(loader);
                // Each loader gets one reference from this batch, which Reset gives back.
                loader.refCount = loader.refCount + 1;
            }
            batch.callCompleted = false;
            if (completeFun != null)
            {
                batch.completeHandler += completeFun;
            }
            if (arms != null && arms.Length > 0)
            {
                batch.m_BatchParams = new object[arms.Length];
                for (int i = 0; i < arms.Length; i++)
                {
                    batch.m_BatchParams[i] = arms[i];
                }
            }
            return batch;
        }

        /// <summary>
        /// Gives back one reference on each loader.
        /// </summary>
        public void Reset()
        {
            for (int i = 0; i < m_LoaderList.Count; i++)
            {
                Loader loader = m_LoaderList[i];
                if (loader == null)
                {
                    continue;
                }
                loader.refCount = loader.refCount - 1;
            }
        }

        /// <summary>
        /// Coroutine that waits until every loader is done, then one frame more.
        /// </summary>
        public IEnumerator Wating()
        {
            while (!isDone)
            {
                yield return 0;
            }
            yield return 0;
        }

        public Loader GetAsset(int index)
        {
            if (index < 0 || index >= assetCount)
            {
                return null;
            }
            return m_LoaderList[index];
        }

        public void LoadAll()
        {
            for (int i = m_LoaderList.Count - 1; i >= 0; i--)
            {
                if (m_LoaderList[i] == null || !m_LoaderList[i].isDone)
                {
                    continue;
                }
                m_LoaderList[i].LoadAll();
            }
        }


        /// <summary>
        /// Starts at index 1 and skips the first loader; for a GetRes list that is the main bundle,
        /// so only its dependencies are loaded.
        /// </summary>
        public void LoadAllDeps()
        {
            for (int i = m_LoaderList.Count - 1; i >= 1; i--)
            {
                if (m_LoaderList[i] == null || !m_LoaderList[i].isDone)
                {
                    continue;
                }
                m_LoaderList[i].LoadAll();
            }

        }

        /// <summary>
        /// Returns default(T) for an index out of range, a null entry or a value of another type.
        /// </summary>
        public T GetParameter<T>(int index)
        {
            if (m_BatchParams == null || index < 0 || index >= m_BatchParams.Length)
            {
                return default(T);
            }
            if (m_BatchParams[index] == null || (!(m_BatchParams[index] is T)))
            {
                return default(T);
            }
            return (T)m_BatchParams[index];
        }

        /// <summary>
        /// Sets the first loader's reference count to zero and makes its unload also destroy assets
        /// already loaded from it.
        /// </summary>
        public void ForceUnLoadMainLoader()
        {
            if (m_LoaderList == null || m_LoaderList.Count < 1)
            {
                return;
            }
            m_LoaderList[0].unloadAllLoadedObjects = true;
            m_LoaderList[0].refCount = 0;

        }

        /// <summary>
        /// Ignores a loader already in the list.
        /// </summary>
        protected void AddLoader(Loader loader)
        {
            if (m_LoaderList.Contains(loader))
            {
                return;
            }
            m_LoaderList.Add(loader);
        }

        protected void CheckComplete(Loader loader)
        {
            // Runs for each finished loader but goes on only once all are done.
            if (!isDone)
            {
                return;
            }
            if (callCompleted)
            {
                return;
            }
            callCompleted = true;
            if (completeHandler != null)
            {
                try
                {
                    // An exception from the handler is logged so the release below still happens.
                    completeHandler(this);

                }
                catch (Exception e)
                {
                    Debug.LogError(e.ToString());
                }
            }
            // Unless AddReference was called before or during the handler, this releases the
            // loaders at once, e.g. a three-path batch whose handler adds no reference drops each
            // loader's count by one.
            CutAssetRefCount();

        }

        /// <summary>
        /// Releases only when every loader is done and no batch reference remains.
        /// </summary>
        protected void CutAssetRefCount()
        {
            if (!isDone || m_RefCount > 0 || m_LoadersReleased)
            {
                return;
            }
            m_LoadersReleased = true;
            Reset();
        }
    }
}
