/*
 * Holds one instance of each CharacterState for a character and tracks which one is current. Init
 * must run first: it stores the entity and creates STAND, WALK and BORN, each bound to this
 * manager. SetCurrentID runs a transition by asking the current state's CanChangeTo unless forced,
 * exiting the old state, entering the new one and then raising mOnStateChange. Update forwards to
 * the current state, and Lock sets a time-based move lock that states read through IsLocked.
 */
using System.Collections.Generic;
using UnityEngine;

public class CharacterStateManager
{
    Dictionary<CharacterState.ID, CharacterState> mDicEntityState = new Dictionary<CharacterState.ID, CharacterState>();

    CharacterEntity mCharacterEntity;

    /// <summary>
    /// Defaults to 0, which is STAND, though STAND's OnEnter has not run until a real transition
    /// takes place.
    /// </summary>
    CharacterState.ID mCurrentID;

    /// <summary>
    /// Invoked after the new state's OnEnter with the previous and new id.
    /// </summary>
    public System.Action<CharacterState.ID, CharacterState.ID> mOnStateChange;

    /// <summary>
    /// Absolute Time.time at which the lock ends; 0 means unlocked.
    /// </summary>
    protected float mLockEndTime;

    public CharacterStateManager()
    {
        mLockEndTime = 0;
    }

    public void Init(CharacterEntity entity)
    {
        mCharacterEntity = entity;

        // Incrementing the enum works because the ids run 0, 1, 2 with no gaps.
        for (CharacterState.ID id = 0; id < CharacterState.ID.NUM; ++id )
        {
            Create(id);
        }
    }

    public void Clear()
    {
        
    }

    protected CharacterState Create(CharacterState.ID id)
    {
        CharacterState obj = null;
        switch (id)
        {
            case CharacterState.ID.STAND:
                {
                    obj = new CharacterStateStand(id);
                    break;
                }
            case CharacterState.ID.WALK:
                {
                    obj = new CharacterStateWalk(id);
                    break;
                }
            case CharacterState.ID.BORN:
                {
                    obj = new CharacterStateBorn(id);
                    break;
                }
            default:
                Debug.LogError(message:"Please create object for " + id);
                break;
        }

        if (obj != null)
        {
            obj.Init(this);
        }

        // The map gets an entry for every id, holding null when no class matches.
        mDicEntityState[id] = obj;

        return null;
    }

    public CharacterEntity GetCharacterEntity()
    {
        return mCharacterEntity;
    }

    public CharacterState GetCurrentState()
    {
        CharacterState state = null;

        if (mDicEntityState.TryGetValue(mCurrentID, out state))
        {
            return state;
        }

        return null;
    }

    public CharacterState.ID GetCurrentID()
    {
        return mCurrentID;
    }

    public bool SetCurrentID(CharacterState.ID id, bool force = false)
    {
        // Asking for the current id returns true without exit or enter, even when forced.
        if (mCurrentID == id)
        {
            return true;
        }

        CharacterState currentState = null;

        mDicEntityState.TryGetValue(mCurrentID, out currentState);

        if (!force && currentState != null && !currentState.CanChangeTo(id))
        {
            return false;
        }

        CharacterState.ID preState = mCurrentID;
        // The current id is switched before OnExit runs, so the old state's OnExit already sees
        // the new id from GetCurrentID.
        mCurrentID = id;

        if (currentState != null)
        {
            currentState.OnExit(id);
        }

        currentState = null;
        if (mDicEntityState.TryGetValue(mCurrentID, out currentState))
        {
            if (currentState != null)
            {
                currentState.OnEnter(preState);
            }
        }

        if (null != mOnStateChange)
        {
            mOnStateChange(preState, mCurrentID);
        }

        return true;
    }

    public void Update()
    {
        CharacterState currentState;

        if(mDicEntityState.TryGetValue(mCurrentID, out currentState)
            && currentState != null)
        {
            currentState.Update();
        }
    }

    public void OnChangeScene()
    {
        // Forced, so STAND is entered whatever the current state allows; if already STAND nothing
        // happens.
        SetCurrentID(CharacterState.ID.STAND, true);
    }

    public void OnModelLoaded()
    {
        CharacterState state = GetCurrentState();
        if(null != state)
        {
            state.OnModelLoaded();
        }
    }

    public void Lock(float seconds)
    {
        if (seconds <= 0)
        {
            this.mLockEndTime = 0;
        }
        else
        {
            // Lock(2) at Time.time 5 keeps moves blocked until 7; zero or negative clears the
            // lock.
            this.mLockEndTime = Time.time + seconds;
        }
    }

    public bool IsLocked()
    {
        // Strict comparison, so the lock is over at exactly the end time.
        return Time.time < mLockEndTime;
    }
}
