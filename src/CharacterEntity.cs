/*
 * Base behaviour for moving, animated characters: it owns a state manager, a move manager and an
 * optional animation state machine. OnUpdate drives them each frame and then eases the model's
 * rotation toward the target direction. BuildEntity creates and initialises all three, while
 * ChangeEntity only rebuilds the animation machine. Server position updates arrive through
 * OnEntityUpdatePosition, which feeds the move manager and the sync direction and then switches
 * the character state to walk or stand. Most helpers forward to a manager and fall back to a
 * neutral result when that manager is null.
 */
using UnityEngine;
using IxneLix.Common.Config;
using LuaFramework;

public abstract class CharacterEntity : EntityBase
{
    protected CharacterStateManager mCharacterStateManager;
    protected CSMoveManager mMoveManager;
    /// <summary>
    /// This class only reads these two abilities, always after a null check.
    /// </summary>
    protected EntityAutoMoveAbility m_AutoMove = null;
    protected EntityMoveSysAbility m_MoveSys = null;
    /// <summary>
    /// Stays null until InitAnimFsmManager gets an fsm id above 0, so every use below checks it
    /// first.
    /// </summary>
    protected EntityAnimationFsmManager m_AnimFsmManager = null;

    /// <summary>
    /// Returned by radius. This class never sets it, so it holds its default of 0 unless a subclass
    /// does.
    /// </summary>
    protected float m_Radius;

    protected CharacterEntity()
    {
    }
    public override IxneLix.Common.Resource.CK_ActorInstance GetInstance()
    {
        return mInstance;
    }

    public EntityAutoMoveAbility autoMoveAbility { get { return m_AutoMove; } }
    public EntityMoveSysAbility moveSysAbility { get { return m_MoveSys; } }
    public CSMoveManager moveManager { get { return mMoveManager; } }
    public CharacterStateManager characterStateManager { get { return mCharacterStateManager; } }
    public EntityAnimationFsmManager animFsmManager { get { return m_AnimFsmManager; } }

    /// <summary>
    /// The move and state managers are always created and initialised with this entity; the
    /// animation machine is built only for a positive fsm_id.
    /// </summary>
    public override bool BuildEntity(EntityCreatData c_data)
    {
        InitMoveManager();
        InitCharacterStateManager();
        InitAnimFsmManager(c_data.fsm_id);
        return true;
    }

    /// <summary>
    /// A change keeps the move and state managers as they are and rebuilds the animation machine
    /// for the new fsm_id. With an fsm_id of 0 the previous machine stays.
    /// </summary>
    public override bool ChangeEntity(EntityCreatData c_data)
    {
        InitAnimFsmManager(c_data.fsm_id);
        return true;
    }

    /// <summary>
    /// The managers are cleared but kept, so a later BuildEntity re-inits the same objects.
    /// Attached effects are removed before the base class clears the rest.
    /// </summary>
    public override void Clear()
    {
        if (mMoveManager != null)
        {
            mMoveManager.Clear();
        }
        if (mCharacterStateManager != null)
        {
            mCharacterStateManager.Clear();
        }
        if (m_AnimFsmManager != null)
        {
            m_AnimFsmManager.Clear();
        }
        RemoveAllAttachFx();
        base.Clear();
    }

    //角色半径
    public virtual float radius
    {
        get
        {
            return m_Radius;
        }
    }

    /// <summary>
    /// State logic runs before movement and animation each frame, and the pending turn is advanced
    /// last.
    /// </summary>
    public override void OnUpdate(float deltaTime)
    {
        if (mCharacterStateManager != null)
        {
            mCharacterStateManager.Update();
        }
        if (mMoveManager != null)
        {
            mMoveManager.Update();
        }
        if (m_AnimFsmManager != null)
        {
            m_AnimFsmManager.Update();
        }
        UpdateDirection(deltaTime);
    }

    public override void SetPosition(Vector3 pos)
    {
        mPosition = pos;
        // The caller's y is discarded and replaced with the ground height from
        // MathUtils.ComputePosHeight.
        mPosition.y = MathUtils.ComputePosHeight(mPosition);

        if (mInstance != null)
        {
            mInstance.MoveTo(mPosition);
        }
    }

    public void PlayAnimation(string aniName, float crossFadeTime = 0.2f, float speed = 1.0f)
    {
        if (mInstance == null)
        {
            return;
        }
        // A cross-fade time of 0 or less plays the clip without blending.
        bool withFade = crossFadeTime > 0.0f;
        mInstance.PlayAnim(aniName, withFade, speed, crossFadeTime);
    }

    public float GetAnimationLength()
    {
        return mInstance.GetAnimationLength();
    }

    public bool IsPlayOver()
    {
        if (mInstance == null)
        {
            return true;
        }
        return mInstance.IsPlayOver();
    }

    public override bool SetDirection(Vector3 dir, float turnSeconds = 0.2f)
    {
        if (base.SetDirection(dir, turnSeconds) == false)
            {
            return false;
        }
        // When no turn time remains, for example after a zero turnSeconds, the model faces the new
        // direction at once; otherwise UpdateDirection rotates it over the following frames.
        if (mChangeDirectionLeftSeconds <= 0.0f && mInstance != null)
        {
            mInstance.transform.forward = m_Direction;
        }

        return true;
    }

    protected void InitMoveManager()
    {
        if (mMoveManager == null)
        {
            mMoveManager = new CSMoveManager();
        }
        // Init runs on every call, so an existing manager is re-initialised with this entity
        // rather than replaced.
        mMoveManager.Init(this);
    }
    protected void InitCharacterStateManager()
    {
        if (mCharacterStateManager == null)
        {
            mCharacterStateManager = new CharacterStateManager();
        }
        mCharacterStateManager.Init(this);
    }

    protected void InitAnimFsmManager(int fsmId)
    {
        if (fsmId <= 0)
        {
            return;
        }

        if (m_AnimFsmManager == null)
        {
            m_AnimFsmManager = new EntityAnimationFsmManager();
        }

        m_AnimFsmManager.Init(this);
        m_AnimFsmManager.BuildFsm(fsmId);
    }

    protected void UpdateDirection(float deltaTime)
    {
        if (mChangeDirectionLeftSeconds > 0.0f)
        {
            // The remaining time is captured before the decrement because it is the slerp
            // denominator below.
            float allChangeSeconds = mChangeDirectionLeftSeconds;
            //转向时间
            mChangeDirectionLeftSeconds -= deltaTime;
            if (mChangeDirectionLeftSeconds <= 0.0f)
            {
                mChangeDirectionLeftSeconds = 0.0f;
                if (mInstance != null)
                {
                    mInstance.transform.forward = m_Direction;
                }
            }
            else if (mInstance != null)
            {
                // Slerps by the frame's share of the remaining time. With 0.2 s left and a 0.05 s
                // frame it moves 0.25 of the way and leaves 0.15 s; the next frame moves 0.05/0.15
                // ≈ 0.33 of what remains, and the frame that runs out snaps to m_Direction
                // exactly.
                mInstance.transform.rotation = Quaternion.Slerp(mInstance.transform.rotation, m_DirectionQuaternion, deltaTime / allChangeSeconds);
            }
        }
    }

    public virtual float GetCurrentSpeed()
    {
        return walkSpeed;
    }
    public bool IsUser()
    {
        // True only when a user entity is registered and has this entity's id.
        return SingletonBase<EntityManager>.GetInstance().userEntity != null && entityId == SingletonBase<EntityManager>.GetInstance().userEntity.entityId;
    }

    public void OnEntityUpdatePosition(JALDATIX.EBehaviorState moveType, Vector3 pos)
    {
        // The entity's current facing, not a direction derived from pos, is what the move manager
        // and the movement sync receive.
        Vector3 dirVec = GetDirection();

        if (mMoveManager != null)
        {
            mMoveManager.SetMoveStatus(moveType, pos, dirVec);
        }
        if (this.moveSysAbility != null)
        {
            // Standing sends a zero sync direction; every other move type sends the current
            // facing.
            if (moveType == JALDATIX.EBehaviorState.State_Stand)
            {
                this.moveSysAbility.SetSynDir(Vector3.zero);
            }
            else
            {
                this.moveSysAbility.SetSynDir(dirVec);
            }
        }
        // Behaviour states other than walk, stand and stop change no character state.
        switch (moveType)
        {
            case JALDATIX.EBehaviorState.State_Walk:
                ChangeCharacterState(CharacterState.ID.WALK);
                CharacterState moveState = GetCharacterState();
                if (moveState != null)
                {
                    moveState.MoveByElseEntity(pos, dirVec);
                }
                else
                {
                    SetPosition(pos);
                }
                break;
            case JALDATIX.EBehaviorState.State_Stand:
            case JALDATIX.EBehaviorState.State_Stop:
                OnUpdateStand(pos, dirVec);
                break;
        }
    }

    private void OnUpdateStand(Vector3 pos, Vector3 dirVec)
    {
        // A zero vector means no target position, so the entity stops where it is.
        if (pos == Vector3.zero)
        {
            pos = GetPosition();
        }
        //位置差距较大时，先走到目标位置再停下
        if (!MathUtils.IsLessThen(pos, GetPosition(), 0.04f))
        {
            ChangeCharacterState(CharacterState.ID.WALK);
            // If the walk state is not a CharacterStateWalk, control falls through and the entity
            // snaps to pos and stands instead of walking.
            CharacterStateWalk curState = GetCharacterState() as CharacterStateWalk;
            if (curState != null)
            {
                curState.MoveByElseEntityThenStop(pos, dirVec);
                return;
            }
        }
        //否则直接设置位置并站立
        if (mMoveManager != null)
        {
            mMoveManager.Stop();
        }
        SetPosition(pos);
        ChangeCharacterState(CharacterState.ID.STAND);
    }

    //看向指定坐标
    public void LookAtPos(Vector3 tarPos)
    {
        Vector3 pos = GetPosition();
        Vector3 subVec3 = tarPos - pos;

        // Only the horizontal offset is checked, so a target straight above or below leaves the
        // facing unchanged.
        if (subVec3.x == 0 && subVec3.z == 0)
            return;

        // A turn time of 0 asks for an immediate turn.
        SetDirection(subVec3, 0.0f);
    }

    //看向指定实体
    public void LookAtTarget(int targetID)
    {
        CharacterEntity entity = SingletonBase<EntityManager>.GetInstance().GetEntity(targetID) as CharacterEntity;
        if (entity == null)
            return;
        LookAtPos(entity.GetPosition());
    }

    public bool IsLocked()
    {
        if (mCharacterStateManager != null)
        {
            return mCharacterStateManager.IsLocked();
        }
        return false;
    }

    public void Lock(float lockTime)
    {
        if (mCharacterStateManager != null)
        {
            mCharacterStateManager.Lock(lockTime);
        }
    }

    public bool IsMoving()
    {
        if (mMoveManager != null)
        {
            if (mMoveManager.IsMoving())
            {
                return true;
            }
        }
        // IsMoving and IsSelfMoving differ only in the move-manager query they use; an active
        // auto-move counts as moving in both.
        if (autoMoveAbility!=null && autoMoveAbility.is_moving)
        {
            return true;
        }
        return false;
    }
    public bool IsSelfMoving()
    {
        if (mMoveManager != null)
        {
            if (mMoveManager.IsSelfMoving())
            {
                return true;
            }
        }
        if (autoMoveAbility != null && autoMoveAbility.is_moving)
        {
            return true;
        }
        return false;
    }

    public void SendClientMove(bool move, bool forceSend)
    {
        if (this.moveSysAbility != null)
        {
            this.moveSysAbility.SendClientMove(move, forceSend);
        }
    }
    public void ChangeCharacterState(CharacterState.ID characterState, bool force = false)
    {
        if (mCharacterStateManager != null)
        {
            mCharacterStateManager.SetCurrentID(characterState, force);
        }
    }

    public CharacterState GetCharacterState()
    {
        if (mCharacterStateManager != null)
        {
            return mCharacterStateManager.GetCurrentState();
        }
        return null;
    }

    public CharacterState.ID GetCharacterStateID()
    {
        if (mCharacterStateManager != null)
        {
            return mCharacterStateManager.GetCurrentID();
        }
        // STAND is reported when there is no state manager.
        return CharacterState.ID.STAND;
    }

    public void PlayAnimation(ANIMATION_ID id)
    {
        if (animFsmManager != null)
        {
            animFsmManager.PlayAnimation(id);
        }
    }

    public void PlayAnimation()
    {
        if (animFsmManager != null)
        {
            animFsmManager.PlayAnimation();
        }
    }

    //播放套装表现：动画、特效、音频
    public void AddSuitExpression(int suit_id, System.Collections.Generic.List<long> attachFxIDList = null, bool manager_self = true)
    {
        ConfSuitExpression data = Util.LoadConfigByID<ConfSuitExpression>(suit_id);
        // Missing config or a missing effects list ends the call before any animation, effect or
        // audio starts.
        if (data == null || data.effects == null || data.effects == null)
            return;

        if (animFsmManager != null)
        {
            // The suit's anim_state_type is cast to ANIMATION_ID, and QueueAnimation runs only
            // when that animation actually started.
            if (animFsmManager.PlayAnimation((ANIMATION_ID)data.anim_state_type))
            {
                animFsmManager.QueueAnimation();
            }
        }

        long item_id = 0;
        for (int i = 0; i < data.effects.Count; i++)
        {
            // Each id returned by AddAttachFx is appended to the caller's list in effect order;
            // manager_self is passed through unchanged.
            item_id = AddAttachFx(data.effects[i], manager_self);
            if (attachFxIDList != null)
            {
                attachFxIDList.Add(item_id);
            }
        }

        //播放音频
        for (int i = 0; i < data.audios.Count; i++)
        {
            SingletonBase<AttachedAudioMgr>.GetInstance().PlayAudio(data.audios[i]);
        }
    }
}
