/*
 * Actor used for ObjectsWithoutBones, built by ActorItemCreator. After the model loads, it only
 * looks up the model's Animator, starting no state and notifying no handler. Its PlayAnim,
 * GetAnimationLength and IsPlayOver follow the same rules as the character actor: play only states
 * present on the base layer, and treat looping or non-current states as unfinished.
 */
using UnityEngine;

namespace IxneLix.Common.Resource
{
    public class CK_ItemInstance : CK_ActorInstance
    {
        protected Animator mAnimator;
        protected string m_AnimationName = string.Empty;

        /// <summary>
        /// Created on first access. Clear drops it, so a pooled item gets a new creator each time
        /// it is reused.
        /// </summary>
        public override ActorCreator creator
        {
            get
            {
                if (m_Creator == null)
                    m_Creator = new ActorItemCreator();
                return m_Creator;
            }
        }

        internal override void Clear(bool isClearObj = false)
        {
            base.Clear(isClearObj);
            mAnimator = null;
            m_AnimationName = string.Empty;
        }

        protected override void OnActorLoaded(GameObject gObj)
        {
            base.OnActorLoaded(gObj);
            if (m_ActorObj == null) return;
            mAnimator = m_ActorObj.GetComponent<Animator>();
        }

        protected void ResetAnimation()
        {
            if (mAnimator == null || string.IsNullOrEmpty(m_AnimationName)) return;
        }

        /// <summary>
        /// The requested name is kept even when play fails. crossFade true blends over
        /// crossFadeTime seconds, and false switches at once.
        /// </summary>
        public override bool PlayAnim(string animName, bool crossFade = false, float speed = 1, float crossFadeTime = 0.2f)
        {
            if (string.IsNullOrEmpty(animName)) return false;

            m_AnimationName = animName;
            if (mAnimator == null || mAnimator.runtimeAnimatorController == null) return false;
            if (!mAnimator.HasState(0, Animator.StringToHash(animName))) return false;

            mAnimator.speed = speed;
            if (crossFade)
            {
                mAnimator.CrossFadeInFixedTime(animName, crossFadeTime);
            }
            else
            {
                mAnimator.CrossFade(animName, 0);
            }

            return true;
        }

        public override float GetAnimationLength()
        {
            if (mAnimator == null) return 0;
            return mAnimator.GetCurrentAnimatorStateInfo(0).length;
        }

        /// <summary>
        /// Returns true when nothing was requested or no Animator exists. Otherwise it returns true
        /// only once the requested non-looping state has reached normalizedTime 1.
        /// </summary>
        public override bool IsPlayOver()
        {
            if (string.IsNullOrEmpty(m_AnimationName) || mAnimator == null) return true;

            var state = mAnimator.GetCurrentAnimatorStateInfo(0);
            if (state.loop) return false;
            if (!state.IsName(m_AnimationName)) return false;

            return state.normalizedTime >= 1.0f;
        }
    }

}
