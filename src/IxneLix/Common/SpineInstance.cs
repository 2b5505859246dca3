/*
 * Holds one Spine skeleton object on a pooled GameObject, loading it by key and controlling its
 * animation, placement and rendering. LoadRes asks SpineResMgr for the object, and OnSpineLoaded
 * receives it and parents it under this root with an identity local transform. OnSpineLoaded also
 * applies the layer, picks up the SkeletonAnimation, replays a Play call made before loading and
 * fires the one-shot load event. Play, Stop and the queueing methods act on that component's
 * AnimationState, and IsEnd judges completion either by a duration from SetDuration or by the
 * current track entry. Clear hands the skeleton back to SpineResMgr's cache, removes the instance
 * from SpineManager's counters and resets the fields for reuse from the pool; Update triggers this
 * through SpineManager once a SetAutoRemove deadline passes.
 */
using IxneLix.Common.Utility;
using IxneLix.Common.Resource;
using UnityEngine;
using Spine;
using Spine.Unity;

namespace IxneLix.Common
{
    public class SpineInstance : MonoBehaviour
    {
        //用以寻找从SpineMgr中回收对象池的id
        public int Id { get; set; }

        public delegate void SpineLoadedComplete(SpineInstance spineSystem);

        public event SpineLoadedComplete OnSpineLoadedComplete;

        /// <summary>
        /// Key of the requested resource. OnSpineLoaded hands back any delivered object whose key
        /// differs from it, and Clear empties it.
        /// </summary>
        public string m_SpineKey = string.Empty;
        protected GameObject m_Root = null;
        protected GameObject root
        {
            get
            {
                if (m_Root == null)
                {
                    // Resolved lazily to the host GameObject, so rootTran is the transform the
                    // skeleton gets parented under.
                    m_Root = this.gameObject;
                }
                return m_Root;
            }
        }

        protected Transform m_RootTran = null;
        public Transform rootTran
        {
            get
            {
                if (m_RootTran == null && root != null)
                {
                    m_RootTran = root.transform;
                }
                return m_RootTran;
            }
        }

        protected int m_Layer = 0;

        protected bool m_AutoRemove = false;
        protected float m_RemoveTime;

        /// <summary>
        /// m_RemoveTime is absolute: with Time.time 10 and durtion 2, Update recycles the instance
        /// on the first frame after 12. With unFollow the root is detached to the scene root, so it
        /// stops moving with its former parent.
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

        protected TrackEntry m_Current = null;

        /// <summary>
        /// Filled lazily by SpineAnimations from the skeleton data and reset by Clear.
        /// </summary>
        protected Spine.Animation[] mSpineAnimations = null;
        protected float m_Default_Duration = 5.0f;

        protected GameObject m_SpineObj = null;

        bool loaded = false;

        protected bool m_Failed = false;
        public bool loadFailed
        {
            get
            {
                return m_Failed;
            }
        }

        public bool empty
        {
            get
            {
                return loadFailed;
            }
        }

        /// <summary>
        /// Set by any Play call, even one made before loading; OnSpineLoaded uses it to start the
        /// default animation once the skeleton arrives.
        /// </summary>
        protected bool m_Playing = false;

        protected ESpineType mSpineType;
        public ESpineType spineType
        {
            get
            {
                return mSpineType;
            }
            set
            {
                mSpineType = value;
            }
        }

        public int layer
        {
            set
            {
                // Skips the hierarchy walk when the value is unchanged; OnSpineLoaded also applies
                // the stored value to the skeleton.
                if (m_Layer == value)
                {
                    return;
                }
                m_Layer = value;
                ObjectCommon.SetObjectAndChildrenLayer(this.gameObject, m_Layer);
            }
        }

        /// <summary>
        /// 动画数据
        /// SkeletonData中保存的就是动画信息
        /// </summary>
        public SkeletonData AnimaData
        {
            get
            {
                // Null until a skeleton with a SkeletonAnimation has loaded.
                return m_MainSpineAnima != null ? m_MainSpineAnima.Skeleton.Data : null;
            }
        }


        /// <summary>
        /// 获取、设置当前播放动画
        /// </summary>
        public string AnimationName
        {
            get
            {
                if (m_MainSpineAnima == null)
                    return null;
                return m_MainSpineAnima.AnimationName;
            }
            set
            {
                if (m_MainSpineAnima == null)
                    return;
                m_MainSpineAnima.AnimationName = value;
            }
        }

        /// <summary>
        /// 获取动画名
        /// </summary>
        public Spine.Animation GetAnimationByName(string p_name)
        {
            if (m_MainSpineAnima == null)
                return null;
            return m_MainSpineAnima.skeleton.data.FindAnimation(p_name);
        }

        public Spine.Animation[] SpineAnimations
        {
            get
            {
                // Needs the skeleton object. Before loading this returns null, which Play uses to
                // tell that nothing can be played yet.
                if (mSpineAnimations == null && m_SpineObj != null)
                {
                    mSpineAnimations = AnimaData.animations.Items;
                }
                return mSpineAnimations;
            }
        }

        /// <summary>
        /// 当前处于播放状态的动画片段
        /// </summary>
        public Spine.AnimationState AnimaState
        {
            get
            {
                // Refreshes m_State while a skeleton is attached; otherwise returns whatever was
                // last stored.
                if (m_MainSpineAnima != null)
                {
                    m_State = m_MainSpineAnima.state;
                }
                return m_State;
            }
        }

        /// <summary>
        /// 播放速率
        /// </summary>
        public float TimeScale
        {
            // Both accessors go straight to the loaded component, so they need a loaded skeleton.
            get
            {
                return m_MainSpineAnima.state.TimeScale;
            }
            set
            {
                m_MainSpineAnima.state.TimeScale = value;
            }
        }

        public float Duration(int p_index)
        {
            // A duration set through SetDuration wins. Otherwise p_index indexes the skeleton's
            // animation list, and before loading the 5-second default is returned.
            if (m_UseLogicDuration)
            {
                return m_Duration;
            }
            return m_MainSpineAnima != null ? AnimaData.animations.Items[p_index].Duration : m_Default_Duration;
        }

        protected SpineComplete mSpineCompleteFun = null;
        protected Spine.Unity.SkeletonAnimation m_MainSpineAnima;
        protected Spine.AnimationState m_State;
        /// <summary>
        /// spline构件实例
        /// </summary>
        public GameObject SpineObj
        {
            get
            {
                return m_SpineObj;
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

        public int SortLayer
        {
            get
            {
                // Reads the sorting order of the renderer on the skeleton object itself, not on
                // its children; SpineObj must already be loaded.
                Renderer render_tex = SpineObj.GetComponent<Renderer>();
                if (render_tex != null)
                {
                    return render_tex.sortingOrder;
                }
                return 0;
            }
        }

        /// <summary>
        /// 播放默认动画
        /// </summary>
        public void Play(bool p_isloop = true)
        {
            // Before loading nothing can be played, so only the request is recorded, and
            // OnSpineLoaded calls this method again.
            if (SpineAnimations == null)
            {
                m_Playing = true;
                return;
            }
            // The default is the first animation in the skeleton data, on track 0.
            Play(0, SpineAnimations[0], p_isloop);
        }

        /// <summary>
        /// 播放
        /// </summary>
        public TrackEntry Play(string p_name, bool p_isloop = true)
        {
            Spine.Animation obj_anima = GetAnimationByName(p_name);
            if (obj_anima == null)
                return null;
            return Play(0, obj_anima, p_isloop);
        }

        public TrackEntry Play(int p_index, string p_name, bool p_isloop = true)
        {
            Spine.Animation obj_anima = GetAnimationByName(p_name);
            if (obj_anima == null)
                return null;
            return Play(p_index, obj_anima, p_isloop);
        }

        /// <summary>
        /// 播放
        /// </summary>
        /// 循环队列中不能存在相同名字的动画片段(默认情况为0)
        public TrackEntry Play(int p_index, Spine.Animation p_anima, bool p_isloop = true)
        {
            // The start time and playing flag are set before the null checks, so a request made
            // before loading is remembered. It is replayed as the default first animation,
            // looping, not as p_anima.
            m_StartTime = Time.time;

            m_Playing = true;
            if (m_SpineObj == null)
                return null;
            if (SpineAnimations == null)
                return null;
            if (m_MainSpineAnima != null)
                m_Current = AnimaState.SetAnimation(p_index, p_anima, p_isloop);
            return m_Current;
        }

        /// <summary>
        /// 将制定的动画片段加入并且播放
        /// </summary>
        public TrackEntry DelyPlay(int p_index, Spine.Animation p_anima, float p_delay, bool p_isloop = true)
        {
            // Queues p_anima after the current entry on the track, starting p_delay later. It
            // needs an AnimationState, which exists once a skeleton has loaded.
            return m_Current = AnimaState.AddAnimation(p_index, p_anima, p_isloop, p_delay);
        }

        public TrackEntry DelayPlay(int p_index, string p_name, float p_delay, bool p_isloop = true)
        {
            return m_Current = AnimaState.AddAnimation(p_index, p_name, p_isloop, p_delay);
        }

        /// <summary>
        /// 停止
        /// </summary>
        public void Stop()
        {
            m_Playing = false;
            if (m_SpineObj == null)
                return;
            // Clears every track and returns the bones to the setup pose.
            ClearAnimationSetupPose();
            if (m_Current != null)
            {
                m_Current = null;
            }
        }

        private void ClearAnimationSetupPose()
        {
            if (m_MainSpineAnima == null)
            {
                Debug.LogWarning("Animation was stopped but preview doesn't exist. It's possible that the Preview Panel is closed.");
                return;
            }

            m_MainSpineAnima.AnimationState.ClearTracks();
            m_MainSpineAnima.Skeleton.SetToSetupPose();
        }

        public Spine.Bone FindBone(string name)
        {
            return m_MainSpineAnima == null ? null : m_MainSpineAnima.Skeleton.FindBone(name);
        }

        public void SetParent(Transform p_root)
        {
            if (rootTran == null)
            {
                return;
            }
            rootTran.SetParent(p_root);
        }

        public void SetPostion(Vector3 pos)
        {
            if (rootTran == null)
            {
                return;
            }
            rootTran.position = pos;
        }

        public void SetLocalPostion(Vector3 pos)
        {
            if (rootTran == null)
            {
                return;
            }
            rootTran.localPosition = pos;

        }

        public void SetScale(Vector3 p_scal)
        {
            if (rootTran == null)
            {
                return;
            }
            rootTran.localScale = p_scal;
        }


        public void SetRotation(Quaternion p_rotation)
        {
            if (rootTran == null)
            {
                return;
            }
            rootTran.rotation = p_rotation;
        }

        public void SetSortLayer(int layer, string layerName = null, Transform target = null)
        {
            if (target == null)
            {
                if (rootTran == null)
                {
                    return;
                }
                target = rootTran;
            }

            // Only descendants of target are changed, at every depth; target's own renderer keeps
            // its order. When layerName is empty, only the order changes.
            Transform[] child_trans = target.GetChildren();
            if (child_trans == null || child_trans.Length <= 0)
            {
                return;
            }

            foreach (Transform tran in child_trans)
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

        public void SetShader(string name, Transform target = null)
        {
            if (target == null)
            {
                if (SpineObj == null)
                {
                    return;
                }
                target = this.SpineObj.transform;
            }
            Renderer comp = target.GetComponent<Renderer>();
            if (comp != null && comp.material != null)
            {
                // Reading materials yields this renderer's own material instances, so shared
                // material assets keep their shader. Shader.Find runs once per material.
                foreach (Material ma in comp.materials)
                {
                    ma.shader = Shader.Find(name);
                }
            }

            Transform[] child_trans = target.GetChildren();
            if (child_trans == null || child_trans.Length <= 0)
            {
                return;
            }

            foreach (Transform tran in child_trans)
            {
                SetShader(name, tran);
            }
        }

        public Transform GetTransform()
        {
            return rootTran == null ? null : rootTran;
        }


        #region 方向控制
        public void LookAtTarget(Vector3 worldPosTarget, bool onlyParent)
        {
            if (m_SpineObj != null && m_SpineObj.transform != null)
            {
                // Turns the skeleton object's forward axis toward the world point while the root
                // keeps its rotation.
                m_SpineObj.transform.LookAt(worldPosTarget);
            }
        }

        public void SetTarget(Vector3 target)
        {

        }
        #endregion

        #region Clear & Load


        void OnDestroy()
        {
            // Destruction returns the skeleton to the cache the same way a normal recycle does.
            Clear();
        }

        internal void Clear(bool recycleObj = true)
        {
            // The auto-remove timer is reset even when SpineResMgr.s_playing is false; everything
            // below is skipped in that case.
            m_AutoRemove = false;
            m_RemoveTime = 0;
            if (!SpineResMgr.s_playing)
            {
                return;
            }
            // Stop runs before m_MainSpineAnima is cleared because it needs that component to
            // clear the tracks.
            this.Stop();
            OnSpineLoadedComplete = null;
            // Must come before m_Failed is reset, since the counter to remove from is chosen by
            // loadFailed.
            MonoBehaviourSingle<SpineManager>.GetInstance().RemoveFromSpineCounter(this);
            // With recycleObj false, the skeleton object stays attached and referenced.
            if (recycleObj && m_SpineObj != null)
            {
                MonoBehaviourSingle<SpineResMgr>.GetInstance().AddCache(m_SpineKey, m_SpineObj);
                m_SpineObj = null;
            }
            Loaded = false;
            mSpineAnimations = null;
            m_MainSpineAnima = null;
            m_SpineKey = string.Empty;
            m_Layer = 0;
            m_Playing = false;
            m_Failed = false;

            mSpineCompleteFun = null;

            m_UseLogicDuration = false;
            m_Duration = 0;
            m_IsLoop = false;
        }

        internal void LoadRes(string key, int layer, SpineLoadedComplete handleLoadComplete = null)
        {
            // An empty key leaves the instance untouched and registers no callback.
            if (string.IsNullOrEmpty(key))
            {
                return;
            }
            m_SpineKey = key;
            m_Layer = layer;

            if (handleLoadComplete != null)
            {
                // Subscribers accumulate until the load event fires once and is then cleared.
                OnSpineLoadedComplete += handleLoadComplete;
            }
            if (root == null)
            {
                return;
            }
            root.name = key;
            // The wrapper is kept in a field while the load runs.
            mSpineCompleteFun = delegate (string strKey, GameObject spineObj)
            {
                return OnSpineLoaded(strKey, spineObj);
            };
            MonoBehaviourSingle<SpineResMgr>.GetInstance().LoadRes(key, mSpineCompleteFun);
        }

        /// <summary>
        /// spline依赖文件载入完成时的回调
        /// </summary>
        protected bool OnSpineLoaded(string key, GameObject gObj)
        {
            // A result for a key other than the current one, or for an inactive instance, goes
            // straight back to the cache and changes nothing here.
            if (string.IsNullOrEmpty(key) || !string.Equals(key, m_SpineKey) || !base.gameObject.activeSelf)
            {
                MonoBehaviourSingle<SpineResMgr>.GetInstance().AddCache(key, gObj);
                return false;
            }
            // Loaded becomes true even when the load failed, so it means finished rather than
            // succeeded.
            Loaded = true;

            if (gObj == null)
            {
                m_Failed = true;
                // A failed instance moves from the real counter to the failed one, and the load
                // event is not fired.
                MonoBehaviourSingle<SpineManager>.GetInstance().ChangeCounterToFake(this);
                return false;
            }

            if (gObj == null || rootTran == null)
            {
                return false;
            }

            m_SpineObj = gObj;
            Transform spine_tran = m_SpineObj.transform;
            spine_tran.parent = (rootTran);
            // An identity local transform makes the skeleton follow the root exactly.
            spine_tran.localPosition = Vector3.zero;
            spine_tran.localScale = Vector3.one;
            spine_tran.localEulerAngles = Vector3.zero;

            ObjectCommon.SetObjectAndChildrenLayer(spine_tran.gameObject, m_Layer);
            m_MainSpineAnima = m_SpineObj.GetComponent<SkeletonAnimation>();
            // Replays a Play call made before loading.
            if (m_Playing)
            {
                this.Play();
            }

            if (OnSpineLoadedComplete != null)
            {
                OnSpineLoadedComplete(this);
                // The event is one-shot: subscribers are dropped after it fires.
                OnSpineLoadedComplete = null;
            }
            return true;
        }

        public bool AddLoadedCallBack(SpineLoadedComplete callBack)
        {
            if (callBack == null)
            {
                return false;
            }

            OnSpineLoadedComplete += callBack;
            // If the skeleton is already present, the new callback and any others still subscribed
            // fire at once; otherwise they wait for OnSpineLoaded.
            LoadsuccessCallBack();
            return true;
        }

        public bool RemoveLoadedCallBack(SpineLoadedComplete callBack)
        {
            if (callBack == null)
            {
                return false;
            }
            OnSpineLoadedComplete -= callBack;
            return true;
        }


        protected bool LoadsuccessCallBack()
        {
            if (m_SpineObj != null)
            {
                if (OnSpineLoadedComplete != null)
                {
                    OnSpineLoadedComplete(this);
                }
                OnSpineLoadedComplete = null;
            }

            return true;
        }


        #endregion

        #region Update 

        
        void Update()
        {
            if (m_AutoRemove && Time.time > m_RemoveTime)
            {
                // The flag is cleared first so the recycle runs once; SpineManager.AddCache then
                // calls Clear on this instance.
                m_AutoRemove = false;
                MonoBehaviourSingle<SpineManager>.GetInstance().AddCache(this);
            }
        }

        public bool IsPlayingAnimation()
        {
            // True while a track entry exists and its time scale is positive.
            return m_Current != null && m_Current.TimeScale > 0;
        }

        protected float m_StartTime;

        protected bool m_UseLogicDuration = false;
        protected bool m_IsLoop = false;
        protected float m_Duration = 0.0f;
        public bool IsEnd()
        {
            // A looping logical duration never ends.
            if (m_UseLogicDuration && m_IsLoop)
            {
                return false;
            }

            // Without a track entry from Play, the animation is never reported as ended.
            if (m_Current == null)
            {
                return false;
            }

            if (m_UseLogicDuration)
            {
                // Example: after SetDuration(false, 1.5) and a Play at Time.time 4, this returns
                // true from 5.5 on.
                return Time.time - m_StartTime >= m_Duration;
            }

            // Otherwise the track entry's own timeline decides.
            if (m_Current.AnimationTime >= m_Current.AnimationEnd)
            {
                return true;
            }

            return false;
        }

        public void SetDuration(bool loop, float duration)
        {
            // Stays in effect until Clear and also overrides Duration.
            m_UseLogicDuration = true;
            m_Duration = duration;
            m_IsLoop = loop;
        }
        #endregion

    }

}
