/*
 * Drives the rainbow chip's visuals: charging and firing, lightning paths to each target cell, and
 * the final burst that removes the chip's display object. Particles that must last until the end
 * are stored in the nested Cached store under the firing chip, while short-lived ones go straight
 * to ParticleManager.AddCache with a time. An end call releases what earlier fire and lightning
 * calls stored for that chip. OnEndEffect and OnEndEffectWithBonus destroy the chip's DisplayChip
 * through FrameSchedule after animFrame frames. Positions come from LevelDisplayController, and
 * particles are parented under Spawner.Inst.Root on the ChessBoard layer.
 */
using IxneLix.Common.Config;
using IxneLix.Common.Utility;
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;

namespace IxneLix.Common.Game.Display
{
    public class RainbowEffect
    {
        /// <summary>
        /// If the chip has no display object, returns with nothing spawned. Otherwise it spawns a
        /// charge effect at the board position and plays fire, then a looping bullet. When fire
        /// completes it adds a flash, and the chip's action queue adds a glow and a lightning
        /// effect after delays. All three are stored under the chip until an end call clears them.
        /// </summary>
        public static void OnFire(Position pos, ICellChip chip)
        {
            DisplayChip chipScript = DisplayContent.Inst.GetChipObj(chip);
            if (chipScript == null)
                return;

            //播放彩虹充能
            Vector3 controlBasePos = LevelDisplayController.Inst.GetPos(pos);
            // This overload takes position and parent directly, while the later calls pass null
            // and set parent, position and rotation themselves.
            var particleInstance = MonoBehaviourSingle<ParticleManager>.GetInstance().GetParticleInstance(Match3Config.RainbowRainbowCombineEffect,
                    EParticleType.RainbowEffect, LayerMask.NameToLayer("ChessBoard"), controlBasePos,
                    Spawner.Inst.Root);
            // Released through AddCache with a 2 second argument instead of being stored in
            // Cached, so an end call does not touch it.
            MonoBehaviourSingle<ParticleManager>.GetInstance().AddCache(particleInstance, 2f);

            //播放开火和炮弹动画
            var trackEntry = chipScript.m_spine.Play("fire", false);
            chipScript.m_spine.DelayPlay(0, "bullet", 0, true);
            // The follow-up effects hang on fire's Complete event rather than a timer, so a longer
            // or shorter fire clip shifts all of them.
            trackEntry.Complete += (x) =>
            {
                //播放开火光效
                ParticleInstance fireFlicker = MonoBehaviourSingle<ParticleManager>.GetInstance().GetParticleInstance(Match3Config.RainbowFireExplode,
                    EParticleType.RainbowEffect, LayerMask.NameToLayer("ChessBoard"), null, null);
                fireFlicker.SetParent(Spawner.Inst.Root);
                // Placed at the chip's transform as it is when fire ends, not at the board
                // position used for the charge effect.
                fireFlicker.SetPostion(chipScript.transform.position);
                fireFlicker.SetRotation(Quaternion.identity);
                // Stored under the chip with no timer of its own, so it stays until the chip's
                // effects are cleared.
                Cached.Inst.AddChipEffect(chip, fireFlicker);

                //开火运动
                var queue = chipScript.AccquireActionQueue(false, true);
                // Delays of 2 and 10 are counted in the action queue's own units, so the glow is
                // spawned before the lightning effect.
                queue.PushDelayAction(2, () =>
                {
                    ParticleInstance particle = MonoBehaviourSingle<ParticleManager>.GetInstance().GetParticleInstance(Match3Config.RainbowEffect,
                            EParticleType.RainbowEffect, LayerMask.NameToLayer("ChessBoard"), null, null);
                    particle.SetParent(Spawner.Inst.Root);
                    particle.SetPostion(chipScript.transform.position);
                    particle.SetRotation(Quaternion.identity);
                    Cached.Inst.AddChipEffect(chip, particle);
                });

                queue.PushDelayAction(10, () =>
                {
                    //播放阿拉丁闪电特效
                    ParticleInstance lightningEffect = MonoBehaviourSingle<ParticleManager>.GetInstance().GetParticleInstance(Match3Config.RainbowLightningEffect,
                            EParticleType.RainbowLightningEffect, LayerMask.NameToLayer("ChessBoard"), null, null);
                    lightningEffect.SetParent(Spawner.Inst.Root);
                    lightningEffect.SetPostion(chipScript.transform.position);
                    lightningEffect.SetRotation(Quaternion.identity);
                    Cached.Inst.AddChipEffect(chip, lightningEffect);
                });
            };
        }


        /// <summary>
        /// 连环星球效果
        /// </summary>
        /// <param name="pos"></param>
        /// <param name="chip"></param>
        public static void OnFireWithBonus(Position pos, ICellChip chip)
        {
            // Bonus variant with no charge effect and no Complete callback. Fire, looping bullet,
            // the glow action and the delayed lightning are pushed onto the chip's action queue in
            // that order, and that queue sequences them.
            DisplayChip chipScript = DisplayContent.Inst.GetChipObj(chip);
            if (chipScript == null)
                return;

            //播放开火和炮弹动画
            var queue = chipScript.AccquireActionQueue(false, true);
            queue.RunAnim("fire", false);
            queue.PushAnim("bullet", true);
            queue.PushAction(() =>
            {
                //播放开火光效
                ParticleInstance particle = MonoBehaviourSingle<ParticleManager>.GetInstance().GetParticleInstance(Match3Config.RainbowEffect,
                            EParticleType.RainbowEffect, LayerMask.NameToLayer("ChessBoard"), null, null);
                particle.SetParent(Spawner.Inst.Root);
                particle.SetPostion(chipScript.transform.position);
                particle.SetRotation(Quaternion.identity);
                Cached.Inst.AddChipEffect(chip, particle);

            });

            queue.PushDelayAction(10, () =>
            {
                //播放阿拉丁闪电特效
                ParticleInstance lightningEffect = MonoBehaviourSingle<ParticleManager>.GetInstance().GetParticleInstance(Match3Config.RainbowLightningEffect,
                        EParticleType.RainbowLightningEffect, LayerMask.NameToLayer("ChessBoard"), null, null);
                lightningEffect.SetParent(Spawner.Inst.Root);
                lightningEffect.SetPostion(chipScript.transform.position);
                lightningEffect.SetRotation(Quaternion.identity);
                Cached.Inst.AddChipEffect(chip, lightningEffect);
            });
        }



        /// <summary>
        /// 处理原力之光闪电特效
        /// </summary>
        /// <param name="pos"></param>
        /// <param name="chip"></param>
        /// <param name="targetCell"></param>
        /// <param name="animFrame"></param>
        public static void OnLightning(Position pos, ICellChip chip, ICell targetCell, int animFrame)
        {
            //展示闪电攻击路线
            ICellChip targetChip = targetCell.GetChip(EChipType.CT_Color);
            // A path is drawn only to a color chip on the target cell. If there is none, or it has
            // no display object, nothing is spawned.
            if (targetChip != null)
            {
                DisplayChip targetChipScript = DisplayContent.Inst.GetChipObj(targetChip);
                if (targetChipScript != null)
                {
                    Vector3 sourcePos = LevelDisplayController.Inst.GetPos(pos);
                    Vector3 targetPos = LevelDisplayController.Inst.GetPos(targetCell);
                    var particleInstance = MonoBehaviourSingle<ParticleManager>.GetInstance().GetParticleInstance(Match3Config.RainbowLightPathEffect,
                            EParticleType.RainbowLightPathEffect, LayerMask.NameToLayer("ChessBoard"), null, null);
                    particleInstance.SetParent(Spawner.Inst.Root);
                    particleInstance.SetPostion(sourcePos);
                    particleInstance.SetRotation(Quaternion.identity);

                    // Travel time scales with distance at 0.05 seconds per world unit; a target 4
                    // units away takes 0.2 seconds.
                    float duration = Vector2.Distance(sourcePos, targetPos) * 0.05f;
                    particleInstance.transform.DOMove(targetPos, duration).OnComplete(() =>
                    {
                        // The lock effect appears only when LockByRainbowEffect maps the target
                        // chip's id to an effect name. It is stored under the firing chip, not the
                        // target, so the firing chip's end call removes it.
                        if (Match3Config.LockByRainbowEffect.TryGetValue(targetChip.ChipId, out string lockEffect))
                        {
                            ParticleInstance lockParticle = MonoBehaviourSingle<ParticleManager>.GetInstance().GetParticleInstance(lockEffect,
                            EParticleType.HitChipEffect, LayerMask.NameToLayer("ChessBoard"), null, null);
                            lockParticle.SetParent(Spawner.Inst.Root);
                            // Uses the target chip's transform position at the moment the path
                            // arrives.
                            lockParticle.SetPostion(targetChipScript.transform.position);
                            lockParticle.SetRotation(Quaternion.identity);
                            Cached.Inst.AddChipEffect(chip, lockParticle);
                        }
                    });
                    // The path particle itself is stored under the firing chip once its tween has
                    // been started.
                    Cached.Inst.AddChipEffect(chip, particleInstance);
                }
            }
        }

        /// <summary>
        /// 处理原力之光闪电特效
        /// </summary>
        /// <param name="pos"></param>
        /// <param name="chip"></param>
        /// <param name="targetCell"></param>
        /// <param name="animFrame"></param>
        public static void OnLightningWithBonus(Position pos, ICellChip chip, ICell targetCell, int animFrame, EBonusType bonusType)
        {
            //展示闪电攻击路线
            ICellChip targetChip = targetCell.GetChip(EChipType.CT_Color);
            // Same flow as OnLightning, except the path particle is stored before its tween
            // starts. The lock effect is placed at the cell's board position instead of the target
            // chip's transform.
            if (targetChip != null)
            {
                DisplayChip targetChipScript = DisplayContent.Inst.GetChipObj(targetChip);
                if (targetChipScript != null)
                {
                    Vector3 sourcePos = LevelDisplayController.Inst.GetPos(pos);
                    Vector3 targetPos = LevelDisplayController.Inst.GetPos(targetCell);
                    var particleInstance = MonoBehaviourSingle<ParticleManager>.GetInstance().GetParticleInstance(Match3Config.RainbowLightPathEffect,
                            EParticleType.RainbowLightPathEffect, LayerMask.NameToLayer("ChessBoard"), null, null);
                    particleInstance.SetParent(Spawner.Inst.Root);
                    particleInstance.SetPostion(sourcePos);
                    particleInstance.SetRotation(Quaternion.identity);
                    Cached.Inst.AddChipEffect(chip, particleInstance);


                    float duration = Vector2.Distance(sourcePos, targetPos) * 0.05f;
                    particleInstance.transform.DOMove(targetPos, duration).OnComplete(() =>
                    {
                        if (Match3Config.LockByRainbowEffect.TryGetValue(targetChip.ChipId, out string lockEffect))
                        {
                            ParticleInstance lockParticle = MonoBehaviourSingle<ParticleManager>.GetInstance().GetParticleInstance(lockEffect,
                            EParticleType.HitChipEffect, LayerMask.NameToLayer("ChessBoard"), null, null);
                            lockParticle.SetParent(Spawner.Inst.Root);
                            // targetPos was computed before the tween, so the lock effect stays at
                            // the cell's board position even if the chip sprite has moved.
                            lockParticle.SetPostion(targetPos);
                            lockParticle.SetRotation(Quaternion.identity);
                            Cached.Inst.AddChipEffect(chip, lockParticle);
                        }
                    });
                }
            }
        }


        /// <summary>
        /// Clears everything stored for the chip, then spawns the end burst and per-target effects,
        /// which are stored under the same chip again. After animFrame frames the display object is
        /// destroyed and unregistered, and 2 seconds after that the new batch is released.
        /// </summary>
        public static void OnEndEffect(Position pos, ICellChip chip, ICell[] affectCells, int animFrame)
        {
            //清除之前创建的特效
            Cached.Inst.ClearChipEffect(chip);

            DisplayChip chipScript = DisplayContent.Inst.GetChipObj(chip);
            if (chipScript != null)
            {
                //播放爆炸特效
                ParticleInstance endParticle = MonoBehaviourSingle<ParticleManager>.GetInstance().GetParticleInstance(Match3Config.RainbowEndEffect,
                        EParticleType.RainbowEndEffect, LayerMask.NameToLayer("ChessBoard"), null, null);
                endParticle.SetParent(Spawner.Inst.Root);
                endParticle.SetPostion(chipScript.transform.position);
                endParticle.SetRotation(Quaternion.identity);
                Cached.Inst.AddChipEffect(chip, endParticle);
            }

            //处理云朵消除
            for (int i = 0; i < affectCells.Length; i++)
            {
                // Only each cell's first destroyable chip is considered. A cell gets effects only
                // if DestroyChipEffect has an entry for that chip's id and the chip has a display
                // object. An empty array goes straight to scheduling.
                var cell = affectCells[i];
                if (!cell.HasDestroyableChips)
                    continue;

                ICellChip affectedChip = cell.FirstDestroyableChip;
                if (!Match3Config.DestroyChipEffect.TryGetValue(affectedChip.ChipId, out string destroyEffect))
                    continue;

                DisplayChip affectedChipScript = DisplayContent.Inst.GetChipObj(affectedChip);
                if (affectedChipScript == null)
                    continue;

                // Two effects per qualifying cell: the shared rainbow flash and the chip-specific
                // destroy effect from the config lookup, both at the affected chip's transform.
                ParticleInstance endParticle = MonoBehaviourSingle<ParticleManager>.GetInstance().GetParticleInstance(Match3Config.RainbowChipFlash,
                    EParticleType.DestroyChipEffect, LayerMask.NameToLayer("ChessBoard"), null, null);
                endParticle.SetParent(Spawner.Inst.Root);
                endParticle.SetPostion(affectedChipScript.transform.position);
                endParticle.SetRotation(Quaternion.identity);
                Cached.Inst.AddChipEffect(chip, endParticle);

                ParticleInstance effect = MonoBehaviourSingle<ParticleManager>.GetInstance().GetParticleInstance(destroyEffect,
                    EParticleType.DestroyChipEffect, LayerMask.NameToLayer("ChessBoard"), null, null);
                effect.SetParent(Spawner.Inst.Root);
                effect.SetPostion(affectedChipScript.transform.position);
                effect.SetRotation(Quaternion.identity);
                Cached.Inst.AddChipEffect(chip, effect);
            }

            // Deferred by animFrame frames at priority Other, so the burst starts while the chip
            // is still shown. The 2 second vp_Timer then releases the end effects re-added after
            // the initial clear.
            FrameSchedule.Inst.RegisterDelayAction(eFrameActionPriority.Other, () =>
            {
                vp_Timer.In(2f, (float x) =>
                {
                    Cached.Inst.ClearChipEffect(chip);
                });

                // chipScript was captured before scheduling and may be null if the chip had no
                // display object. RemoveChipObj runs in either case.
                if (chipScript != null) chipScript.Destroy();
                DisplayContent.Inst.RemoveChipObj(chip);
            }, animFrame);
        }


        /// <summary>
        /// 连环星球消除星球效果
        /// </summary>
        /// <param name="pos"></param>
        /// <param name="chip"></param>
        /// <param name="affectCells"></param>
        /// <param name="animFrame"></param>
        public static void OnEndEffectWithBonus(Position pos, ICellChip chip, ICell[] affectCells, int animFrame)
        {
            // Unlike OnEndEffect, nothing is released up front and affected cells get no effects.
            // The one deferred action releases all stored effects, including the new burst, at the
            // same moment the display object is destroyed.
            DisplayChip chipScript = DisplayContent.Inst.GetChipObj(chip);
            if (chipScript != null)
            {
                //播放爆炸特效
                ParticleInstance endParticle = MonoBehaviourSingle<ParticleManager>.GetInstance().GetParticleInstance(Match3Config.RainbowEndEffect,
                        EParticleType.RainbowEndEffect, LayerMask.NameToLayer("ChessBoard"), null, null);
                endParticle.SetParent(Spawner.Inst.Root);
                endParticle.SetPostion(chipScript.transform.position);
                endParticle.SetRotation(Quaternion.identity);
                Cached.Inst.AddChipEffect(chip, endParticle);
            }

            FrameSchedule.Inst.RegisterDelayAction(eFrameActionPriority.Other, () =>
            {
                Cached.Inst.ClearChipEffect(chip);
                if (chipScript != null) chipScript.Destroy();
                DisplayContent.Inst.RemoveChipObj(chip);
            }, animFrame);
        }



        /// <summary>
        /// 播放彩虹和探照灯的连围特效
        /// </summary>
        /// <param name="pos"></param>
        /// <param name="chip1"></param>
        public static void OnFireWithRainbow(Position pos, ICellChip chip1, ICellChip chip2, ICell cell0, ICell cell1)
        {
            // Plays the combined claws clip on chip1's display object and a combine particle at
            // the board position released after 5 seconds. Returns early if chip1 has no display
            // object.
            DisplayChip chipScript = DisplayContent.Inst.GetChipObj(chip1);
            if (chipScript == null)
                return;

            //播放彩虹充能
            Vector3 controlBasePos = LevelDisplayController.Inst.GetPos(pos);

            //播放开火和炮弹动画
            string animName = null;
            // Horizontal neighbours select the right-facing clip. Any other arrangement, including
            // vertical neighbours, uses the downward one.
            if (cell0.Pos.IsLeftOrRightNeighborOf(cell1.Pos))
                animName = "claws+claws_right";
            else
                animName = "claws+claws_down";

            var trackEntry = chipScript.m_spine.Play(animName, false);

            var particleInstance = MonoBehaviourSingle<ParticleManager>.GetInstance().GetParticleInstance(Match3Config.RainbowRainbowFireEffect,
                   EParticleType.RainbowEffect, LayerMask.NameToLayer("ChessBoard"), controlBasePos,
                   Spawner.Inst.Root);
            MonoBehaviourSingle<ParticleManager>.GetInstance().AddCache(particleInstance, 5f);
        }

        /// <summary>
        /// 缓存并消除彩虹连围相关的特效
        /// </summary>
        class Cached : SingletonDestroyOnLoad<Cached>
        {
            /// <summary>
            /// Keyed by chip reference. A chip's list is created on its first AddChipEffect and
            /// dropped by ClearChipEffect.
            /// </summary>
            Dictionary<ICellChip, List<ParticleInstance>> _chipEffects = new Dictionary<ICellChip, List<ParticleInstance>>();
            public void AddChipEffect(ICellChip chip, ParticleInstance effect)
            {
                // The list is created on first add, and adding the same particle twice stores it
                // twice.
                if (!_chipEffects.TryGetValue(chip, out List<ParticleInstance> effects))
                {
                    effects = new List<ParticleInstance>();
                    _chipEffects.Add(chip, effects);
                }

                effects.Add(effect);
            }

            public void ClearChipEffect(ICellChip chip)
            {
                // Unknown chips are ignored, so a second clear does nothing. Each stored particle
                // goes to AddCache with no delay, and the key is removed so later adds start a
                // fresh list.
                if (_chipEffects.TryGetValue(chip, out List<ParticleInstance> effects))
                {
                    for (int i = 0; i < effects.Count; i++)
                    {
                        MonoBehaviourSingle<ParticleManager>.GetInstance().AddCache(effects[i]);

                    }
                    _chipEffects.Remove(chip);
                }
            }
        }
    }
}
