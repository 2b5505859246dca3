/*
 * Maps a character's current state to configured animation clips and plays or queues them on a
 * CharacterEntity. BuildFsm loads a config by id and indexes its state entries by state_type. Play
 * and queue calls look up an ANIMATION_ID in that index and scale the configured crossfade by
 * 0.001 before either playing at once or appending a pooled parameter object to a
 * first-in-first-out list. Update plays the head of that list once the character reports its
 * current clip is over. Init must run before anything plays and BuildFsm before any lookup
 * succeeds, and an immediate play discards the whole queue.
 */
using System.Collections.Generic;
using IxneLix.Common.Config;
using IxneLix.Common.Resource;
using LuaFramework;
using UnityEngine;

//////////////////////////////////////////////////////////////////////////
/// <summary>
/// 排队的动画参数
/// </summary>
public class QueueAnimationParameter
{
    public string animation;
    /// <summary>
    /// Holds an already scaled value: queue paths driven by config multiply the raw setting by
    /// 0.001 before storing it here.
    /// </summary>
    public float crossFadeTime;
}

/// <summary>
/// 实体动作状态机管理，使用协议状态驱动
/// </summary>
public class EntityAnimationFsmManager
{
    /// <summary>
    /// Set by Init; PlayAnimation(id), QueueAnimation(id), GetAnimationID() and Update all return
    /// early while it is null.
    /// </summary>
    private CharacterEntity m_Character   = null;
    //! 动画fsm配置数据
    private Dictionary<int, ConfFSMStateInfo> mDicConfFSMStateInfo = new Dictionary<int, ConfFSMStateInfo>();
    //! 动画队列
    private List<QueueAnimationParameter> mQueueAnimParamList = new List<QueueAnimationParameter>();

    #region ObjectPoolForQueueAnimParam
    /// <summary>
    /// Static and created lazily, so every manager instance draws from the same pool.
    /// </summary>
    private static LuaFramework.ObjectPool<QueueAnimationParameter> mCachePool = null;

    /// <summary>
    /// Creates the shared pool on the first call, then takes an instance from it.
    /// </summary>
    private static QueueAnimationParameter GetQueueAnimParam()
    {
        if (mCachePool == null)
        {
            mCachePool = new LuaFramework.ObjectPool<QueueAnimationParameter>(); //对象池
        }

        return mCachePool.Get();
    }

    private static void ReleaseQueueAnimParam(QueueAnimationParameter queueAnimParam)
    {
        // There is nothing to return to before the pool exists, and null entries are ignored.
        if (mCachePool == null || queueAnimParam == null)
        {
            return;
        }

        mCachePool.Release(queueAnimParam);
    }
    #endregion ObjectPoolForQueueAnimParam

    #region 外部接口

    /// <summary> 初始化 </summary>
    public void Init(CharacterEntity character)
    {
        this.m_Character = character;
    }

    /// <summary> 使用角色模板ID，建立动画状态机 </summary>
    public void BuildFsm(int fsmId)
    {
        // A missing config leaves the existing dictionary untouched, so the previously built
        // states stay in effect.
        ConfFSMInfo fsmInfo = LuaFramework.Util.LoadConfigByID<ConfFSMInfo>(fsmId);
        if (fsmInfo == null)
        {
            return;
        }

        // Emptied first so states from an earlier fsm id do not survive; a later entry with a
        // duplicate state_type overwrites an earlier one.
        mDicConfFSMStateInfo.Clear();
        for (int i = 0; i < fsmInfo.stateList.Count; ++i)
        {
            ConfFSMStateInfo fsmState = fsmInfo.stateList[i];
            mDicConfFSMStateInfo[fsmState.state_type] = fsmState;
        }
    }

    /// <summary> 清除所有排队动画 </summary>
    public void Clear()
    {
        if (mQueueAnimParamList == null)
            return;

        for (int i = 0; i < mQueueAnimParamList.Count; ++i)
        {
            // Each entry goes back to the pool before the list itself is emptied.
            ReleaseQueueAnimParam(mQueueAnimParamList[i]);
        }
        mQueueAnimParamList.Clear();
    }

    /// <summary> 外部根据对象状态机自动选择播放动作 </summary>
    public bool PlayAnimation ()
    {
        // A state with no mapping yields None, which makes the overload below return false.
        return PlayAnimation(GetAnimationID());
    }

    /// <summary> 外部已经知道状态机ID，直接播放动作 </summary>
    public bool PlayAnimation(ANIMATION_ID id)
    {
        if (id == ANIMATION_ID.None || m_Character == null)
            return false;

        ConfFSMStateInfo fsmStateInfo = GetConfFSMStateInfo(id);
        if (fsmStateInfo == null)
        {
            Debug.LogWarning(string.Format("======== Anim ID {0} no config ======", id));
            return false;
        }

        // An immediate play cancels everything queued so that Update cannot replace this clip
        // afterwards.
        Clear();
		// For example, a configured 250 becomes a 0.25 crossfade.
		float crossFade =  fsmStateInfo.crossFadeTime * 0.001f;
		m_Character.PlayAnimation(fsmStateInfo.animation, crossFade, 1.0f);


        return true;
    }

    /// <summary> 获取动画长度 </summary>
    public float GetAnimationLength()
    {
        return m_Character.GetAnimationLength();
    }

    /// <summary> 外部根据对象状态机自动排队动作 </summary>
    public void QueueAnimation()
    {
        QueueAnimation(GetAnimationID());
    }

    /// <summary> 外部已经知道状态机ID，直接排队动作 </summary>
    public void QueueAnimation(ANIMATION_ID id)
    {
        if (id == ANIMATION_ID.None || m_Character == null)
            return;

        ConfFSMStateInfo fsmStateInfo = GetConfFSMStateInfo(id);
        if (fsmStateInfo == null)
        {
            Debug.LogWarning(string.Format("======== Anim ID {0} no config ======", id));
            return;
        }

        QueueAnimation(fsmStateInfo.animation, 0.001f * fsmStateInfo.crossFadeTime);
    }

    /// <summary> 外部没有配置动作的情况下，直接排队动作 </summary>
    public void QueueAnimation(string animName, float crossFadeTime)
    {
        // If the pool hands back nothing, the call does nothing.
        QueueAnimationParameter queueAnimParam = GetQueueAnimParam();
        if (queueAnimParam == null)
        {
            return;
        }

        queueAnimParam.animation = animName;
        queueAnimParam.crossFadeTime = crossFadeTime;

        QueueAnimation(queueAnimParam);
    }

    /// <summary> 根据对象状态机，自动选择动作 </summary>
    public ANIMATION_ID GetAnimationID()
    {
        if (m_Character == null || m_Character.characterStateManager == null)
            return ANIMATION_ID.None;

        return GetAnimationID(m_Character.characterStateManager.GetCurrentID());
    }

    public ANIMATION_ID GetAnimationID(CharacterState.ID characterStateID)
    {
        ANIMATION_ID id = ANIMATION_ID.None;
        // Only WALK and STAND map to a clip; any other state gives None, which the play and queue
        // paths treat as nothing to do.
        switch (characterStateID)
        {
            case CharacterState.ID.WALK:
                // Mounted characters get the riding walk clip instead of the ground walk clip.
                if(m_Character.isOnmount)
                {
                    id = ANIMATION_ID.Ride_Walk_NoBattle;
                }else
                {
                    id = ANIMATION_ID.Walk_NoBattle;
                }
                
                break;
            case CharacterState.ID.STAND:
                id = ANIMATION_ID.Stand_NoBattle;
                break;
            default:
                break;
        }

        return id;
    }

    /// <summary> 排队动画更新，如果当前状态播放完成后，会自动播放排队动作 </summary>
    public void Update()
    {
        if (m_Character == null)
            return;

        if (mQueueAnimParamList == null || mQueueAnimParamList.Count == 0)
        {
            return;
        }

		// Waits until the current clip finishes, and only one entry is consumed per call, so three
		// queued clips need at least three finished clips to drain.
		if (!m_Character.IsPlayOver())
			return;

        QueueAnimationParameter queueAnim = mQueueAnimParamList[0];
        if (queueAnim != null)
        {
            // Uses the two-argument overload, whereas PlayAnimation(id) passes a speed of 1.0f
            // explicitly.
            m_Character.PlayAnimation(queueAnim.animation, queueAnim.crossFadeTime);
        }

        // Removed even when the entry is null, so a null entry cannot stall the queue.
        mQueueAnimParamList.RemoveAt(0);
    }
    #endregion 外部接口

    #region 内部接口

    /// <summary> 获取动画的状态机信息 </summary>
    ConfFSMStateInfo GetConfFSMStateInfo(ANIMATION_ID id)
    {
        ConfFSMStateInfo fsmStateInfo = null;
        // Returns null when the id was not part of the last built fsm.
        if (mDicConfFSMStateInfo.TryGetValue((int)id, out fsmStateInfo))
        {
            return fsmStateInfo;
        }
        return null;
    }

    /// <summary> 插入排队动画 </summary>
    void QueueAnimation(QueueAnimationParameter queueAnim)
    {
        if (mQueueAnimParamList == null || queueAnim == null)
        {
            return;
        }
        mQueueAnimParamList.Add(queueAnim);
    }
    #endregion 内部接口
}
