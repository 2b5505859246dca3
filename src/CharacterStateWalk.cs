/*
 * Walking state that on entry turns the entity toward the current move direction, with 0.2 passed
 * to SetDirection, and returns to STAND when the entity stops moving, disappears or its move
 * finishes.
 */
using IxneLix.Common.Config;
using UnityEngine;

public class CharacterStateWalk : CharacterState
{
    public CharacterStateWalk(ID id) : base(id)
    {

    }

    public override void OnEnter(ID preState)
    {
        base.OnEnter(preState);

        CharacterEntity entity = GetCharacterEntity();

        if (null != mMoveManager && null != entity)
        {
            entity.SetDirection(mMoveManager.GetCurMoveDir(), 0.2f);
        }
    }

    public override void Update()
    {
        CharacterEntity entity = GetCharacterEntity();

        if(null == entity || !entity.IsMoving())
        {
            // Switches before base.Update, so the rest of this update runs after the exit to
            // STAND.
            this.mManager.SetCurrentID(CharacterState.ID.STAND);
        }

        base.Update();
    }

    public override void OnMoveFinished()
    {
        if(null != this.mManager)
        {
            this.mManager.SetCurrentID(CharacterState.ID.STAND);
        }
    }

    public bool IsMovingByUser()
    {
        // True only while the current move is the user-driven one.
        return this.mMoveManager != null && this.mMoveManager.GetCurrentID() == CSMove.ID.USER;
    }
}
