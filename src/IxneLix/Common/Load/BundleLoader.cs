/*
 * Loads one asset bundle from local storage as a Loader. BeginLoad opens the file asynchronously,
 * records success or an error, runs ActionComplete, and one second later allows deletion. Assets
 * are read through the bundle: Load returns single named assets, while LoadAll and Instantiate
 * load all of them into m_LoadedObjs, which stays cached until UnLoad.
 */
using UnityEngine;
using System.Collections;
using System;

namespace IxneLix.Common.Load
{
    public class BundleLoader : Loader
    {
        /// <summary>
        /// Null until BeginLoad finishes, and still null if opening the file failed.
        /// </summary>
        protected AssetBundle m_AssetBundle;
        /// <summary>
        /// Set by LoadAll so later calls return the cached array without loading again.
        /// </summary>
        protected bool m_Loaded = false;
        protected UnityEngine.Object[] m_LoadedObjs;

        public override AudioClip audioClip
        {
            get { return null; }
        }

        public override string text
        {
            get { return string.Empty; }
        }

        public override Texture2D texture
        {
            get { return null; }
        }

        /// <summary>
        /// Reported as 1 whatever the load state.
        /// </summary>
        public override float progress
        {
            get { return 1; }
        }

        public AssetBundle assetBundle
        {
            get
            {
                return m_AssetBundle;
            }
        }

        /// <summary>
        /// First cached asset, or null until LoadAll or Instantiate has filled the cache.
        /// </summary>
        public override UnityEngine.Object MainObject
        {
            get
            {
                if (m_LoadedObjs == null || m_LoadedObjs.Length < 1)
                {
                    return null;
                }
                return m_LoadedObjs[0];
            }
        }

        public override void Clear()
        {
            base.Clear();
            // unloadAllLoadedObjects decides whether Unity also destroys assets already loaded
            // from the bundle.
            UnLoad(unloadAllLoadedObjects);
        }

        public override UnityEngine.Object Instantiate()
        {

            if (assetBundle == null)
            {
                return null;
            }
            // Loads every asset on first use and instantiates the first one; later calls reuse the
            // cache.
            if (m_LoadedObjs == null)
            {
                m_LoadedObjs = assetBundle.LoadAllAssets();
            }
            if (m_LoadedObjs == null || m_LoadedObjs.Length < 1 || m_LoadedObjs[0] == null)
            {
                return null;
            }
            return GameObject.Instantiate(m_LoadedObjs[0]);
        }

        public override UnityEngine.Object Load(string name)
        {
            if (assetBundle == null)
            {
                return null;
            }
            return assetBundle.LoadAsset(name);
        }

        public override T Load<T>(string name)
        {

            if (assetBundle == null)
            {
                return default(T);
            }
            return assetBundle.LoadAsset<T>(name);

        }

        public override UnityEngine.Object[] LoadAll()
        {
            if (m_Loaded)
            {
                return m_LoadedObjs;
            }
            if (assetBundle == null)
            {
                return null;
            }
            // An exception is logged and the cache keeps its previous value, but m_Loaded is still
            // set, so the load is not retried.
            try
            {
                m_LoadedObjs = assetBundle.LoadAllAssets();
            }
            catch (Exception e)
            {
                Debug.LogError(e.ToString());
            }

            m_Loaded = true;

            return m_LoadedObjs;

        }

        public override void UnLoad(bool unloadAllLoadedObjects)
        {
            if (assetBundle == null)
            {
                return;
            }
            m_LoadedObjs = null;
            assetBundle.Unload(unloadAllLoadedObjects);
        }

        public override IEnumerator BeginLoad()
        {

            // The local bundle root is joined directly to url, so url must carry any separator.
            string path = string.Format("{0}{1}", ResourcesPath.localBundlePath, url);

            AssetBundleCreateRequest createRequest = AssetBundle.LoadFromFileAsync(path);
            yield return createRequest;
            m_AssetBundle = createRequest.assetBundle;


            m_IsDone = true;
            // The error stays empty on success; batches and callers treat any other value as
            // failure.
            m_strError = m_AssetBundle != null ? string.Empty : "BundleLoad Failed";
            ActionComplete();
            // The loader is held for one second after completion before allowDelete is set and
            // DestoryLoader runs.
            yield return new WaitForSeconds(1);
            m_AllowDelete = true;
            DestoryLoader();
        }




    }
}
