/*
 * Idle state that runs an idle timer and switches to WALK as soon as the entity reports moving by
 * itself.
 */
using IxneLix.Common.Config;
using UnityEngine;

public class CharacterStateStand : CharacterState
{
    //开始待机时间
    float mIdleStartTime;                               //非角色类待机

    //播放待机的开始时间
    float mPlayStandTime;

    public CharacterStateStand(ID id) : base(id)
    {

    }

    protected override void Clear()
    {
        base.Clear();

        // Only the user's idle timer restarts on Clear; other characters keep their schedule.
        if (this.IsUser())
        {
            this.mIdleStartTime = 0;
        }
        
        mPlayStandTime = 0;
    }

    public override void OnEnter(ID preState)
    {
        // Clear runs here and again inside the base OnEnter.
        Clear();

        base.OnEnter(preState);    
    }

    public override bool CanChangeTo(ID id)
    {
        return base.CanChangeTo(id);
    }

    public override void Update()
    {
        base.Update();

        UpdateIdle();
        UpdateMoveStatus();
    }

    void UpdateIdle()
    {
        CharacterEntity entity = GetCharacterEntity();
        if (null == entity)
        {
            mIdleStartTime = 0;
            return;
        }

        if (mPlayStandTime > 0 && Time.time > mPlayStandTime)
        {
            mPlayStandTime = 0;
        }

        if (mIdleStartTime <= 0)
        {
            // On the first update after a reset only the timer is scheduled: at Time.time 10 it
            // fires between 13.5 and 15.5.
            mIdleStartTime = Time.time + UnityEngine.Random.Range(3.5f, 5.5f);

            return;
        }

        if (Time.time < mIdleStartTime)
        {
            return;
        }

        mIdleStartTime = Time.time + UnityEngine.Random.Range(3.5f, 5.5f);

        // Each firing schedules the next one and sets a half-second window that UpdateIdle clears
        // once it has passed.
        mPlayStandTime = Time.time + 0.5f;
    }

    void UpdateMoveStatus()
    {
        CharacterEntity entity = GetCharacterEntity();
        if(null == entity || !entity.IsSelfMoving())
        {
            return;
        }

        if(null != mManager)
        {
            // Not forced, so the switch needs this state's CanChangeTo; WALK's Update switches
            // back once the entity stops.
            mManager.SetCurrentID(CharacterState.ID.WALK);
        }
    }
}
