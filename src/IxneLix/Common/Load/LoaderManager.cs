/*
 * Schedules asset loads so that one loader serves each path and at most m_MaxCount loaders run at
 * a time. Loaders move from the waiting list to the loading list when started. LoadNext, hooked to
 * every loader's completion, moves each finished loader into the loaded list and starts one
 * waiting loader. Load returns the shared loader for a path and arranges the caller's callback,
 * deferring it by a frame if the loader is already done. LoadBatchAsset wraps several paths in a
 * LoaderBatch, and DestoryLoaded drops finished loaders that have no references and are allowed to
 * go.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using IxneLix.Common.Utility;

namespace IxneLix.Common.Load
{
    public class LoaderManager : MonoBehaviourSingle<LoaderManager>
    {
        /// <summary>
        /// Rising counter stamped on each Load call as nPRI, so a loader that is requested again
        /// later gets a larger value.
        /// </summary>
        protected long m_PRI = 0;
        protected List<Loader> m_LoaderWating = new List<Loader>();
        protected List<Loader> m_LoaderLoading = new List<Loader>();
        protected List<Loader> m_LoaderLoaded = new List<Loader>();
		/// <summary>
		/// Limit on loaders running at once; waiting loaders start only as running ones finish.
		/// </summary>
		protected int m_MaxCount = 10;
		internal int maxCount
		{
			get{
				return m_MaxCount;
			}
			set{
				m_MaxCount = value;
			}
		}
        internal Loader Load(string path, LoaderComplete completeFun = null,
            bool unloadAllLoadedObjects = true, EResType resType = EResType.AssetType_Default,AssetPathType pathType = AssetPathType.Type_Default,bool isurl = false)
        {
            if (string.IsNullOrEmpty(path))
            {
                return null;
            }
            // A repeat request for the same path returns the existing loader.
            Loader loader = FindLoader(path, pathType, unloadAllLoadedObjects,isurl);

            if (loader == null)
            {
                return null;
            }
            loader.nPRI = m_PRI++;
            loader.resType = resType;
            // A finished loader does not complete again, so the callback is run from a coroutine
            // instead.
            if (loader.isDone)
            {
                if (completeFun != null)
                {
                    StartCoroutine(ActionLoaderComplete(loader, completeFun));
                }
            }
            else
            {
                // Otherwise the caller's callback is added to the loader's completion handler.
                loader.completeHandler += completeFun;
            }
            return loader;
        }

        internal LoaderBatch LoadBatchAsset(string[] paths, BatchComplete completeFun = null,
            bool unloadAllLoadedObjects = true, EResType resType = EResType.AssetType_Default, AssetPathType pathType = AssetPathType.Type_Default, bool isurl = false, params object[] arms)
        {
            LoaderBatch batch = LoaderBatch.CreateBatch(paths, completeFun, unloadAllLoadedObjects, resType,pathType,isurl, arms);
            return batch;
        }

        /// <summary>
        /// Searches the loaded, loading and waiting lists in that order, matching on url only; a
        /// hit takes this caller's unloadAllLoadedObjects flag and overrides the value earlier
        /// callers set.
        /// </summary>
        protected Loader FindLoader(string path, AssetPathType pathType, bool unloadAllLoadedObjects = true,bool isurl = false)
        {
            if (string.IsNullOrEmpty(path))
            {
                return null;
            }
            if(path.EndsWith("lizi_00015_png.bundle"))
            {
                Debug.LogErrorFormat(".........................................load lizi00015 {0} {1} {2}", m_LoaderLoaded.Count, m_LoaderLoading.Count, m_LoaderWating.Count);
            }
            for (int i = 0; i < m_LoaderLoaded.Count; i++)
            {
                Loader loader = m_LoaderLoaded[i];
                if (loader == null)
                {
                    continue;
                }
                if (string.Equals(path, loader.url))
                {
                    loader.unloadAllLoadedObjects = unloadAllLoadedObjects;
                    return loader;
                }
            }
            for (int i = 0; i < m_LoaderLoading.Count; i++)
            {
                Loader loader = m_LoaderLoading[i];
                if (loader == null)
                {
                    continue;
                }
                if (string.Equals(path, loader.url))
                {
                    loader.unloadAllLoadedObjects = unloadAllLoadedObjects;
                    return loader;
                }
            }
            for (int i = 0; i < m_LoaderWating.Count; i++)
            {
                Loader loader = m_LoaderWating[i];
                if (loader == null)
                {
                    continue;
                }
                if (string.Equals(path, loader.url))
                {
                    loader.unloadAllLoadedObjects = unloadAllLoadedObjects;
                    return loader;
                }
            }
            // Web paths always get a WWWLoader, whatever loader type is configured.
            if(isurl)
            {
                Loader urlLoader = new WWWLoader();

                urlLoader.unloadAllLoadedObjects = unloadAllLoadedObjects;
                urlLoader.url = path;
                urlLoader.pathType = pathType;

                urlLoader.completeHandler += LoadNext;

                if (m_LoaderLoading.Count < m_MaxCount)
                {
                    StartCoroutine(urlLoader.BeginLoad());
                    m_LoaderLoading.Add(urlLoader);
                }
                else
                {
                    m_LoaderWating.Add(urlLoader);
                }
                return urlLoader;
            }

            Loader newLoad = null;
            // Otherwise the loader class follows the configured LoaderType, and any type other
            // than AssetBundle or Local gets a WWWLoader.
            switch (ResourcesSetting.LoaderType)
            {
                case ELoaderType.LoaderType_AssetBundle:
                    newLoad = new BundleLoader();
                    break;
                case ELoaderType.LoaderType_Local:
                    newLoad = new ResourceLoader();
                    break;
                default:
                    newLoad = new WWWLoader();
                    break;

            }

            newLoad.unloadAllLoadedObjects = unloadAllLoadedObjects;
            newLoad.url = path;
            newLoad.pathType = pathType;

            // LoadNext is hooked before the loader starts, so its completion moves it out of the
            // loading list.
            newLoad.completeHandler += LoadNext;

            // E.g. with the limit at 10 and 10 loaders running, the 11th loader waits until one
            // finishes.
            if (m_LoaderLoading.Count < m_MaxCount)
            {
                StartCoroutine(newLoad.BeginLoad());
                m_LoaderLoading.Add(newLoad);
            }
            else
            {
                m_LoaderWating.Add(newLoad);
            }
            return newLoad;
        }

        protected void LoadNext(Loader loader)
        {
            if (loader == null)
            {
                return;
            }
            // The loader is added to the loaded list even if it was not in the loading list.
            if (m_LoaderLoading.Contains(loader))
            {
                m_LoaderLoading.Remove(loader);
            }
            m_LoaderLoaded.Add(loader);

            if (m_LoaderWating.Count <= 0)
            {
                return;
            }
            // Higher resType first, then higher nPRI (the later request).
            m_LoaderWating.Sort((Loader left, Loader right) =>
            {
                if (left.resType != right.resType)
                {
                    return left.resType > right.resType ? -1 : 1;
                }
                return right.nPRI.CompareTo(left.nPRI);
            });
            // One waiting loader starts for each loader that finishes, so the running count stays
            // at the limit while loaders are waiting.
            Loader waiting = m_LoaderWating[0];

            m_LoaderWating.RemoveAt(0);
            m_LoaderLoading.Add(waiting);
            StartCoroutine(waiting.BeginLoad());


        }

        /// <summary>
        /// Removes a loader from the loaded list only when it has no references and allowDelete is
        /// set; a later request for its path then creates a new loader.
        /// </summary>
        public void DestoryLoaded(Loader loader)
        {
            if (loader == null || loader.refCount > 0 || !loader.allowDelete)
            {
                return;
            }
            if (!m_LoaderLoaded.Contains(loader))
            {
                return;
            }
            m_LoaderLoaded.Remove(loader);
        }

        /// <summary>
        /// Holds a reference across the one-frame wait, so DestoryLoaded leaves the loader in place
        /// until the callback has run; exceptions from the callback are logged.
        /// </summary>
        protected IEnumerator ActionLoaderComplete(Loader loader, LoaderComplete completeFun = null)
        {
            if (loader == null || completeFun == null)
            {
                yield break;
            }
            loader.refCount++;
            yield return 0;
            try
            {
                completeFun(loader);
            }
            catch (Exception e)
            {
                Debug.LogError(e.ToString());
            }
            loader.refCount--;

        }
    }
}
