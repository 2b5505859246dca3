/*
 * Drives the Animator found under the character. It plays named states with a short cross-fade
 * and, through a coroutine, reports when a state has been entered and then left. CharacterBase
 * adds this component in its own Awake and routes its walk, idle, talk and free animations through
 * PlayAnim.
 */
using System;
using System.Collections;
using IxneLix.Common.Utility;
using UnityEngine;

public class AnimationController : MonoBehaviour
{
    private Animator animator;
    private System.Action animFinishCallback;
    public string CurrentAnimName;
    void Awake()
    {
        animator = GetComponentInChildren<Animator>();
    }

    public void PlayTalkAnim()
    {
        // Range(0, 2) gives 0 or 1, so the two talk clips are equally likely; the Talking flag set
        // below is cleared by EndTalkAnim.
        var rand = UnityEngine.Random.Range(0, 2);
        var talkAnim = rand == 0 ? "Talk01" : "Talk02";
        if (animator != null)
        {
            animator.SetBool("Talking", true);
        }
        PlayAnim(talkAnim);
    }

    public void EndTalkAnim()
    {
        if (animator != null)
        {
            animator.SetBool("Talking", false);
        }
    }

    public void PlayAnim(string anim, Action callback = null)
    {
        if (animator == null)
        {
            animator = GetComponentInChildren<Animator>();
        }
        var info = animator.GetCurrentAnimatorStateInfo(0);

        // A state that is missing from layer 0 is not played, but the callback still runs at once
        // so that callers waiting on it can go on.
        if (!animator.HasState(0, UnityEngine.Animator.StringToHash(anim)))
        {
            if (callback != null)
            {
                callback();
            }
            return;
        }
        CurrentAnimName = anim;
        animator.CrossFade(anim, 0.15f);
        StartCoroutine(WaitAnimFinish(anim, callback));
    }

    public float GetWalkSpeed()
    {
        if (animator == null)
        {
            animator = GetComponentInChildren<Animator>();
        }
        return 1;
    }

    public IEnumerator WaitAnimFinish(string name, System.Action callback)
    {
        if (animator != null)
        {
            // The first loop waits for the cross-fade to reach the state and the second waits for
            // the state to end, so the callback fires only after the clip has played out.
            while (!animator.GetCurrentAnimatorStateInfo(0).IsName(name))
            {
                yield return null;
            }

            while (animator.GetCurrentAnimatorStateInfo(0).IsName(name))
            {
                yield return null;
            }

            if (callback != null)
            {
                callback();
            }
        }
    }
}
