/*
 * Base class for the states of a character's state machine. Each state is created once by
 * CharacterStateManager, whose Init call binds the state to the manager and caches the entity's
 * move manager. The manager drives OnEnter, OnExit, Update and CanChangeTo; the base OnEnter
 * clears and plays the entity's animation, and OnExit stops the current move before clearing. The
 * move helpers switch the move manager to one kind of move through StartMove and forward to that
 * move: user moves honour CanMove, while passive and other-entity moves are forced through.
 */
using IxneLix.Common.Config;
using UnityEngine;
using IxneLix.Common.Utility;

public class CharacterState
{
    /// <summary>
    /// NUM counts the real states and also marks no state; the manager creates one state for each
    /// value below it.
    /// </summary>
    public enum ID
    {
        STAND = 0,          //临时改动 没有等待的动作
        WALK = 1,           //行走
        BORN = 2,           //出生状态
        NUM = 3,
    }

    public const float interval = 0.03f;

    /// <summary>
    /// Holds NUM only until the constructor assigns the real id.
    /// </summary>
    protected ID mID = ID.NUM;

    protected CharacterStateManager mManager;

    protected CSMoveManager mMoveManager;

    public CharacterState(ID id)
    {
        mID = id;
    }
    
    public virtual void Init(CharacterStateManager manager)
    {
        mManager = manager;

        CharacterEntity entity = this.GetCharacterEntity();
        if(null != entity)
        {
            // Cached once; if the entity is missing at Init the move manager stays null and every
            // move helper returns null or false.
            mMoveManager = entity.moveManager;
        }
    }

    protected virtual void Clear()
    {

    }

    public virtual void OnModelLoaded()
    {
        
    }

    public ID GetID()
    {
        return mID;
    }

    public CharacterEntity GetCharacterEntity()
    {
        return mManager == null ? null : mManager.GetCharacterEntity();
    }

    public CSMove.ID GetMoveID()
    {
        // Reports CSMove.ID.NUM when there is no move manager.
        return mMoveManager == null ? CSMove.ID.NUM : mMoveManager.GetCurrentID();
    }

    public CSMove GetMove()
    {
        return mMoveManager == null ? null : mMoveManager.GetCurrentMove();
    }

    public virtual void OnEnter(ID preState)
    {
        Clear();

        CharacterEntity entity = this.GetCharacterEntity();
        if (null == entity)
        {
            return;
        }

        entity.PlayAnimation();
    }

    public virtual void OnExit(ID nextState)
    {
        if(mMoveManager != null)
        {
            // Stopping here ends any running move whenever the state changes.
            mMoveManager.Stop();
        }

        Clear();
    }

    public virtual void Update()
    {
        
    }

    public virtual bool CanChangeTo(ID id)
    {
        return true;
    }

    /// <summary>
    /// Moves are refused while the manager's lock time has not passed; subclasses may refuse
    /// further.
    /// </summary>
    public virtual bool CanMove()
    {
        if (null != mManager)
        {
            if (mManager.IsLocked())
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// Returns null when there is no move manager, when an unforced move is not allowed, or when
    /// the move manager rejects the id; callers cast the result, so a move of another type also
    /// yields null.
    /// </summary>
    CSMove StartMove(CSMove.ID id, bool force = false)
    {
        if(null == mMoveManager)
        {
            return null;
        }

        if(!force && !CanMove())
        {
            return null;
        }

        if (!mMoveManager.SetCurrentID(id))
        {
            return null;           
        }

        return mMoveManager.GetCurrentMove();        
    }

    public bool MoveByUser(Vector3 dir)
    {
        // Not forced, so this fails while locked or in a state whose CanMove is false.
        CSMoveUser userMove = this.StartMove(CSMove.ID.USER) as CSMoveUser;

        if(null != userMove)
        {
            return userMove.Move(dir);
        }
        
        return false;
    }

    public bool MovePassively(Vector3 targetPos, int easeType, float needTime)
    {
        // Forced, so it runs even during a lock or in the born state.
        CSMovePassive passiveMove = this.StartMove(CSMove.ID.PASSIVE, true) as CSMovePassive;

        if(null != passiveMove)
        {
            return passiveMove.StartMove(targetPos, easeType, needTime);
        }

        return false;
    }

    //通过根据其他实体坐标移动
    public bool MoveByElseEntity(Vector3 anchorPos, Vector3 anchorDir)
    {
        CSMoveElseEntity elseEntityMove = this.StartMove(CSMove.ID.ELSE_ENTITY, true) as CSMoveElseEntity;

        if(null != elseEntityMove)
        {
            return elseEntityMove.Move(anchorPos, anchorDir);
        }
        else
        {
            // Failure is only logged and reported as false.
            Debug.LogError(message:"force to MoveByElseEntity failed!!!!!");
        }

        return false;
    }

    public void MoveBlock(Vector3 anchorPos, Vector3 anchorDir)
    {
        CSMoveElseEntity elseEntityMove = this.StartMove(CSMove.ID.ELSE_ENTITY, true) as CSMoveElseEntity;

        if (null != elseEntityMove)
        {
            elseEntityMove.MoveBlock(anchorPos, anchorDir);
        }
        else
        {
            Debug.LogError(message: "force to MoveBlock failed!!!!!");
        }
    }

    //通过根据其他实体坐标停止
    public bool MoveByElseEntityThenStop(Vector3 targetPos, Vector3 targetDir)
    {
        CSMoveElseEntityThenStop stopMove = this.StartMove(CSMove.ID.ELSE_ENTITY_THEN_STOP, true) as CSMoveElseEntityThenStop;

        if(null != stopMove)
        {
            return stopMove.StopAt(targetPos, targetDir);
        }
        else
        {
            Debug.LogError(message:"force to MoveByElseEntityThenStop failed!!!!!");
        }

        return false;
    }

    /// <summary>
    /// Applies to whichever move is current, with no check of its kind.
    /// </summary>
    public void SetAdjustPostion(Vector3 pos)
    {
        if(null == mMoveManager)
        {
            return;
        }

        CSMove move = mMoveManager.GetCurrentMove();
        if(null != move)
        {
            move.SetAdjustPostion(pos);
        }
    }

    public virtual void OnMoveFinished()
    {
        
    }

    public bool IsUser()
    {
        CharacterEntity entity = GetCharacterEntity();
        if (null == entity)
        {
            return false;
        }

        return entity.IsUser();
    }

    public bool IsUserPet()
    {
        CharacterEntity entity = GetCharacterEntity();
        if (null == entity)
        {
            return false;
        }
        return false;
    }
}
