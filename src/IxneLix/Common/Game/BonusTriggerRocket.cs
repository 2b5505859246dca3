/*
 * Fires horizontal and vertical rocket boosters on a match-3 board by sweeping cells outward from
 * the rocket's position. The Lock methods collect and lock the cells to hit: a list of near cells
 * and two queues ordered by distance, one for each direction, with null placeholders for missing
 * cells. Trigger and TriggerEffect pick the axis, record the trigger in the shared
 * BonusTriggerList, raise the fire or effect event with the sweep's two end positions, and, after
 * a delay, hand the collections to TriggerRocket. TriggerRocket drains one queue entry per side on
 * each tick and unlocks each cell before putting it into destroy state with a wall mask from
 * JudgeRocketDestroyWallMask.
 */
namespace IxneLix.Common.Game
{
    using IxneLix;
    using IxneLix.Common.Config;
    using IxneLix.Common.Game;
    using System;
    using System.Collections.Generic;

    public class BonusTriggerRocket : BonusTrigger
    {
        public BonusTriggerRocket()
        {
        }

        /// <summary>
        /// Handles a rocket fired from a chip. When it is set off by another rocket in the chain,
        /// it fires perpendicular to that rocket; otherwise the chip's bonus_type picks the axis.
        /// </summary>
        public override void Trigger(ICellContainer container, Position pos, ICellChip chip, ICellChip swapChip, BonusTriggerList triggerList)
        {
            if (triggerList == null)
            {
                triggerList = BonusTriggerList.New();
            }
            else
            {
                // A list whose last trigger is not Base is cloned before it is changed, so later
                // steps work on the clone rather than on the list passed in.
                if (triggerList.LastTriggerType != eBonusTriggerType.Base)
                {
                    triggerList = triggerList.Clone();
                }
            }
            // This path always lets the sweep hit the rocket's own cell; TriggerEffect keeps
            // whatever RocketIncludeSelf the list already has.
            triggerList.RocketIncludeSelf = true;
            EBonusType bonusType = chip.Data.bonus_type;
            // A VRocket before this one gives a horizontal sweep, and an HRocket gives a vertical
            // one; only without either does Bonus_HRocket choose horizontal, and any other type
            // goes vertical.
            if (triggerList.LastTriggerType == eBonusTriggerType.VRocket)
            {
                this.InnerTriggerHRocket(container, pos, chip, triggerList);
            }
            else
            {
                if (triggerList.LastTriggerType == eBonusTriggerType.HRocket)
                {
                    this.InnerTriggerVRocket(container, pos, chip, triggerList);
                }
                else
                {
                    if (bonusType == EBonusType.Bonus_HRocket)
                    {
                        this.InnerTriggerHRocket(container, pos, chip, triggerList);
                    }
                    else
                    {
                        this.InnerTriggerVRocket(container, pos, chip, triggerList);
                    }
                }
            }
        }

        /// <summary>
        /// Effect-only counterpart of Trigger: it takes the bonus type directly instead of from a
        /// chip, clones any list it is given, and uses the effect event and effect delay.
        /// </summary>
        public override void TriggerEffect(ICellContainer container, Position pos, EBonusType bonusType, BonusTriggerList triggerList)
        {
            if (triggerList == null)
            {
                triggerList = BonusTriggerList.New();
            }
            else
            {
                triggerList = triggerList.Clone();
            }
            if (triggerList.LastTriggerType == eBonusTriggerType.VRocket)
            {
                this.TriggerHRocketEffect(container, pos, triggerList);
            }
            else
            {
                if (triggerList.LastTriggerType == eBonusTriggerType.HRocket)
                {
                    this.TriggerVRocketEffect(container, pos, triggerList);
                }
                else
                {
                    if (bonusType == EBonusType.Bonus_HRocket)
                    {
                        this.TriggerHRocketEffect(container, pos, triggerList);
                    }
                    else
                    {
                        this.TriggerVRocketEffect(container, pos, triggerList);
                    }
                }
            }
        }

        /// <summary>
        /// Builds the bitmask that is passed on to EnterDestroyState. Horizontal sweeps use bits 8
        /// and 2, and vertical sweeps use bits 4 and 1. For a target on the rocket's axis line,
        /// both bits are set (10 or 5). For any other target, the bit chosen by the side it lies on
        /// is always set, and the opposite bit is added only when nothing in the target blocks
        /// damage. Example: a horizontal rocket at X=3 hitting X=5 gives 8 when the target's chip
        /// blocks, otherwise 10.
        /// </summary>
        public static int JudgeRocketDestroyWallMask(ICellContainer container, Position pos, ICell targetCell, bool isHorRocket)
        {
            int num = 0;
            // True when the target has no destroyable chip, or when its first destroyable chip
            // lets damage through.
            bool flag = (targetCell.FirstDestroyableChip == null) || (!targetCell.FirstDestroyableChip.CouldBlockDamageThrough);
            if (isHorRocket)
            {
                // Equal X in a horizontal sweep means the rocket's own cell or a cross cell above
                // or below it.
                if (pos.X == targetCell.Pos.X)
                {
                    num = 10;
                }
                else
                {
                    if (pos.X < targetCell.Pos.X)
                    {
                        num = 8;
                        if (flag)
                        {
                            num |= 2;
                        }
                    }
                    else
                    {
                        num = 2;
                        if (flag)
                        {
                            num |= 8;
                        }
                    }
                }
            }
            else
            {
                if (pos.Y == targetCell.Pos.Y)
                {
                    num = 5;
                }
                else
                {
                    if (pos.Y < targetCell.Pos.Y)
                    {
                        num = 4;
                        if (flag)
                        {
                            num |= 1;
                        }
                    }
                    else
                    {
                        num = 1;
                        if (flag)
                        {
                            num |= 4;
                        }
                    }
                }
            }
            return num;
        }

        /// <summary>
        /// Runs the sweep as a repeating frame action every RocketHitIntervalFrame frames. cells0
        /// is the near list, which is hit all at once. cells1 and cells2 are the two directional
        /// queues, and one entry of each is taken per tick, so both sides advance one cell per
        /// tick. cell is the rocket's cell, which the Lock methods used as the lock owner, so each
        /// target is unlocked by that same cell before it enters destroy state.
        /// </summary>
        public static void TriggerRocket(ICellContainer container, Position pos, List<ICell> cells0, Queue<ICell> cells1, Queue<ICell> cells2, BonusTriggerList triggerList, bool isHRocket)
        {
            ICell cell = container.GetCell(pos, true);
            IFrameActionIndex repeatIndexRet = null;
            bool isFirstFrame = false;
            // The lambda unregisters itself through repeatIndexRet, which holds the index returned
            // by RegisterAction.
            repeatIndexRet = FrameSchedule.Inst.RegisterAction(eFrameActionPriority.Other, delegate {
                // The action runs until all three collections are empty, including the null
                // placeholders, which each use up a tick.
                if (((cells0.Count <= 0) && (cells1.Count <= 0)) && (cells2.Count <= 0))
                {
                    repeatIndexRet.Remove();
                }
                else
                {
                    // Without near cells in the sweep, any cross cells in cells0 are destroyed on
                    // the first tick together with the first queue entries.
                    if (!triggerList.RocketIncludeNear)
                    {
                        if (cells0.Count > 0)
                        {
                            for (int j = 0; j < cells0.Count; j++)
                            {
                                cells0[j].UnLockFallingBy(cell);
                                cells0[j].UnLockSwapBy(cell);
                                int maxValue = JudgeRocketDestroyWallMask(container, pos, cells0[j], isHRocket);
                                BonusHelper.EnterDestroyState(container as ChessBoard, cells0[j], isHRocket ? eCellDestroyType.DestroyBonus_HRocket : eCellDestroyType.DestroyBonus_VRocket, pos, Match3Config.CellDestroyLockFrame, triggerList, maxValue, false);
                            }
                            cells0.Clear();
                        }
                    }
                    else
                    {
                        if (cells0.Count > 0)
                        {
                            // With near cells in the sweep, the first tick that finds cells0
                            // non-empty only sets isFirstFrame, so the near and cross cells are
                            // destroyed one interval later.
                            if (!isFirstFrame)
                            {
                                isFirstFrame = true;
                            }
                            else
                            {
                                for (int k = 0; k < cells0.Count; k++)
                                {
                                    cells0[k].UnLockFallingBy(cell);
                                    cells0[k].UnLockSwapBy(cell);
                                    int maxValue = JudgeRocketDestroyWallMask(container, pos, cells0[k], isHRocket);
                                    BonusHelper.EnterDestroyState(container as ChessBoard, cells0[k], isHRocket ? eCellDestroyType.DestroyBonus_HRocket : eCellDestroyType.DestroyBonus_VRocket, pos, Match3Config.CellDestroyLockFrame, triggerList, maxValue, false);
                                }
                                cells0.Clear();
                            }
                        }
                    }
                    // The first entries are the rocket's cell (or a null) on one side and a null
                    // on the other, so on tick k both queues yield the cells at distance k.
                    if (cells1.Count > 0)
                    {
                        ICell cell2 = cells1.Dequeue();
                        if (cell2 != null)
                        {
                            cell2.UnLockFallingBy(cell);
                            cell2.UnLockSwapBy(cell);
                            int maxValue = JudgeRocketDestroyWallMask(container, pos, cell2, isHRocket);
                            BonusHelper.EnterDestroyState(container as ChessBoard, cell2, isHRocket ? eCellDestroyType.DestroyBonus_HRocket : eCellDestroyType.DestroyBonus_VRocket, pos, Match3Config.CellDestroyLockFrame, triggerList, maxValue, false);
                        }
                    }
                    if (cells2.Count > 0)
                    {
                        ICell cell3 = cells2.Dequeue();
                        if (cell3 != null)
                        {
                            cell3.UnLockFallingBy(cell);
                            cell3.UnLockSwapBy(cell);
                            int maxValue = JudgeRocketDestroyWallMask(container, pos, cell3, isHRocket);
                            BonusHelper.EnterDestroyState(container as ChessBoard, cell3, isHRocket ? eCellDestroyType.DestroyBonus_HRocket : eCellDestroyType.DestroyBonus_VRocket, pos, Match3Config.CellDestroyLockFrame, triggerList, maxValue, false);
                        }
                    }
                }
            }, Match3Config.RocketHitIntervalFrame);
        }

        /// <summary>
        /// Locks every cell a horizontal rocket will hit against falling and swapping, with the
        /// rocket's cell as owner. It returns the near cells and two queues indexed by distance
        /// from pos.X. The rocket's cell must exist when RocketIncludeSelf is set, because it is
        /// locked directly.
        /// </summary>
        public static void LockHRocket(ICellContainer container, Position pos, out List<ICell> nearCells, out Queue<ICell> leftCells, out Queue<ICell> rightCells, BonusTriggerList triggerList)
        {
            ICell cell = container.GetCell(pos, true);
            nearCells = new List<ICell>();
            leftCells = new Queue<ICell>();
            rightCells = new Queue<ICell>();
            // leftCells starts with the rocket's cell, or a null when self is excluded, and
            // rightCells starts with a null, so both queues hold distance 0 first and stay
            // aligned.
            if (triggerList.RocketIncludeSelf)
            {
                cell.LockFallingBy(cell);
                cell.LockSwapBy(cell);
                leftCells.Enqueue(cell);
            }
            else
            {
                leftCells.Enqueue(null);
            }
            rightCells.Enqueue(null);
            // The four diagonal neighbours are added only in the near mode; missing cells are
            // simply left out of the list, with no placeholder.
            if (triggerList.RocketIncludeNear)
            {
                Cell cell2 = container.GetCell(pos.UpLeft, true);
                if (cell2 != null)
                {
                    cell2.LockFallingBy(cell);
                    cell2.LockSwapBy(cell);
                    nearCells.Add(cell2);
                }
                cell2 = container.GetCell(pos.UpRight, true);
                if (cell2 != null)
                {
                    cell2.LockFallingBy(cell);
                    cell2.LockSwapBy(cell);
                    nearCells.Add(cell2);
                }
                cell2 = container.GetCell(pos.DownLeft, true);
                if (cell2 != null)
                {
                    cell2.LockFallingBy(cell);
                    cell2.LockSwapBy(cell);
                    nearCells.Add(cell2);
                }
                cell2 = container.GetCell(pos.DownRight, true);
                if (cell2 != null)
                {
                    cell2.LockFallingBy(cell);
                    cell2.LockSwapBy(cell);
                    nearCells.Add(cell2);
                }
            }
            // The cross cells are the perpendicular neighbours, Up and Down for a horizontal
            // rocket.
            if (triggerList.RocketIncludeCross)
            {
                Cell cell3 = container.GetCell(pos.Up, true);
                if (cell3 != null)
                {
                    cell3.LockFallingBy(cell);
                    cell3.LockSwapBy(cell);
                    nearCells.Add(cell3);
                }
                cell3 = container.GetCell(pos.Down, true);
                if (cell3 != null)
                {
                    cell3.LockFallingBy(cell);
                    cell3.LockSwapBy(cell);
                    nearCells.Add(cell3);
                }
            }
            // Walks left down to ActiveRect.xMin inclusive. A missing cell enqueues a null so that
            // later entries keep their distance.
            for (int i = pos.X - 1; i >= container.ActiveRect.xMin; i--)
            {
                Cell cell4 = container.GetCell(new Position(i, pos.Y), true);
                if (cell4 != null)
                {
                    cell4.LockFallingBy(cell);
                    cell4.LockSwapBy(cell);
                    leftCells.Enqueue(cell4);
                    // The blocking cell is still queued and locked, but no cell beyond it is, so
                    // the sweep stops there.
                    if ((cell4.FirstDestroyableChip != null) && cell4.FirstDestroyableChip.CouldBlockDamageThrough)
                    {
                        break;
                    }
                }
                else
                {
                    leftCells.Enqueue(null);
                }
            }
            // xMax is exclusive, so the right walk ends at xMax - 1.
            for (int j = pos.X + 1; j < container.ActiveRect.xMax; j++)
            {
                Cell cell5 = container.GetCell(new Position(j, pos.Y), true);
                if (cell5 != null)
                {
                    cell5.LockFallingBy(cell);
                    cell5.LockSwapBy(cell);
                    rightCells.Enqueue(cell5);
                    if ((cell5.FirstDestroyableChip != null) && cell5.FirstDestroyableChip.CouldBlockDamageThrough)
                    {
                        break;
                    }
                }
                else
                {
                    rightCells.Enqueue(null);
                }
            }
        }

        /// <summary>
        /// Records this horizontal trigger in the list handed on to every destroyed cell. It locks
        /// the cells, raises the fire event with the sweep's reach, and starts the hits after
        /// RocketExplodeDelayFrame frames.
        /// </summary>
        private void InnerTriggerHRocket(ICellContainer container, Position pos, ICellChip chip, BonusTriggerList triggerList)
        {
            List<ICell> nearCells;
            Queue<ICell> leftCells;
            Queue<ICell> rightCells;
            triggerList.Add(pos, eBonusTriggerType.HRocket);
            LockHRocket(container, pos, out nearCells, out leftCells, out rightCells, triggerList);
            // Each queue's Count - 1 is its reach, since the first entry is distance 0; for
            // example, pos.X = 4 with a left queue of 4 entries gives a left end of X = 1.
            int num = pos.X - (leftCells.Count - 1);
            int num2 = pos.X + (rightCells.Count - 1);
            SingletonDestroyOnLoad<BonusLogicDelegate>.Inst.RaiseBonusHRoketFire(pos, chip, new Position(num, pos.Y), new Position(num2, pos.Y));
            FrameSchedule.Inst.RegisterDelayAction(eFrameActionPriority.Other, delegate {
                TriggerRocket(container, pos, nearCells, leftCells, rightCells, triggerList, true);
                // EndTrigger is called as soon as the hit action is registered, not when the sweep
                // finishes.
                this.EndTrigger();
            }, Match3Config.RocketExplodeDelayFrame, -1);
        }

        /// <summary>
        /// Same flow as InnerTriggerHRocket without a chip, but it raises the effect event and
        /// waits RocketEffectExplodeDelayFrame frames instead.
        /// </summary>
        private void TriggerHRocketEffect(ICellContainer container, Position pos, BonusTriggerList triggerList)
        {
            List<ICell> nearCells;
            Queue<ICell> leftCells;
            Queue<ICell> rightCells;
            triggerList.Add(pos, eBonusTriggerType.HRocket);
            LockHRocket(container, pos, out nearCells, out leftCells, out rightCells, triggerList);
            int num = pos.X - (leftCells.Count - 1);
            int num2 = pos.X + (rightCells.Count - 1);
            SingletonDestroyOnLoad<BonusLogicDelegate>.Inst.RaiseBonusHRoketEffect(pos, new Position(num, pos.Y), new Position(num2, pos.Y));
            FrameSchedule.Inst.RegisterDelayAction(eFrameActionPriority.Other, delegate {
                TriggerRocket(container, pos, nearCells, leftCells, rightCells, triggerList, true);
                this.EndTrigger();
            }, Match3Config.RocketEffectExplodeDelayFrame, -1);
        }

        /// <summary>
        /// Vertical counterpart of LockHRocket. topCells holds the rocket's cell (or a null) and
        /// then cells with rising Y, while bottomCells starts with a null and then holds falling Y.
        /// The cross cells are Left and Right.
        /// </summary>
        public static void LockVRocket(ICellContainer container, Position pos, out List<ICell> nearCells, out Queue<ICell> topCells, out Queue<ICell> bottomCells, BonusTriggerList triggerList)
        {
            ICell cell = container.GetCell(pos, true);
            nearCells = new List<ICell>();
            topCells = new Queue<ICell>();
            bottomCells = new Queue<ICell>();
            if (triggerList.RocketIncludeSelf)
            {
                cell.LockFallingBy(cell);
                cell.LockSwapBy(cell);
                topCells.Enqueue(cell);
            }
            else
            {
                topCells.Enqueue(null);
            }
            bottomCells.Enqueue(null);
            if (triggerList.RocketIncludeNear)
            {
                Cell cell2 = container.GetCell(pos.UpLeft, true);
                if (cell2 != null)
                {
                    cell2.LockFallingBy(cell);
                    cell2.LockSwapBy(cell);
                    nearCells.Add(cell2);
                }
                cell2 = container.GetCell(pos.UpRight, true);
                if (cell2 != null)
                {
                    cell2.LockFallingBy(cell);
                    cell2.LockSwapBy(cell);
                    nearCells.Add(cell2);
                }
                cell2 = container.GetCell(pos.DownLeft, true);
                if (cell2 != null)
                {
                    cell2.LockFallingBy(cell);
                    cell2.LockSwapBy(cell);
                    nearCells.Add(cell2);
                }
                cell2 = container.GetCell(pos.DownRight, true);
                if (cell2 != null)
                {
                    cell2.LockFallingBy(cell);
                    cell2.LockSwapBy(cell);
                    nearCells.Add(cell2);
                }
            }
            if (triggerList.RocketIncludeCross)
            {
                Cell cell3 = container.GetCell(pos.Left, true);
                if (cell3 != null)
                {
                    cell3.LockFallingBy(cell);
                    cell3.LockSwapBy(cell);
                    nearCells.Add(cell3);
                }
                cell3 = container.GetCell(pos.Right, true);
                if (cell3 != null)
                {
                    cell3.LockFallingBy(cell);
                    cell3.LockSwapBy(cell);
                    nearCells.Add(cell3);
                }
            }
            // Walks down to ActiveRect.yMin inclusive, with the same null placeholders and the
            // same stop after a blocking cell as the horizontal walks.
            for (int i = pos.Y - 1; i >= container.ActiveRect.yMin; i--)
            {
                Cell cell4 = container.GetCell(new Position(pos.X, i), true);
                if (cell4 != null)
                {
                    cell4.LockFallingBy(cell);
                    cell4.LockSwapBy(cell);
                    bottomCells.Enqueue(cell4);
                    if ((cell4.FirstDestroyableChip != null) && cell4.FirstDestroyableChip.CouldBlockDamageThrough)
                    {
                        break;
                    }
                }
                else
                {
                    bottomCells.Enqueue(null);
                }
            }
            // yMax is exclusive, so the upward walk ends at yMax - 1.
            for (int j = pos.Y + 1; j < container.ActiveRect.yMax; j++)
            {
                Cell cell5 = container.GetCell(new Position(pos.X, j), true);
                if (cell5 != null)
                {
                    cell5.LockFallingBy(cell);
                    cell5.LockSwapBy(cell);
                    topCells.Enqueue(cell5);
                    if ((cell5.FirstDestroyableChip != null) && cell5.FirstDestroyableChip.CouldBlockDamageThrough)
                    {
                        break;
                    }
                }
                else
                {
                    topCells.Enqueue(null);
                }
            }
        }

        private void InnerTriggerVRocket(ICellContainer container, Position pos, ICellChip chip, BonusTriggerList triggerList)
        {
            List<ICell> nearCells;
            Queue<ICell> topCells;
            Queue<ICell> bottomCells;
            triggerList.Add(pos, eBonusTriggerType.VRocket);
            LockVRocket(container, pos, out nearCells, out topCells, out bottomCells, triggerList);
            // Top end is pos.Y plus topCells.Count - 1. For example, pos.Y = 2 with 5 top entries
            // reaches Y = 6, and the bottom end is found the same way downward.
            int y = pos.Y + (topCells.Count - 1);
            int num2 = pos.Y - (bottomCells.Count - 1);
            SingletonDestroyOnLoad<BonusLogicDelegate>.Inst.RaiseBonusVRoketFire(pos, chip, new Position(pos.X, y), new Position(pos.X, num2));
            FrameSchedule.Inst.RegisterDelayAction(eFrameActionPriority.Other, delegate {
                TriggerRocket(container, pos, nearCells, topCells, bottomCells, triggerList, false);
                this.EndTrigger();
            }, Match3Config.RocketExplodeDelayFrame, -1);
        }

        /// <summary>
        /// Vertical effect variant: it raises the effect event and uses
        /// RocketEffectExplodeDelayFrame before starting the sweep.
        /// </summary>
        private void TriggerVRocketEffect(ICellContainer container, Position pos, BonusTriggerList triggerList)
        {
            List<ICell> nearCells;
            Queue<ICell> topCells;
            Queue<ICell> bottomCells;
            triggerList.Add(pos, eBonusTriggerType.VRocket);
            LockVRocket(container, pos, out nearCells, out topCells, out bottomCells, triggerList);
            int num = pos.Y + (topCells.Count - 1);
            int num2 = pos.Y - (bottomCells.Count - 1);
            SingletonDestroyOnLoad<BonusLogicDelegate>.Inst.RaiseBonusVRoketEffect(pos, new Position(pos.X, num), new Position(pos.X, num2));
            FrameSchedule.Inst.RegisterDelayAction(eFrameActionPriority.Other, delegate {
                TriggerRocket(container, pos, nearCells, topCells, bottomCells, triggerList, false);
                this.EndTrigger();
            }, Match3Config.RocketEffectExplodeDelayFrame, -1);
        }
    }
}
