/*
 * Shows a bonus chip that stays hidden for its first frame, then plays appear followed by a
 * looping idle and adds a spawn particle. When idle starts, an idle particle is attached. That
 * idle particle is kept so destruction can return it to the particle cache before the base
 * disappear runs.
 */
using IxneLix.Common.Utility;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace IxneLix.Common.Game.Display
{
    public class DisplayChipBonus : DisplayChip
    {
        private ParticleInstance effectIdle;

        public override void OnLoadSpineCompleted()
        {
            base.OnLoadSpineCompleted();

            // 特产的初始状态为不显示
            if(m_spine.SpineObj == null)
            {
                return;
            }
            // Hidden only until the end of the frame: WaitForPlay turns the renderer back on, so
            // without the coroutine the chip would stay invisible.
            m_spine.SpineObj.GetComponent<MeshRenderer>().enabled = false;
            StartCoroutine(WaitForPlay());
        }

        IEnumerator WaitForPlay()
        {
            yield return new WaitForEndOfFrame();

            m_spine.SpineObj.GetComponent<MeshRenderer>().enabled = true;
            m_spine.Play("appear", false);
            // Idle is queued on track 0 after appear and loops. Its Start callback runs when idle
            // actually begins, and that is when the idle particle is created.
            var track = m_spine.DelayPlay(0, "idle", 0f, true);
            track.Start += (x) =>
            {
                //放闲时特效
                string effName;
                if (Match3Config.BonusIdleEffect.TryGetValue(ChipOwner.ChipId, out effName))
                {
                    var effect = MonoBehaviourSingle<ParticleManager>.GetInstance()
                        .GetParticleInstance(effName, EParticleType.ChipIdleEffect, LayerMask.NameToLayer("MatchEffect"));
                    effect.SetPostion(this.transform.position);
                    effect.SetRotation(Quaternion.identity);
                    // For chip id 9 the effect is parented to a named bone so it follows the
                    // skeleton, and it gets no parent if that bone is missing. Other chips parent
                    // it to this transform.
                    if (ChipOwner.ChipId == 9)
                    {
                        var posEffect = m_spine.SpineObj.transform.Find("SkeletonUtility-Root/root/bone/bone3");
                        if (posEffect != null)
                        {
                            effect.SetParent(posEffect);
                        }
                    }
                    else
                    {
                        effect.SetParent(this.transform);
                    }

                    effectIdle = effect;
                }
            };

            //放出生特效
            var particleAppear = MonoBehaviourSingle<ParticleManager>.GetInstance()
                .GetParticleInstance(Match3Config.BonusSpawnEffect, EParticleType.Other, LayerMask.NameToLayer("ChessBoard"));
            particleAppear.SetParent(this.transform);
            particleAppear.SetPostion(this.transform.position);
            MonoBehaviourSingle<ParticleManager>.GetInstance().AddCache(particleAppear, 2f);
        }

        protected override void OnDestroyed(float delay = 0, ICellDestroyParam param = null)
        {
            if (effectIdle != null)
            {
                // Released before base.OnDestroyed so the idle particle does not outlive the chip.
                MonoBehaviourSingle<ParticleManager>.GetInstance().AddCache(effectIdle, 0, true);
            }
            base.OnDestroyed(delay, param);
        }
    }
}
