/*
 * Owns one character's movement modes, creating each CSMove on first use, caching it by ID and
 * updating only the current one each frame. SetCurrentID switches modes by calling OnExit on the
 * old mode and OnEnter on the new one; an ID with no mode, such as NUM, leaves the manager idle
 * and notifies the character state through OnMoveFinished. A separate cache of the last behavior
 * state, anchor and direction lets ResetMoveStatus replay it to the character or stop.
 */
using UnityEngine;

public class CSMoveManager
{
	private CharacterEntity                         mCharacter              = null;
	/// <summary>
	/// Slots stay null until GetMoveState first creates the mode for that ID.
	/// </summary>
	private CSMove[]								mArrayMove				= new CSMove[(int)CSMove.ID.NUM];

	private CSMove.ID                               mCurrentMoveID          = CSMove.ID.NUM;
	
    // 当前移动状态缓存
	private JALDATIX.EBehaviorState                       mCurMoveType            = JALDATIX.EBehaviorState.State_Stand;
	private Vector3                                 mCurMoveAnchorPos       = Vector3.zero;
	private Vector3                                 mCurMoveDir             = Vector3.zero;

    public void Init(CharacterEntity character)
	{
		mCharacter = character;
	}

	/// <summary>
	/// Clears every cached mode without calling OnExit on the current one.
	/// </summary>
	public void Clear()
	{
		mCurrentMoveID = CSMove.ID.NUM;
		
		for(int i=0; i<(int) CSMove.ID.NUM; ++i)
		{
		   CSMove move = mArrayMove[i];
		   if(move != null)
		   	  move.Clear();
		}

        ClearMoveStatus();
	}
	
	public void Update()
	{
		if((int) mCurrentMoveID < 0 || (int) mCurrentMoveID >= (int) CSMove.ID.NUM)
			 return;
		
		CSMove move = mArrayMove[(int) mCurrentMoveID];
		if(move != null)
		   move.Update();
	}
	
	/// <summary>
	/// Returns true in every path. Re-selecting the current ID does nothing, so OnEnter is not
	/// re-run and Stop while already idle does not call OnMoveFinished.
	/// </summary>
	public bool SetCurrentID(CSMove.ID id)
	{  	
        if (mCurrentMoveID == id)
            return true;

		CSMove currentMove = GetCurrentMove();
		if(currentMove != null)
		   currentMove.OnExit();
		
		mCurrentMoveID = id;
		
		CSMove moveState = GetMoveState(mCurrentMoveID);
		if(moveState != null)
		   moveState.OnEnter();
	    else
     	{
     		// Example: Stop passes NUM, GetMoveState returns null for it, so the manager stays at
     		// NUM and the character state is told the move finished.
     		mCurrentMoveID = CSMove.ID.NUM;
	     	CharacterState characterState = GetCharacterState();
		    if(characterState != null)
		  	   characterState.OnMoveFinished();
	    }

		return true;
	}

	public bool Stop()
	{
        return SetCurrentID(CSMove.ID.NUM);
	}

    #region 重新设置当前移动状态

    /// <summary>
    /// Stand or Stop means the move is over; any other state is re-applied by restoring the facing
    /// and passing the state and anchor to the character.
    /// </summary>
    public void ResetMoveStatus()
    {
        if(mCurMoveType == JALDATIX.EBehaviorState.State_Stand || mCurMoveType == JALDATIX.EBehaviorState.State_Stop)
        {
            Stop();
            return;
        }

        if(mCharacter != null)
        {
        	mCharacter.SetDirection(mCurMoveDir);
			mCharacter.OnEntityUpdatePosition(mCurMoveType, mCurMoveAnchorPos);    
        }
    }

    public void SetMoveStatus(JALDATIX.EBehaviorState curMoveType, Vector3 curMoveAnchorPos, Vector3 curMoveDir)
    {
        mCurMoveType = curMoveType;
        mCurMoveAnchorPos = curMoveAnchorPos;
        mCurMoveDir = curMoveDir;
    }

    /// <summary>
    /// Lets a mode update the target alone while keeping the cached state and direction.
    /// </summary>
    public void SetMoveStatusAnchorPos(Vector3 curMoveAnchorPos)
    {
        mCurMoveAnchorPos = curMoveAnchorPos;
    }

    public void ClearMoveStatus()
    {
        mCurMoveType        = JALDATIX.EBehaviorState.State_Stand;
        mCurMoveAnchorPos   = Vector3.zero;
        mCurMoveDir         = Vector3.zero;
    }
    
    public Vector3 GetCurMoveDir()
    {
        return mCurMoveDir;
    }
    
    #endregion

    // 是否怪物正在被AI移动
	public bool IsMoving()
	{
		return mCurrentMoveID != CSMove.ID.NUM;
	}

    // 角色本身是否在移动控制中
	public bool IsSelfMoving()
	{
		if(mCurrentMoveID == CSMove.ID.USER)
			return true;

		return false;
	}
	
	/// <summary>
	/// Returns null for out-of-range IDs including NUM, and for an ID not covered by the switch
	/// after logging an error.
	/// </summary>
	private CSMove GetMoveState(CSMove.ID id)
	{
		if((int) id < 0 || (int) id >= (int) CSMove.ID.NUM)
			return null;

		CSMove move = mArrayMove[(int) id];
		if(move != null)
		   return move;

		switch(id)
    	{
        case CSMove.ID.USER                    		 		: { move = new CSMoveUser(id);                      } break;
        case CSMove.ID.ELSE_ENTITY             		 		: { move = new CSMoveElseEntity(id);                } break;
		case CSMove.ID.ELSE_ENTITY_THEN_STOP 	 			: { move = new CSMoveElseEntityThenStop(id);        } break;
		case CSMove.ID.PASSIVE							 	: { move = new CSMovePassive(id);                   } break;
        default                                             : Debug.LogError("Error MoveState ID " + id);       break;
		}
		
		if(move == null)			 
		   return null;
		
		// Init runs before caching, so every stored mode already has its manager.
		move.Init(this);
		mArrayMove[(int) id] = move;

		return move;
	}

	public CSMove.ID GetCurrentID()
	{
		return mCurrentMoveID;
	}
	
	public CSMove GetCurrentMove()
	{
		if((int) mCurrentMoveID >= 0 && (int) mCurrentMoveID < (int) CSMove.ID.NUM)
		   return mArrayMove[(int) mCurrentMoveID];
		return null;
	}

	public CharacterEntity GetCharacterEntity()
	{
		return mCharacter;
	}

	public CharacterState GetCharacterState()
	{
		if(mCharacter == null)
			return null;
			
		return mCharacter.GetCharacterState();
	}
}
