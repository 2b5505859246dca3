/*
 * Keeps one persistent manager object that hands out pooled HttpAccessor components for web
 * requests and refuses a new request while a tracked accessor is still loading the same URL.
 * StartRequestGet takes an accessor from the pool, activates it, starts it and adds it to the
 * active list. Update ticks the pool and returns finished accessors to it after resetting them.
 * The instance property creates the manager on a DontDestroyOnLoad object, and Awake builds the
 * pool and list that the other methods rely on.
 */
using UnityEngine;
using System.Collections.Generic;
using IxneLix.Common;

namespace IxneLix.Common
{
    //Http Request管理器
    public class HttpAccessorManager : MonoBehaviour
    {
        /// <summary>
        /// Finished accessors go back here in Update and are drawn out again in StartRequestGet, so
        /// component objects are reused rather than created per request.
        /// </summary>
        protected MonoBehaviourPool<HttpAccessor> mHttpPool = null;
        List<HttpAccessor> mHttpAccessorList;
        private static HttpAccessorManager mInst = null;
        public static HttpAccessorManager instance
        {
            get
            {
                // The first access builds the manager, and every later caller shares that same
                // object across scene loads.
                if (mInst == null)
                {      
                    GameObject inst = new GameObject("HttpManager");
                    DontDestroyOnLoad(inst);
                    mInst = inst.AddComponent<HttpAccessorManager>();
                }
                    
                return mInst;
            }
        }
        void Awake()
        {
            OnInit();
        }

        public HttpAccessorManager()
        {
        }

        protected void OnInit()
        {
            mHttpPool = new MonoBehaviourPool<HttpAccessor>();
            mHttpAccessorList = new List<HttpAccessor>();
        }

        // Update is called once per frame
        public void Update()
        {
            // Awake has not yet created the pool, so there is nothing to tick or recycle.
            if (mHttpPool == null) return;
            mHttpPool.Update();
            for (int i = 0; i < mHttpAccessorList.Count; i++)
            {
                HttpAccessor HA = mHttpAccessorList[i];
                if (HA == null)
                {
                    continue;
                }
                // The loop breaks after one removal, so RemoveAt never shifts an unvisited entry
                // under the index; if two requests end in the same frame, the second is recycled
                // on the next frame.
                if (HA.HttpEnd)
                {
                    mHttpAccessorList.RemoveAt(i);
                    HA.Reset();
                    mHttpPool.AddToCache(HA);
                    break;
                }
            }
        }

        /// <summary>
        /// Asks each tracked accessor whether it is loading this exact URL string.
        /// </summary>
        private bool IsLoading(string url)
        {
            for (int i = 0; i < mHttpAccessorList.Count; i++)
            {
                HttpAccessor HA = mHttpAccessorList[i];
                if (HA == null)
                {
                    continue;
                }
                if (HA.IsLoading(url)) return true;
            }
            return false;
        }

        public bool StartRequestGet(string url, HttpAccessor.ResponseDelegate callback, int timeout = 3000, bool retryOnce = false, WWWForm postForm = null)
        {
            // A duplicate URL returns false and the callback is not registered, so the second
            // caller gets no response through this call.
            if (IsLoading(url))
            {
                return false;
            }

            HttpAccessor request = mHttpPool.GetMonoBehaviour();

            if (request == null)
            {
                return false;
            }

			// The pooled object is activated before its request starts.
			request.gameObject.SetActive (true);
            request.StartRequestGet(url, callback, timeout, retryOnce, postForm);

            // Tracking the accessor lets Update recycle it once HttpEnd is set and lets IsLoading
            // block duplicates meanwhile.
            mHttpAccessorList.Add(request);
            return true;
        }
    }
}
