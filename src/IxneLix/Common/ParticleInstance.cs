/*
 * Holds one pooled effect. ParticleManager hands out this component, and LoadRes asks the manager
 * for the effect object under a key. OnParticleLoaded then parents that object here, which can
 * happen inside the same call when the manager has one cached. Play, Stop and SetDuration drive
 * the timer IsEnd reads, and SetAutoRemove makes Update give the instance back to the manager at a
 * set time. Clear runs before pooling: it returns the effect object to the manager's cache and
 * resets the load and timing state, so a reused instance starts without its former key or
 * callbacks.
 */
using System;
using IxneLix.Common.Utility;
using UnityEngine;

namespace IxneLix.Common
{
    public class ParticleInstance : MonoBehaviour
    {
        /// <summary>
        /// Fired once by OnParticleLoaded after an object is attached, then emptied; Clear also
        /// empties it, so subscribers from an earlier use never fire on a reused instance.
        /// </summary>
        public event Action<ParticleInstance> OnParticleLoadedComplete;

        public string m_ParticleKey = string.Empty;

        protected Transform m_RootTran = null;
        public Transform rootTran
        {
            get
            {
                if (m_RootTran == null)
                {
                    m_RootTran = this.transform;
                }
                return m_RootTran;
            }
        }

        /// <summary>
        /// GameObject layer given to the effect object and its children on load; separate from the
        /// renderer sorting order that SetSortLayer sets.
        /// </summary>
        protected int m_Layer = 0;

        protected bool m_AutoRemove = false;
        protected float m_RemoveTime;

        /// <summary>
        /// Update hands the instance back on the first frame after the deadline: at Time.time 12.0
        /// with durtion 2.5 it goes back after 14.5. unFollow detaches it, so it no longer moves
        /// with its former parent.
        /// </summary>
        public void SetAutoRemove(float durtion, bool unFollow)
        {
            m_AutoRemove = true;
            m_RemoveTime = Time.time + durtion;
            if (unFollow)
            {
                rootTran.parent = null;
            }
        }

        protected float m_Default_Duration = 5.0f;

        protected GameObject m_ParticleObj = null;

        protected bool m_Failed = false;
        public bool loadFailed
        {
            get
            {
                return m_Failed;
            }
        }

        public EParticleType particleType { get; set; }

        /// <summary>
        /// 特效构件实例
        /// </summary>
        public GameObject ParticleObj
        {
            get
            {
                return m_ParticleObj;
            }
        }

        /// <summary>
        /// 是否载入完成
        /// </summary>
        public bool Loaded
        {
            get;
            private set;
        }

        /// <summary>
        /// 播放
        /// </summary>
        public void Play()
        {
            // Restarts the timer IsEnd measures; if the object has not arrived yet, m_Playing
            // makes OnParticleLoaded show it on arrival.
            m_StartTime = Time.time;
            m_Playing = true;
            if (m_ParticleObj != null)
            {
                m_ParticleObj.SetActive(true);
            }
        }

        /// <summary>
        /// 停止
        /// </summary>
        public void Stop()
        {
            // Makes IsEnd report the end, and keeps an object that arrives later hidden.
            m_Playing = false;
            if (m_ParticleObj != null)
            {
                m_ParticleObj.SetActive(false);
            }
        }

        public void SetParent(Transform p_root)
        {
            rootTran.SetParent(p_root);
        }

        public void SetPostion(Vector3 pos)
        {
            rootTran.position = pos;
        }

        public void SetScale(Vector3 p_scal)
        {
            rootTran.localScale = p_scal;
        }

        public void SetRotation(Quaternion p_rotation)
        {
            rootTran.rotation = p_rotation;
        }

        public void SetSortLayer(int layer, string layerName = null, Transform target = null)
        {
            if (target == null)
            {
                target = rootTran;
            }

            // Each child is set and then recursed into, so the whole subtree below target takes
            // the order while target's own Renderer is left untouched.
            foreach (Transform tran in target.GetChildren())
            {
                Renderer render_comp = tran.GetComponent<Renderer>();
                if (render_comp)
                {
                    render_comp.sortingOrder = layer;
                    if (!string.IsNullOrEmpty(layerName))
                    {
                        render_comp.sortingLayerName = layerName;
                    }
                }
                SetSortLayer(layer, layerName, tran);
            }
        }

        #region Clear & Load

        internal void Clear()
        {
            m_AutoRemove = false;
            m_RemoveTime = 0;
            OnParticleLoadedComplete = null;
            if (m_ParticleObj != null)
            {
                // Uses m_ParticleKey before it is reset below, so the object goes back under the
                // key it was loaded with.
                MonoBehaviourSingle<ParticleManager>.GetInstance().AddObjCache(m_ParticleKey, m_ParticleObj);
                m_ParticleObj = null;
            }
            Loaded = false;
            m_ParticleKey = string.Empty;
            m_Layer = 0;
            m_Playing = false;
            m_Failed = false;

            m_UseLogicDuration = false;
            m_Duration = 0;
            m_IsLoop = false;
        }

        internal void LoadRes(string key, int layer)
        {
            // Key and layer are stored first, because OnParticleLoaded can run inside the manager
            // call below and needs both.
            m_ParticleKey = key;
            m_Layer = layer;
            //特效加载后即播放
            m_StartTime = Time.time;
            m_Playing = true;
            MonoBehaviourSingle<ParticleManager>.GetInstance().LoadRes(key, OnParticleLoaded);
        }

        /// <summary>
        /// 特效加载完成时的回调
        /// </summary>
        protected bool OnParticleLoaded(string key, GameObject gObj)
        {
            // A reply for another key (the instance was cleared or reused meanwhile), or one
            // arriving while the instance sits deactivated in the pool, goes back to the manager's
            // cache instead of being attached.
            if (!string.Equals(key, m_ParticleKey) || !base.gameObject.activeSelf)
            {
                MonoBehaviourSingle<ParticleManager>.GetInstance().AddObjCache(key, gObj);
                return false;
            }
            // Set even when no object came, so Loaded means an answer arrived, while loadFailed
            // tells whether it held an object.
            Loaded = true;

            if (gObj == null)
            {
                m_Failed = true;
                return false;
            }

            m_ParticleObj = gObj;
            Transform particle_tran = m_ParticleObj.transform;
            particle_tran.parent = rootTran;
            particle_tran.localPosition = Vector3.zero;
            particle_tran.localScale = Vector3.one;
            particle_tran.localEulerAngles = Vector3.zero;
            ObjectCommon.SetObjectAndChildrenLayer(m_ParticleObj, m_Layer);
            m_ParticleObj.SetActive(m_Playing);

            if (OnParticleLoadedComplete != null)
            {
                OnParticleLoadedComplete(this);
                OnParticleLoadedComplete = null;
            }
            return true;
        }

        public bool AddLoadedCallBack(Action<ParticleInstance> callBack)
        {
            if (callBack == null)
            {
                return false;
            }

            // Already loaded: the callback runs at once; otherwise it waits for OnParticleLoaded.
            if (m_ParticleObj != null)
            {
                callBack(this);
                return true;
            }
            OnParticleLoadedComplete += callBack;
            return true;
        }

        #endregion

        #region Update

        void Update()
        {
            // Runs only while the object is active; AddCache clears the instance and pools it,
            // which also deactivates it.
            if (m_AutoRemove && Time.time > m_RemoveTime)
            {
                m_AutoRemove = false;
                MonoBehaviourSingle<ParticleManager>.GetInstance().AddCache(this);
            }
        }

        protected bool m_Playing = false;
        protected float m_StartTime;

        protected bool m_UseLogicDuration = false;
        protected bool m_IsLoop = false;
        protected float m_Duration = 0.0f;
        public bool IsEnd()
        {
            // A looping effect given a duration through SetDuration never ends by time.
            if (m_UseLogicDuration && m_IsLoop)
            {
                return false;
            }

            if (!m_Playing)
            {
                return true;
            }

            // With no SetDuration and Play at 10.0, this turns true once Time.time reaches 15.0;
            // after SetDuration(false, 2) it turns true at 12.0.
            return Time.time - m_StartTime >= (m_UseLogicDuration ? m_Duration : m_Default_Duration);
        }

        public void SetDuration(bool loop, float duration)
        {
            m_UseLogicDuration = true;
            m_Duration = duration;
            m_IsLoop = loop;
        }
        #endregion

    }

}
