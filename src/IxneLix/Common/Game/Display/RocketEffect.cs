/*
 * Drives rocket visuals: horizontal or vertical fire for one chip, and a two-rocket combo that
 * fires both lines from one point. Fire calls queue the chip's fire animation, then spawn the line
 * effect at the chip's transform and destroy its display object. The On*RocketEffect entry points
 * spawn the same effects at a board position with no chip. Optional end points go to the Rocket
 * component on the spawned particle, and every particle here is released through AddCache with a 2
 * second argument. GetSwapChips separately lists displayable swap partners on a cell.
 */
using IxneLix.Common.Utility;
using System.Collections.Generic;
using UnityEngine;

namespace IxneLix.Common.Game.Display
{
    public class RocketEffect
    {
        /// <summary>
        /// Returns early without a display object. The effect spawns at the chip's transform
        /// position as read when the queued action runs after the fire animation, and the display
        /// object is destroyed right after.
        /// </summary>
        public static void OnFireHRocket(Position pos, ICellChip chip, Vector3? posLeft, Vector3? posRight)
        {
            DisplayChip chipScript = DisplayContent.Inst.GetChipObj(chip);
            if (chipScript == null)
                return;

            var queue = chipScript.AccquireActionQueue(false, true);
            queue.RunAnim("fire", false);
            queue.PushAction(() =>
            {
                HRocketEffect(chipScript.transform.position, posLeft, posRight);
                chipScript.Destroy();
            });
        }

        /// <summary>
        /// Chip-less entry point used by the rocket combo. It converts the board position to world
        /// space before spawning.
        /// </summary>
        public static void OnHRocketEffect(Position pos, Vector3? posLeft, Vector3? posRight)
        {
            HRocketEffect(LevelDisplayController.Inst.GetPos(pos), posLeft, posRight);
        }

        /// <summary>
        /// Spawns the line particle and an explosion at the same point. In the combo, a side gets a
        /// value only when a blocking chip sits there; otherwise it is null.
        /// </summary>
        private static void HRocketEffect(Vector3 pos, Vector3? posLeft, Vector3? posRight)
        {
            //播放开火效果
            ParticleInstance particle = MonoBehaviourSingle<ParticleManager>.GetInstance().GetParticleInstance(Match3Config.HRocketEffect,
                EParticleType.HRocketEffect, LayerMask.NameToLayer("ChessBoard"), null, null);
            particle.SetParent(Spawner.Inst.Root);
            particle.SetPostion(pos);
            particle.SetRotation(Quaternion.identity);
            MonoBehaviourSingle<ParticleManager>.GetInstance().AddCache(particle, 2f);

            // GetComponent returns null when the particle object has no Rocket, and then the
            // targets are not passed on.
            var rocket = particle.ParticleObj.GetComponent<Rocket>();
            if (rocket != null)
            {
                rocket.TargetPointLeftOrTop = posLeft;
                rocket.TargetPointRightOrBottom = posRight;
            }

            //播放爆炸效果
            ParticleInstance bombParticle = MonoBehaviourSingle<ParticleManager>.GetInstance().GetParticleInstance(Match3Config.RocketExplodeEffect,
                EParticleType.RocketEffect, LayerMask.NameToLayer("ChessBoard"), null, null);
            bombParticle.SetParent(Spawner.Inst.Root);
            bombParticle.SetPostion(pos);
            bombParticle.SetRotation(Quaternion.identity);
            MonoBehaviourSingle<ParticleManager>.GetInstance().AddCache(bombParticle, 2f);
        }


        /// <summary>
        /// Vertical counterpart of OnFireHRocket. Top and bottom go into the same two Rocket fields
        /// that hold left and right.
        /// </summary>
        public static void OnFireVRocket(Position pos, ICellChip chip, Vector3? posTop, Vector3? posBottom)
        {
            DisplayChip chipScript = DisplayContent.Inst.GetChipObj(chip);
            if (chipScript == null)
                return;

            var queue = chipScript.AccquireActionQueue(false, true);
            queue.RunAnim("fire", false);
            queue.PushAction(() =>
            {
                VRocketEffect(chipScript.transform.position, posTop, posBottom);
                chipScript.Destroy();
            });
        }

        public static void OnVRocketEffect(Position pos, Vector3? posTop, Vector3? posBottom)
        {
            VRocketEffect(LevelDisplayController.Inst.GetPos(pos), posTop, posBottom);
        }

        /// <summary>
        /// Each chip plays fire and then destroys its own display object; a chip without one is
        /// skipped. The combo particle spawns at pos at once, the collision effect at 80% of the
        /// fire time, and both line effects at the full fire time.
        /// </summary>
        public static void OnRocketRocketEffect(Position pos, ICellChip chip1, ICellChip chip2, 
            Position posLeft, Position posRight, Position posTop, Position posBottom)
        {
            //播放开火
            var chipScript1 = DisplayContent.Inst.GetChipObj(chip1);
            if (chipScript1 != null)
            {
                var queue = chipScript1.AccquireActionQueue(false, true);
                queue.RunAnim("fire", false);
                queue.PushAction(() =>
                {
                    chipScript1.Destroy();
                });
            }

            var chipScript2 = DisplayContent.Inst.GetChipObj(chip2);
            if (chipScript2 != null)
            {
                var queue = chipScript2.AccquireActionQueue(false, true);
                queue.RunAnim("fire", false);
                queue.PushAction(() =>
                {
                    chipScript2.Destroy();
                });
            }

            //播放组合炸弹
            ParticleInstance bombParticle = MonoBehaviourSingle<ParticleManager>.GetInstance().GetParticleInstance(Match3Config.BombRocketCombineEffect,
               EParticleType.BombEffect, LayerMask.NameToLayer("ChessBoard"), null, null);
            bombParticle.SetParent(Spawner.Inst.Root);
            bombParticle.SetPostion(LevelDisplayController.Inst.GetPos(pos));
            MonoBehaviourSingle<ParticleManager>.GetInstance().AddCache(bombParticle, 2f);


            //延时处理横竖火箭的效果
            float animTime = Match3Config.RocketRocketFireFrame * Time.fixedDeltaTime;
            // LeanTween hands the completion parameter set below back as x, which is cast to
            // Position to place the collision effect.
            LeanTween.delayedCall(animTime * 0.8f, (x) =>
            {
                //播放碰撞火力
                ParticleInstance collideParticle = MonoBehaviourSingle<ParticleManager>.GetInstance().GetParticleInstance(Match3Config.RocketRocketEffect,
                    EParticleType.BombEffect, LayerMask.NameToLayer("ChessBoard"), null, null);
                collideParticle.SetParent(Spawner.Inst.Root);
                collideParticle.SetPostion(LevelDisplayController.Inst.GetPos((Position)x));
                MonoBehaviourSingle<ParticleManager>.GetInstance().AddCache(collideParticle, 2f);
            }).setOnCompleteParam(pos);

            LeanTween.delayedCall(animTime, (x) =>
            {
                object[] arr = (object[])x;

                // 处理横向火力，以左方为例
                ChessBoard cb = LevelController.Inst.Level.ChessBoard;
                // The board is read when the delay fires, not when the combo starts, so chips
                // removed in between no longer count. A missing cell counts as open.
                Cell cellLeft = cb.GetCell(posLeft, true);
                Cell cellRight = cb.GetCell(posRight, true);
                // 若左方或右方是障碍，获取障碍坐标
                Vector3? posL = null;
                Vector3? posR = null;
                // A side is passed on only if its first destroyable chip can block damage. The
                // line effect then gets that cell's world position; otherwise null is passed.
                if (cellLeft != null && cellLeft.FirstDestroyableChip != null && cellLeft.FirstDestroyableChip.CouldBlockDamageThrough)
                    posL = LevelDisplayController.Inst.GetPos(posLeft);
                if (cellRight != null && cellRight.FirstDestroyableChip != null && cellRight.FirstDestroyableChip.CouldBlockDamageThrough)
                    posR = LevelDisplayController.Inst.GetPos(posRight);
                OnHRocketEffect(pos, posL, posR);

                // 处理竖向火力，以顶方为例
                Cell cellTop = cb.GetCell(posTop, true);
                Cell cellBottom = cb.GetCell(posBottom, true);
                Vector3? posT = null;
                Vector3? posB = null;
                if (cellTop != null && cellTop.FirstDestroyableChip != null && cellTop.FirstDestroyableChip.CouldBlockDamageThrough)
                    posT = LevelDisplayController.Inst.GetPos(posTop);
                if (cellBottom != null && cellBottom.FirstDestroyableChip != null && cellBottom.FirstDestroyableChip.CouldBlockDamageThrough)
                    posB = LevelDisplayController.Inst.GetPos(posBottom);

                // Both lines start from the same center pos, and each side is checked
                // independently.
                OnVRocketEffect(pos, posT, posB);
            }).setOnCompleteParam(new object[] { pos, posLeft, posRight,posTop, posBottom });
        }

        /// <summary>
        /// Same as HRocketEffect but with the vertical particle. Top maps to TargetPointLeftOrTop
        /// and bottom to TargetPointRightOrBottom.
        /// </summary>
        private static void VRocketEffect(Vector3 pos, Vector3? posTop, Vector3? posBottom)
        {
            //播放开火效果
            ParticleInstance particle = MonoBehaviourSingle<ParticleManager>.GetInstance().GetParticleInstance(Match3Config.VRocketEffect,
                EParticleType.VRocketEffect, LayerMask.NameToLayer("ChessBoard"), null, null);
            particle.SetParent(Spawner.Inst.Root);
            particle.SetPostion(pos);
            particle.SetRotation(Quaternion.identity);
            MonoBehaviourSingle<ParticleManager>.GetInstance().AddCache(particle, 2f);


            var rocket = particle.ParticleObj.GetComponent<Rocket>();
            if (rocket != null)
            {
                rocket.TargetPointLeftOrTop = posTop;
                rocket.TargetPointRightOrBottom = posBottom;
            }

            //播放爆炸效果
            ParticleInstance bombParticle = MonoBehaviourSingle<ParticleManager>.GetInstance().GetParticleInstance(Match3Config.RocketExplodeEffect,
                EParticleType.RocketEffect, LayerMask.NameToLayer("ChessBoard"), null, null);
            bombParticle.SetParent(Spawner.Inst.Root);
            bombParticle.SetPostion(pos);
            bombParticle.SetRotation(Quaternion.identity);
            MonoBehaviourSingle<ParticleManager>.GetInstance().AddCache(bombParticle, 2f);
        }

        /// <summary>
        /// Returns null when the cell is missing or reports no swappable chips. Otherwise it
        /// returns a list, possibly empty, of display chips whose spine object exists. Chips
        /// without a display object or spine object are skipped, so callers must handle both null
        /// and empty.
        /// </summary>
        public static List<DisplayChip> GetSwapChips(Position point)
        {
            var cell = LevelController.Inst.Level.ChessBoard.GetCell(point, true);
            if (cell != null)
            {
                ICellChip[] chips = cell.CouldSwapChips;
                if (chips != null)
                {
                    List<DisplayChip> list = new List<DisplayChip>();
                    foreach (var other in chips)
                    {
                        //筛选合法的交换目标
                        DisplayChip otherChipScript = DisplayContent.Inst.GetChipObj(other);
                        if (otherChipScript == null || otherChipScript.m_spine.SpineObj == null)
                            continue;

                        list.Add(otherChipScript);
                    }

                    return list;
                }
            }
            return null;
        }
    }
}
