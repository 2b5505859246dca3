/*
 * Spawn state that allows changing to any state but returns false from CanMove, so only forced
 * moves run while in it.
 */
using IxneLix.Common.Config;
using UnityEngine;

public class CharacterStateBorn : CharacterState
{
    public CharacterStateBorn(ID id) : base(id)
    {
        
    }

    public override bool CanChangeTo(ID id)
    {
        return true;
    }
    public override void OnExit(ID nextState)
    {
        base.OnExit(nextState);
    }

    public override void OnEnter(ID preState)
    {
        base.OnEnter(preState);      
    }

    public override void OnModelLoaded()
    {
        
    }

    public override bool CanMove()
    {
        return false;
    }
}
