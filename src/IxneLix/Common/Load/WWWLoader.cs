/*
 * Loads a file through Unity's WWW request, used for downloaded asset bundles, and serves its
 * text, texture, audio or bundle contents. BeginLoad starts the request for url, waits for it,
 * records the error and fires the completion hook. It then waits one more second before the loader
 * may be deleted. All bundle access goes through the assetBundle property, which stays null until
 * the request finishes without error, so Instantiate, Load, LoadAll and UnLoad do nothing before
 * then. Assets read from the bundle are kept in m_LoadedObjs for reuse.
 */
namespace IxneLix.Common.Load
{
    using System;
    using System.Collections;
    using UnityEngine;

    public class WWWLoader : Loader
    {
        protected UnityEngine.WWW m_CurWWW;

        /// <summary>
        /// This is set once LoadAll has run, even if loading threw. Later LoadAll calls then return
        /// the stored array without reading the bundle again.
        /// </summary>
        protected bool m_Loaded = false;
        protected UnityEngine.Object[] m_LoadedObjs;

       
        public WWWLoader()
        {
        }

        public override float progress
        {
            get
            {
                if (m_CurWWW == null) return 0;
                return m_CurWWW.progress;
            }
        }

        public override string text
        {
            get
            {
                if (m_CurWWW == null) return null;
                return m_CurWWW.text;
            }
        }

        public override Texture2D texture
        {
            get
            {
                if (m_CurWWW == null) return null;
                return m_CurWWW.texture;
            }
        }

        public override AudioClip audioClip
        {
            get
            {
                if (m_CurWWW == null) return null;
                return m_CurWWW.GetAudioClip();
            }
        }

        public AssetBundle assetBundle
        {
            get
            {
                if (m_CurWWW == null || !m_CurWWW.isDone) return null;
                if (!System.String.IsNullOrEmpty(m_CurWWW.error))
                {
                    return null;
                }
                return m_CurWWW.assetBundle;
            }
        }

        public override UnityEngine.Object MainObject
        {
            get
            {
                // MainObject only has a value after Instantiate or LoadAll has filled
                // m_LoadedObjs; it is the first of the loaded assets.
                if (m_LoadedObjs == null || m_LoadedObjs.Length == 0) return null;
                return m_LoadedObjs[0];
            }
        }

        public override void Clear()
        {
            base.Clear();
            // The bundle is unloaded before the request is disposed, because assetBundle reads
            // m_CurWWW and returns null once m_CurWWW is cleared.
            UnLoad(unloadAllLoadedObjects);
            if (m_CurWWW != null)
            {
                m_CurWWW.Dispose();
                m_CurWWW = null;
            }
        }

        public override UnityEngine.Object Instantiate()
        {
            if (assetBundle == null) return null;
         
            if (m_LoadedObjs == null)
            {
                // Every asset in the bundle is loaded on the first call only; later calls clone
                // the first stored asset.
                m_LoadedObjs = assetBundle.LoadAllAssets();
            }
            if (m_LoadedObjs == null || m_LoadedObjs.Length < 1 || m_LoadedObjs[0] == null) return null;
            return UnityEngine.Object.Instantiate(m_LoadedObjs[0]);
        }

        public override UnityEngine.Object Load(string name)
        {
            if (assetBundle == null) return null;
            return assetBundle.LoadAsset(name);
        }

        public override T Load<T>(string name)
        {
            if (assetBundle == null) return default(T);
            return assetBundle.LoadAsset<T>(name);
        }

        public override UnityEngine.Object[] LoadAll()
        {
            if (m_Loaded) return m_LoadedObjs;
            if (assetBundle == null) return null;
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
            if (assetBundle == null) return;
		    m_LoadedObjs = null;
            m_Loaded = false;
            assetBundle.Unload(unloadAllLoadedObjects);
        }

        public override IEnumerator BeginLoad()
        {
            // Before a new request replaces the old one, the old bundle is unloaded while objects
            // already created from it are kept.
            if (m_CurWWW != null)
            {
                UnLoad(false);
                m_CurWWW.Dispose();
                m_CurWWW = null;
            }

            string path = url;
            m_CurWWW = new WWW(path);

            yield return m_CurWWW;
            m_strError = m_CurWWW.error;
            
            m_IsDone = true;
            ActionComplete();
            // Deletion is allowed only one second after the completion handlers have run.
            yield return  new WaitForSeconds(1);

            m_AllowDelete = true;
            DestoryLoader();
        }
    }
}
