/*
 * Moves the character to a target over a given time with a DOTween float tween from 0 to 1,
 * placing it on the straight line between its start and the target. When the tween completes, or
 * at once when there is no entity or no time, the manager's cached move status is replayed.
 * Leaving the mode kills the tween and places the character on the target.
 */
using UnityEngine;
using JALDATIX;
using DG.Tweening;

public class CSMovePassive : CSMove
{
    private Tweener mTweener;
    private Vector3 mTargetPosition = Vector3.zero;

    public CSMovePassive(ID id) : base(id)
    {
    }

    public override void Update()
    {
        base.Update();
    }

    public bool StartMove(Vector3 targetPosition, int easeType, float needTime)
    {
        // Stored first so that ResetMoveStatus in every branch below sees the new anchor.
        mMoveManager.SetMoveStatusAnchorPos(targetPosition);

        CharacterEntity ce = GetCharacterEntity();
        if(ce == null)
        {
            mMoveManager.ResetMoveStatus();
            return false;
        }

        mTargetPosition = targetPosition;
        
        if(needTime <= 0f)
        {
            ce.SetPosition(mTargetPosition);
            mMoveManager.ResetMoveStatus();
            return false;
        }

        // Kills an earlier tween so two tweens never write the position at once.
        if(mTweener != null)
            mTweener.Kill();
        
        Vector3 startPos = ce.GetPosition();

        // The start is captured once; with ratio 0.5 the entity sits halfway, e.g. start (0,0,0),
        // target (4,0,2) gives (2,0,1).
        mTweener = DOTween.To((float ratio)=>
        {
            if (ce != null)
            {
                ce.SetPosition(startPos + ((mTargetPosition - startPos) * ratio));
            }
        }, 0, 1, needTime);

        // The integer is cast straight to DOTween's Ease.
        mTweener.SetEase((Ease)easeType);
        mTweener.OnComplete(OnTweenFinish);
        mTweener.Play();
        
        return true;
    }
    
    public void OnTweenFinish()
    {
        mMoveManager.ResetMoveStatus();
    }

    public override void OnExit()
    {
        if(mTweener != null)
        {
            mTweener.Kill();
            mTweener = null;
        }
        
        CharacterEntity char_entity = GetCharacterEntity();
        if(char_entity != null)
        {
            char_entity.SetPosition(mTargetPosition);
        }

        base.OnExit();
    }
}
