/*
 * Resolves a bomb swapped with a rocket as three horizontal and three vertical rockets, on the row
 * and column of pos and on those on either side of them. Each line is scanned outward first, and
 * its cells are locked against falling by the centre cell. The three rows fire after
 * BombRocketCombineFrame and the three columns BombRocketHVIntervalFrame later, each rocket
 * advancing one cell per side every RocketHitIntervalFrame. All six rockets share one
 * BonusTriggerList and one six-slot finished array. A per-frame poll waits until every slot is
 * set, then unlocks the scanned cells and ends the trigger.
 */
using IxneLix.Common.Config;
using System.Collections.Generic;
using UnityEngine;

namespace IxneLix.Common.Game
{
    public class BonusBombRocket : BonusCombine
    {
        public BonusBombRocket() { }

        public override void Combine(ICellContainer container, Position pos, ICellChip chip1,
            ICellChip chip2, ICell cell1, ICell cell2)
        {
            var originalCell = container.GetCell(pos, true);
            // The combine adds BonusScore here, in addition to the BonusScore the controller adds
            // after Combine returns.
            SingletonDestroyOnLoad<LevelController>.Inst.Level.LevelGoal.AddScore(pos, Match3Config.BonusScore);

            var chessBoard = SingletonDestroyOnLoad<LevelController>.Inst.Level.ChessBoard;

            // 因为炸弹的表现是整个格子放大，而火箭是搜索范围扩大，最终表现都是一行一列消除，所以为了表现对，额外检测周围对应特效进行锁定
            // 先找到所有的格子与对应范围，方便接下来检查和锁掉落
            List<ICell> hTopRocketLeftCells;
            List<ICell> hTopRocketRightCells;
            List<ICell> hMidRocketLeftCells;
            List<ICell> hMidRocketRightCells;
            List<ICell> hBottomRocketLeftCells;
            List<ICell> hBottomRocketRightCells;
            List<ICell> vCenterRocketTopCells;
            List<ICell> vCenterRocketBottomCells;
            List<ICell> vLeftRocketTopCells;
            List<ICell> vLeftRocketBottomCells;
            List<ICell> vRightRocketTopCells;
            List<ICell> vRightRocketBottomCells;

            // The outward scans run now, before any rocket fires, so the lists fixed here are
            // exactly the cells locked now and unlocked at the end.
            LockHRocket(container, originalCell, out hTopRocketLeftCells, out hTopRocketRightCells, pos.Up);
            LockHRocket(container, originalCell, out hMidRocketLeftCells, out hMidRocketRightCells, pos);
            LockHRocket(container, originalCell, out hBottomRocketLeftCells, out hBottomRocketRightCells, pos.Down);
            LockVRocket(container, originalCell, out vLeftRocketTopCells, out vLeftRocketBottomCells, pos.Left);
            LockVRocket(container, originalCell, out vCenterRocketTopCells, out vCenterRocketBottomCells, pos);
            LockVRocket(container, originalCell, out vRightRocketTopCells, out vRightRocketBottomCells, pos.Right);

            // 初始化一个共用的trigger链表
            var triggers = BonusTriggerList.New();

            // Slots 0 to 2 belong to the top, middle and bottom rows and slots 3 to 5 to the left,
            // centre and right columns; TriggerRocket sets a slot once its rocket has walked both
            // of its lists.
            bool[] finished = new bool[6];

            // 触发三行火箭
            FrameSchedule.Inst.RegisterDelayAction(eFrameActionPriority.Other, () =>
            {
                TriggerHRocketEffect(container, originalCell, hTopRocketLeftCells, hTopRocketRightCells, triggers, pos.Up, finished, 0);
                TriggerHRocketEffect(container, originalCell, hMidRocketLeftCells, hMidRocketRightCells, triggers, pos, finished, 1);
                TriggerHRocketEffect(container, originalCell, hBottomRocketLeftCells, hBottomRocketRightCells, triggers, pos.Down, finished, 2);

                // The two swapped chips are released only when the rows fire,
                // BombRocketCombineFrame after the swap.
                SingletonDestroyOnLoad<CellLogicDelegate>.Inst.RaiseCellChipDestroy(cell1, chip1,
                    new CellDestroyParam(eCellDestroyType.CombineToBonus));
                SingletonDestroyOnLoad<CellLogicDelegate>.Inst.RaiseCellChipDestroy(cell2, chip2,
                    new CellDestroyParam(eCellDestroyType.CombineToBonus));
            }, Match3Config.BombRocketCombineFrame);

            // 为了表现炸弹火箭的节奏，使三排有明显时序，先横排后竖排
            // 触发三列火箭
            FrameSchedule.Inst.RegisterDelayAction(eFrameActionPriority.Other, () =>
            {
                TriggerVRocketEffect(container, originalCell, vLeftRocketTopCells, vLeftRocketBottomCells, triggers, pos.Left, finished, 3);
                TriggerVRocketEffect(container, originalCell, vCenterRocketTopCells, vCenterRocketBottomCells, triggers, pos, finished, 4);
                TriggerVRocketEffect(container, originalCell, vRightRocketTopCells, vRightRocketBottomCells, triggers, pos.Right, finished, 5);
            }, Match3Config.BombRocketCombineFrame + Match3Config.BombRocketHVIntervalFrame);

            IFrameActionIndex action = null;
            // Polls every frame and returns early while any slot is false, so the unlocks and
            // EndTrigger run once, on the first frame all six rockets are done, after which the
            // action removes itself.
            action = FrameSchedule.Inst.RegisterAction(eFrameActionPriority.Other, () =>
            {
                for (int i = 0; i < finished.Length; ++i)
                {
                    if (!finished[i])
                        return;
                }

                // Passes the same originalCell the locks were taken with in LockHRocket and
                // LockVRocket.
                UnLockCells(originalCell, hTopRocketLeftCells, hTopRocketRightCells);
                UnLockCells(originalCell, hMidRocketLeftCells, hMidRocketRightCells);
                UnLockCells(originalCell, hBottomRocketLeftCells, hBottomRocketRightCells);
                UnLockCells(originalCell, vLeftRocketTopCells, vLeftRocketBottomCells);
                UnLockCells(originalCell, vCenterRocketTopCells, vCenterRocketBottomCells);
                UnLockCells(originalCell, vRightRocketTopCells, vRightRocketBottomCells);

                // 机会触发弹出消除步骤及其他后续内容
                this.EndTrigger();

                action.Remove();
            }, 1);

            SingletonDestroyOnLoad<BonusLogicDelegate>.Inst.RaiseBonusRocketBombCombine(pos, chip1, chip2);
        }

        /// <summary>
        /// Builds the two index-aligned lists that a horizontal rocket on row pos.Y walks, and
        /// locks every existing cell in them. With includeSelf, leftCells[0] is the cell at pos
        /// itself, which is not locked here, and rightCells[0] is a null, so both sides reach their
        /// first neighbour on the same tick. A missing cell is kept as a null, so each side's tick
        /// count still matches its distance.
        /// </summary>
        private void LockHRocket(ICellContainer container, ICell originalCell, out List<ICell> leftCells, 
            out List<ICell> rightCells, Position pos, bool includeSelf = true)
        {
            leftCells = new List<ICell>();
            rightCells = new List<ICell>();

            if (includeSelf)
            {
                var cell = container.GetCell(pos);
                leftCells.Add(cell);
            }
            else
            {
                leftCells.Add(null);
            }

            rightCells.Add(null);

            for (int i = pos.X - 1; i >= container.ActiveRect.xMin; --i)
            {
                var cell = container.GetCell(new Position(i, pos.Y));

                if (cell != null)
                {
                    cell.LockFallingBy(originalCell);
                    leftCells.Add(cell);

                    // The blocking cell is still added and locked, so the rocket hits it but
                    // nothing beyond it.
                    if (cell.FirstDestroyableChip != null && cell.FirstDestroyableChip.CouldBlockDamageThrough)
                        break;
                }
                else
                {
                    leftCells.Add(null);
                }
            }

            // Example: pos.X = 4 in an ActiveRect from 0 to 8 with no blocker gives leftCells [pos
            // cell, 3, 2, 1, 0] and rightCells [null, 5, 6, 7].
            for (int i = pos.X + 1; i < container.ActiveRect.xMax; ++i)
            {
                var cell = container.GetCell(new Position(i, pos.Y));

                if (cell != null)
                {
                    cell.LockFallingBy(originalCell);
                    rightCells.Add(cell);

                    if (cell.FirstDestroyableChip != null && cell.FirstDestroyableChip.CouldBlockDamageThrough)
                        break;
                }
                else
                {
                    rightCells.Add(null);
                }
            }
        }

        /// <summary>
        /// Same outward scan for a vertical rocket on column pos.X, but both lists start with two
        /// nulls and the cell at pos is never included. Vertical rockets therefore hit their first
        /// neighbour one tick later than horizontal ones, and the centre cell is left to the middle
        /// row's rocket.
        /// </summary>
        private void LockVRocket(ICellContainer container, ICell originalCell, out List<ICell> topCells,
            out List<ICell> bottomCells, Position pos)
        {
            topCells = new List<ICell>();
            bottomCells = new List<ICell>();
            topCells.Add(null);
            topCells.Add(null);
            bottomCells.Add(null);
            bottomCells.Add(null);

            // Cells with decreasing Y go into bottomCells and cells with increasing Y into
            // topCells, matching the ends that TriggerVRocketEffect reports.
            for (int i = pos.Y - 1; i >= container.ActiveRect.yMin; --i)
            {
                var cell = container.GetCell(new Position(pos.X, i));

                if (cell != null)
                {
                    cell.LockFallingBy(originalCell);
                    bottomCells.Add(cell);

                    if (cell.FirstDestroyableChip != null && cell.FirstDestroyableChip.CouldBlockDamageThrough)
                        break;
                }
                else
                {
                    bottomCells.Add(null);
                }
            }

            for (int i = pos.Y + 1; i < container.ActiveRect.yMax; ++i)
            {
                var cell = container.GetCell(new Position(pos.X, i));

                if (cell != null)
                {
                    cell.LockFallingBy(originalCell);
                    topCells.Add(cell);

                    if (cell.FirstDestroyableChip != null && cell.FirstDestroyableChip.CouldBlockDamageThrough)
                        break;
                }
                else
                {
                    topCells.Add(null);
                }
            }
        }

        /// <summary>
        /// Null entries, whether placeholders or missing cells, are skipped.
        /// </summary>
        private void UnLockCells(ICell originalCell, List<ICell> cells1, List<ICell> cells2)
        {
            for (int i = 0; i < cells1.Count; ++i)
            {
                if (cells1[i] != null)
                    cells1[i].UnLockFallingBy(originalCell);
            }

            for (int i = 0; i < cells2.Count; ++i)
            {
                if (cells2[i] != null)
                    cells2[i].UnLockFallingBy(originalCell);
            }
        }

        /// <summary>
        /// Records the rocket in the shared list, raises the visual event with its end columns,
        /// then starts the cell-by-cell walk RocketEffectExplodeDelayFrame later.
        /// </summary>
        private void TriggerHRocketEffect(ICellContainer container, ICell originalCell, List<ICell> leftCells,
            List<ICell> rightCells, BonusTriggerList triggerList, Position pos, bool[] finished, int finishIdx)
        {
            triggerList.Add(pos, eBonusTriggerType.HRocket);
            // The ends come from the list lengths, with index 0 as the start slot: for pos.X = 4,
            // leftCells of count 5 gives leftEnd 0 and rightCells of count 4 gives rightEnd 7; a
            // blocker at X = 2 cuts leftCells to count 3 and leftEnd to 2.
            int leftEnd = pos.X - (leftCells.Count - 1);
            int rightEnd = pos.X + (rightCells.Count - 1);
            SingletonDestroyOnLoad<BonusLogicDelegate>.Inst.RaiseBonusHRoketEffect(pos, new Position(leftEnd, pos.Y), new Position(rightEnd, pos.Y));
            FrameSchedule.Inst.RegisterDelayAction(eFrameActionPriority.Other, () =>
            {
                TriggerRocket(container, originalCell, leftCells, rightCells, triggerList, pos, finished, finishIdx, true);
            }, Match3Config.RocketEffectExplodeDelayFrame);
        }

        private void TriggerVRocketEffect(ICellContainer container, ICell originalCell, List<ICell> topCells,
            List<ICell> bottomCells, BonusTriggerList triggerList, Position pos, bool[] finished, int finishIdx)
        {
            var chessBoard = SingletonDestroyOnLoad<LevelController>.Inst.Level.ChessBoard;
            triggerList.Add(pos, eBonusTriggerType.VRocket);
            // The two leading nulls are subtracted: with pos.Y = 4 and topCells [null, null, 5, 6,
            // 7], upEnd = 4 + 3 = 7, and bottomCells [null, null, 3, 2, 1, 0] gives downEnd = 4 -
            // 4 = 0.
            int upEnd = pos.Y + (topCells.Count - 2);
            int downEnd = pos.Y - (bottomCells.Count - 2);       
            SingletonDestroyOnLoad<BonusLogicDelegate>.Inst.RaiseBonusVRoketEffect(pos, new Position(pos.X, upEnd), new Position(pos.X, downEnd));

            FrameSchedule.Inst.RegisterDelayAction(eFrameActionPriority.Other, () =>
            {
                TriggerRocket(container, originalCell, topCells, bottomCells, triggerList, pos, finished, finishIdx, false);
            }, Match3Config.RocketEffectExplodeDelayFrame);
        }

        /// <summary>
        /// Walks both lists from index 0 in step, taking one entry from each per
        /// RocketHitIntervalFrame tick. Each non-null cell enters the destroy state with the wall
        /// mask BonusTriggerRocket computes for it. The shorter list simply runs out first.
        /// </summary>
        private void TriggerRocket(ICellContainer container, ICell originalCell, List<ICell> cells1, List<ICell> cells2,
            BonusTriggerList triggerList, Position pos, bool[] finished, int finishIdx, bool isHRocket)
        {
            IFrameActionIndex action = null;

            int idx1 = 0;
            int idx2 = 0;

            // Rows fire BombRocketHVIntervalFrame before columns, and their cells get that many
            // extra protect frames.
            int detroyProtectFrame = Match3Config.CellDestroyByRocketBombProtectFrame;
            if (isHRocket)
                detroyProtectFrame += Match3Config.BombRocketHVIntervalFrame;

            // 火箭需要一定速度向两端推进
            action = FrameSchedule.Inst.RegisterAction(eFrameActionPriority.Other, () =>
            {
                // The check comes before any entry is taken, so the flag is set on the tick after
                // the last hit; lists of 5 and 4 are hit on ticks 1 to 5 and finish on tick 6.
                if (idx1 >= cells1.Count && idx2 >= cells2.Count)
                {
                    finished[finishIdx] = true;
                    action.Remove(); // warning: action remove early, don't enter into next logic frame
                    return;
                }

                if (idx1 < cells1.Count)
                {
                    var cell = cells1[idx1++];

                    if (cell != null)
                    {
                        int destroyWallMask = BonusTriggerRocket.JudgeRocketDestroyWallMask(container, pos, cell, isHRocket);
                        BonusHelper.EnterDestroyState(container, cell, isHRocket ? eCellDestroyType.DestroyByHBomb :
                            eCellDestroyType.DestroyByVBomb, pos, detroyProtectFrame, triggerList, destroyWallMask);
                    }
                }

                if (idx2 < cells2.Count)
                {
                    var cell = cells2[idx2++];

                    if (cell != null)
                    {
                        int destroyWallMask = BonusTriggerRocket.JudgeRocketDestroyWallMask(container, pos, cell, isHRocket);
                        BonusHelper.EnterDestroyState(container, cell, isHRocket ? eCellDestroyType.DestroyByHBomb :
                            eCellDestroyType.DestroyByVBomb, pos, detroyProtectFrame, triggerList, destroyWallMask);
                    }
                }
            }, Match3Config.RocketHitIntervalFrame);
        }
    }
}
