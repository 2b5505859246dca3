/*
 * Runs the kite bonus on a frame schedule. Trigger records the kite in the trigger list and locks
 * the cross of five cells around it against falling and swapping. After the fire effect it hits
 * that cross, then releases the locks and ends the trigger CellDestroyLockFrame frames later.
 * Separately, after KiteFlyDelayFrame, it picks target cells, either one the board assigned to
 * this position or a search scaled by the kite enhance level, and flags them. It then launches one
 * flight per target through FlyKite, which destroys the target or starts another bonus there on
 * arrival. The container is cast to ChessBoard for the destroy and target calls.
 */
namespace IxneLix.Common.Game
{
    using IxneLix.Common.Config;
    using UnityEngine;
    using System.Collections.Generic;

    public class BonusTriggerKite : BonusTrigger
    {
        public BonusTriggerKite()
        {
        }

        public override void Trigger(ICellContainer container, Position pos, ICellChip chip, ICellChip swapChip, BonusTriggerList triggerList)
        {
            // A missing list starts a new chain, and a list that already holds entries is cloned
            // so this kite's entries and flag changes branch off without altering the caller's
            // list; an empty list is used directly.
            if (triggerList == null)
            {
                triggerList = BonusTriggerList.New();
            }
            else if (triggerList.LastTriggerType != eBonusTriggerType.None)
            {
                triggerList = triggerList.Clone();
            }
            triggerList.Add(pos, eBonusTriggerType.Kite);
            // Fetched before the delays so the later target search starts from the kite's own cell
            // position.
            var bonusCell = container.GetCell(pos, true);
            // Locked now and released in the CellDestroyLockFrame callback below, so the cross
            // cannot refill or be swapped while the fire effect plays.
            LockCrossCells(container, pos, triggerList);

            SingletonDestroyOnLoad<BonusLogicDelegate>.Inst.RaiseBonusKiteFire(pos, chip, swapChip);
            // Everything below waits KiteFireEffectFrame frames; the closures capture this list,
            // so the protect frame and the later entries land on the same object.
            FrameSchedule.Inst.RegisterDelayAction(eFrameActionPriority.Other, () =>
            {
                // 火箭在发射方向上的两次连续触发，所以要增加一次伤害棋子保护
                triggerList.AdditionalDamageProtectFrame = 10;

                // 触发火箭中心和耀斑的十字保险栓
                KiteHitCrossCells(container, pos, triggerList);
                // Unlock and EndTrigger follow the cross hit by CellDestroyLockFrame frames and do
                // not wait for the flight scheduled next.
                FrameSchedule.Inst.RegisterDelayAction(eFrameActionPriority.Other, () =>
                {
                    UnLockCrossCells(container, pos, triggerList);
                    EndTrigger();
                }, Match3Config.CellDestroyLockFrame);
                // The flight phase starts KiteFlyDelayFrame frames after the cross hit.
                FrameSchedule.Inst.RegisterDelayAction(eFrameActionPriority.Other, () =>
                {
                    SingletonDestroyOnLoad<BonusLogicDelegate>.Inst.RaiseBonusKiteFireEnd(pos, chip, swapChip);
                    List<ICell> targetCells = null;
                    int x;
                    int y;
                    // A target the board assigned to this position takes precedence over the
                    // random search; if its cell is missing, the list stays empty and no kite
                    // flies.
                    var chessBoard = container as ChessBoard;
                    if (chessBoard.PopAssignedKiteFlyTarget(pos, out x, out y))
                    {
                        targetCells = new List<ICell>();
                        var cell = container.GetCell(new Position(x, y), true);
                        if (cell != null)
                        {
                            targetCells.Add(cell);
                        }
                    }
                    else
                    {
                        // 火箭随机飞向棋盘上某个棋子
                        var level = SingletonDestroyOnLoad<LevelController>.Inst.Level.ChessBoard.GetEnhance(EBonusType.Bonus_Kite);
                        // The enhance level is passed as level + 1, so an unenhanced kite at level
                        // 0 passes 1.
                        targetCells = chessBoard.GetKiteTarget(bonusCell.Pos, level + 1, triggerList);
                    }
                    var maxNeedFrame = 0;
                    if (targetCells != null && targetCells.Count > 0)
                    {
                        // 一次火箭发射可能会飞行到多个棋子位置，提前标记他们
                        for (int i = 0; i < targetCells.Count; ++i)
                        {
                            // All targets are flagged before any flight is scheduled; FlyKite
                            // clears each flag when its kite lands.
                            targetCells[i].SetFlag(eCellFlag.Kite);
                        }
                        for (int i = 0; i < targetCells.Count; ++i)
                        {
                            // Distance is measured in FallingStraightLen units per cell. A target
                            // 3 columns and 4 rows away gives dx = 3L, dy = 4L and ratio 5L, so
                            // the flight takes 5L / KiteFlySpeed frames by integer division,
                            // raised to KiteFlyMinNeedFrame if shorter.
                            var dx = (targetCells[i].Pos.X - pos.X) * Match3Config.FallingStraightLen;
                            var dy = (targetCells[i].Pos.Y - pos.Y) * Match3Config.FallingStraightLen;
                            var ratio = (int)Util.SqrtInt((uint)(dx * dx + dy * dy));
                            maxNeedFrame = Mathf.Max(ratio / Match3Config.KiteFlySpeed, Match3Config.KiteFlyMinNeedFrame);
                            // Each target gets its own flight with its own duration; passing
                            // Bonus_None makes FlyKite destroy the target rather than start
                            // another bonus.
                            FlyKite(container, pos, EBonusType.Bonus_None, maxNeedFrame, targetCells[i], triggerList);
                        }
                    }
                }, Match3Config.KiteFlyDelayFrame);
            }, Match3Config.KiteFireEffectFrame);
        }

        public override void TriggerEffect(ICellContainer container, Position pos, EBonusType bonusType, BonusTriggerList triggerList)
        {
            
        }

        /// <summary>
        /// Locks the centre cell and its four neighbours with the centre as owner, skipping cells
        /// that are missing; UnLockCrossCells must be called with the same position to release the
        /// same owner's locks.
        /// </summary>
        public static void LockCrossCells(ICellContainer container, Position pos, BonusTriggerList triggerList)
        {
            var cell = container.GetCell(pos, true);
            if (cell != null)
            {
                cell.LockFallingBy(cell);
                cell.LockSwapBy(cell);
            }
            var cellLeft = container.GetCell(pos.Left, true);
            if (cellLeft != null)
            {
                cellLeft.LockFallingBy(cell);
                cellLeft.LockSwapBy(cell);
            }
            var cellUp = container.GetCell(pos.Up, true);
            if (cellUp != null)
            {
                cellUp.LockFallingBy(cell);
                cellUp.LockSwapBy(cell);
            }
            var cellRight = container.GetCell(pos.Right, true);
            if (cellRight != null)
            {
                cellRight.LockFallingBy(cell);
                cellRight.LockSwapBy(cell);
            }
            var cellDown = container.GetCell(pos.Down, true);
            if (cellDown != null)
            {
                cellDown.LockFallingBy(cell);
                cellDown.LockSwapBy(cell);
            }
        }

        /// <summary>
        /// Mirrors LockCrossCells, releasing the locks the centre cell holds on itself and its four
        /// neighbours.
        /// </summary>
        public static void UnLockCrossCells(ICellContainer container, Position pos, BonusTriggerList triggerList)
        {
            var cell = container.GetCell(pos, true);
            if (cell != null)
            {
                cell.UnLockFallingBy(cell);
                cell.UnLockSwapBy(cell);
            }
            var cellLeft = container.GetCell(pos.Left, true);
            if (cellLeft != null)
            {
                cellLeft.UnLockFallingBy(cell);
                cellLeft.UnLockSwapBy(cell);
            }
            var cellUp = container.GetCell(pos.Up, true);
            if (cellUp != null)
            {
                cellUp.UnLockFallingBy(cell);
                cellUp.UnLockSwapBy(cell);
            }
            var cellRight = container.GetCell(pos.Right, true);
            if (cellRight != null)
            {
                cellRight.UnLockFallingBy(cell);
                cellRight.UnLockSwapBy(cell);
            }
            var cellDown = container.GetCell(pos.Down, true);
            if (cellDown != null)
            {
                cellDown.UnLockFallingBy(cell);
                cellDown.UnLockSwapBy(cell);
            }
        }

        /// <summary>
        /// Puts the centre and each existing neighbour into the destroy state as DestroyByKite from
        /// this position. The last argument is 0xF for the centre and a different single bit per
        /// neighbour: left 2, up 4, right 8, down 1.
        /// </summary>
        public static void KiteHitCrossCells(ICellContainer container, Position pos, BonusTriggerList triggerList)
        {
            var cell = container.GetCell(pos, true);
            if (cell != null)
            {
                (container as ChessBoard).EnterDestroyState(
                    cell, eCellDestroyType.DestroyByKite, pos, Match3Config.CellDestroyLockFrame, triggerList, 0xF);
            }
            var cellLeft = container.GetCell(pos.Left, true);
            if (cellLeft != null)
            {
                (container as ChessBoard).EnterDestroyState(
                    cellLeft, eCellDestroyType.DestroyByKite, pos, Match3Config.CellDestroyLockFrame, triggerList, 2);
            }
            var cellUp = container.GetCell(pos.Up, true);
            if (cellUp != null)
            {
                (container as ChessBoard).EnterDestroyState(
                    cellUp, eCellDestroyType.DestroyByKite, pos, Match3Config.CellDestroyLockFrame, triggerList, 4);
            }
            var cellRight = container.GetCell(pos.Right, true);
            if (cellRight != null)
            {
                (container as ChessBoard).EnterDestroyState(
                    cellRight, eCellDestroyType.DestroyByKite, pos, Match3Config.CellDestroyLockFrame, triggerList, 8);
            }
            var cellDown = container.GetCell(pos.Down, true);
            if (cellDown != null)
            {
                (container as ChessBoard).EnterDestroyState(
                    cellDown, eCellDestroyType.DestroyByKite, pos, Match3Config.CellDestroyLockFrame, triggerList, 1);
            }
        }

        /// <summary>
        /// Adds a KiteFly entry to the shared list, so a kite with several targets adds one entry
        /// per target. After needFlyFrame frames it marks the list as a kite-fly hit, then either
        /// destroys the target or, for any bonus type other than None or Kite, fires that bonus at
        /// the target.
        /// </summary>
        public static void FlyKite(ICellContainer container, Position pos, EBonusType bonusType, int needFlyFrame, ICell targetCell, BonusTriggerList triggerList)
        {
            triggerList.Add(pos, eBonusTriggerType.KiteFly);
            SingletonDestroyOnLoad<BonusLogicDelegate>.Inst.RaiseBonusKiteFly(pos, targetCell, bonusType, needFlyFrame);
            FrameSchedule.Inst.RegisterDelayAction(eFrameActionPriority.Other, () =>
            {
                triggerList.IsKiteFlyHit = true;
                // None and Kite both resolve as a plain destroy of the target with
                // DestroyByKiteFly; Trigger passes Bonus_None and so takes this branch.
                if (bonusType == EBonusType.Bonus_None || bonusType == EBonusType.Bonus_Kite)
                {
                    SingletonDestroyOnLoad<BonusLogicDelegate>.Inst.RaiseBonusKiteEndEffect(pos, targetCell);

                    // 飞向该棋子的火箭清理掉标记
                    targetCell.RemoveFlag(eCellFlag.Kite);
                    (container as ChessBoard).EnterDestroyState(
                        targetCell,
                        eCellDestroyType.DestroyByKiteFly,
                        pos,
                        Match3Config.CellDestroyLockFrame,
                        triggerList,
                        0,
                        true);
                }
                else
                {
                    SingletonDestroyOnLoad<BonusLogicDelegate>.Inst.RaiseBonusKiteEndEffectWithBonus(pos, targetCell, bonusType);

                    // 额外引爆其他道具的流程
                    FrameSchedule.Inst.RegisterDelayAction(eFrameActionPriority.Other, () =>
                    {
                        // 飞向该棋子的火箭清理掉标记
                        targetCell.RemoveFlag(eCellFlag.Kite);
                        // Runs KiteFlyEndTriggerDelayFrame frames after landing. The Kite flag
                        // stays on the target until then, and the bonus starts at the target's
                        // position as read at this point.
                        var utils = SingletonDestroyOnLoad<BonusTriggerController>.Inst;
                        utils.StartBonusEffect(targetCell.Pos, bonusType, triggerList);
                    }, Match3Config.KiteFlyEndTriggerDelayFrame);
                }
            }, needFlyFrame);
        }
    }
}
