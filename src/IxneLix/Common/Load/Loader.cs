/*
 * One asset load shared by everyone who asks for the same path: BeginLoad (run by LoaderManager) fills it, sets
 * isDone/error and calls ActionComplete; callers hold it by refCount. Once it is done, allowed to go and no longer
 * referenced, DestoryLoader hands it back to LoaderManager and clears it.
 */
using System;
using System.Collections;
using IxneLix.Common.Utility;
using UnityEngine;

namespace IxneLix.Common.Load
{
    public abstract class Loader
    {
        protected bool m_IsDone;
        protected string m_strError;
        protected bool m_AllowDelete;
        protected int m_RefCount;

        public string url;
        public AssetPathType pathType;
        public EResType resType;
        /// <summary>Request order stamp from LoaderManager; later requests have larger values.</summary>
        public long nPRI;
        public bool unloadAllLoadedObjects = true;
        public LoaderComplete completeHandler;

        public bool isDone
        {
            get { return m_IsDone; }
        }

        public string error
        {
            get { return m_strError; }
        }

        public bool allowDelete
        {
            get { return m_AllowDelete; }
        }

        /// <summary>Dropping to zero or below lets the loader go (once it may).</summary>
        public int refCount
        {
            get { return m_RefCount; }
            set
            {
                m_RefCount = value;
                if (m_RefCount <= 0)
                    DestoryLoader();
            }
        }

        public abstract IEnumerator BeginLoad();

        public virtual float progress
        {
            get { return m_IsDone ? 1 : 0; }
        }

        public virtual string text
        {
            get { return string.Empty; }
        }

        public virtual Texture2D texture
        {
            get { return null; }
        }

        public virtual AudioClip audioClip
        {
            get { return null; }
        }

        public virtual UnityEngine.Object MainObject
        {
            get { return null; }
        }

        public virtual UnityEngine.Object Instantiate()
        {
            UnityEngine.Object main = MainObject;
            return main == null ? null : UnityEngine.Object.Instantiate(main);
        }

        public T Instantiate<T>() where T : UnityEngine.Object
        {
            return Instantiate() as T;
        }

        public virtual UnityEngine.Object Load(string name)
        {
            return null;
        }

        public virtual T Load<T>(string name) where T : UnityEngine.Object
        {
            return Load(name) as T;
        }

        public virtual UnityEngine.Object[] LoadAll()
        {
            return null;
        }

        public virtual void UnLoad(bool unloadAllLoadedObjects)
        {
        }

        /// <summary>Unloads what was loaded, keeping the objects already made from it.</summary>
        public void UnLoad()
        {
            UnLoad(false);
        }

        public virtual void Clear()
        {
            completeHandler = null;
        }

        public IEnumerator Wating()
        {
            while (!m_IsDone)
            {
                yield return 0;
            }
        }

        protected void ActionComplete()
        {
            LoaderComplete handler = completeHandler;
            completeHandler = null;
            if (handler == null)
                return;
            foreach (LoaderComplete complete in handler.GetInvocationList())
            {
                try
                {
                    complete(this);
                }
                catch (Exception e)
                {
                    Debug.LogError(e.ToString());
                }
            }
        }

        protected void DestoryLoader()
        {
            if (m_RefCount > 0 || !m_AllowDelete)
                return;
            MonoBehaviourSingle<LoaderManager>.GetInstance().DestoryLoaded(this);
            Clear();
        }
    }
}
