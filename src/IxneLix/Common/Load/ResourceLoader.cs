/*
 * Loads one object from the packaged Resources folder and serves it through the shared Loader
 * accessors. BeginLoad is the entry coroutine. It waits on Resources.LoadAsync for url, stores the
 * result in mLoadObject, records the done and error state, fires the completion hook and then lets
 * the loader be deleted. Every accessor reads mLoadObject, so until the load finishes they return
 * zero, empty or null.
 */
namespace IxneLix.Common.Load
{
    using System;
    using System.Collections;
    using UnityEngine;

    public class ResourceLoader : Loader
    {
        protected UnityEngine.Object mLoadObject;

        /// <summary>
        /// LoadAll reuses this single-slot array, so each call overwrites slot 0 and returns the
        /// same array instance.
        /// </summary>
        private UnityEngine.Object[] mLoadAll = new UnityEngine.Object[1];

        public override float progress
        {
            get
            {
                // Progress goes straight from 0 to 1, with no values in between.
                return mLoadObject == null ? 0 : 1;
            }
        }

        public override string text
        {
            get
            {
                if (mLoadObject == null) return string.Empty;
                TextAsset txt = mLoadObject as TextAsset;
                if (txt == null) return string.Empty;
                return txt.text;
            }
        }

        public override Texture2D texture
        {
            get
            {
                if (mLoadObject == null) return null;
                return mLoadObject as Texture2D;
            }
        }

        public override AudioClip audioClip
        {
            get
            {
                if (mLoadObject == null) return null;
                return mLoadObject as AudioClip;
            }
        }
        public override UnityEngine.Object MainObject
        {
            get
            {
                return mLoadObject;
            }
        }

        public override UnityEngine.Object Instantiate()
        {
            if (mLoadObject == null)
                return null;
            // Textures are handed back as the loaded object itself, not cloned. Any other object
            // gets a new copy that keeps the source name.
            if (mLoadObject is Texture)
                return mLoadObject;
            UnityEngine.Object o = UnityEngine.Object.Instantiate(mLoadObject);
            o.name = mLoadObject.name;
            return o;
        }

        public override UnityEngine.Object Load(string name)
        {
            // The name is ignored, because this loader holds only one object.
            return mLoadObject;
        }

        public override UnityEngine.Object[] LoadAll()
        {
            mLoadAll[0] = mLoadObject;
            return mLoadAll;
        }

        public override IEnumerator BeginLoad()
        {
            ResourceRequest request = (UnityEngine.Resources.LoadAsync(url));
            yield return request;
            mLoadObject = request.asset;
            m_IsDone = true;
            // Done and error are both set before ActionComplete runs, so the state is final by
            // then. A null asset gives a non-empty error.
            m_strError = mLoadObject != null ? string.Empty : "ResLoad Failed";
            
            ActionComplete();

            m_AllowDelete = true;
            DestoryLoader();
        }
    }
}
