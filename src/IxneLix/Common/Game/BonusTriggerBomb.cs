/*
 * The bomb: after its fire animation it destroys the cells around it, ring by ring outward at the explosion's
 * spread speed, and pushes the ring just outside with a wave. The blast covers 5x5 cells without the corners; a big
 * explosion (bomb with bomb) 7x7 without the corners. The cells in the blast are locked against falling and swaps
 * from the start, and unlocked as the blast reaches them unless the trigger list keeps them locked.
 */
using System.Collections.Generic;
using IxneLix.Common.Config;
using UnityEngine;

namespace IxneLix.Common.Game
{
    public class BonusTriggerBomb : BonusTrigger
    {
        public override void Trigger(ICellContainer container, Position pos, ICellChip chip, ICellChip swapChip, BonusTriggerList triggerList)
        {
            // A fresh list is made when none is given; a list that already records a trigger is
            // cloned so that adding the bomb leaves the caller's list unchanged, while a list
            // whose LastTriggerType is None is used and changed in place.
            if (triggerList == null)
            {
                triggerList = BonusTriggerList.New();
            }
            else if (triggerList.LastTriggerType != eBonusTriggerType.None)
            {
                triggerList = triggerList.Clone();
            }
            triggerList.Add(pos, eBonusTriggerType.Bomb);
            int[] lockCount;
            // Cells are collected and locked at trigger time and Explode later works on this list,
            // so a position with no cell at this moment is not destroyed by this bomb.
            List<ICell> cells = LockRange(container, pos, triggerList.IsBombBigExplode, out lockCount);
            SingletonDestroyOnLoad<BonusLogicDelegate>.Inst.RaiseBonusBombFire(pos, chip, cells.ToArray(), triggerList.IsBombBigExplode);
            // Explode runs BombAnimFrame frames later, and the locks stay on the cells in between.
            FrameSchedule.Inst.RegisterDelayAction(eFrameActionPriority.Other, () =>
            {
                Explode(container, pos, cells, triggerList);
            }, Match3Config.BombAnimFrame);
        }

        public override void TriggerEffect(ICellContainer container, Position pos, EBonusType bonusType, BonusTriggerList triggerList)
        {
            // Unlike Trigger, this path always clones a given list and explodes at once, with no
            // animation delay.
            triggerList = triggerList == null ? BonusTriggerList.New() : triggerList.Clone();
            triggerList.Add(pos, eBonusTriggerType.Bomb);
            int[] lockCount;
            List<ICell> cells = LockRange(container, pos, triggerList.IsBombBigExplode, out lockCount);
            SingletonDestroyOnLoad<BonusLogicDelegate>.Inst.RaiseBonusBombFireEffect(pos, cells.ToArray(), triggerList.IsBombBigExplode);
            Explode(container, pos, cells, triggerList);
        }

        /// <summary>Locks the cells of the blast against falling and swaps (by the bomb's cell); lockCount[d] counts the locked cells of ring d.</summary>
        public static void LockBombRangeCells(ICellContainer container, Position pos, bool isBigExplode, out int[] lockCount)
        {
            LockRange(container, pos, isBigExplode, out lockCount);
        }

        private static List<ICell> LockRange(ICellContainer container, Position pos, bool isBigExplode, out int[] lockCount)
        {
            // Radius 2 covers 25 - 4 = 21 positions and radius 3 covers 49 - 4 = 45; lockCount has
            // radius + 1 slots because Ring gives 0 to radius here, for example 1, 8 and 12 cells
            // for radius 2 when every cell exists.
            int radius = isBigExplode ? 3 : 2;
            lockCount = new int[radius + 1];
            ICell bombCell = container.GetCell(pos, true);
            List<ICell> cells = new List<ICell>();
            foreach (Position p in RangePositions(pos, radius))
            {
                ICell cell = container.GetCell(p, true);
                if (cell == null)
                {
                    continue;
                }
                cell.LockFallingBy(bombCell);
                cell.LockSwapBy(bombCell);
                cells.Add(cell);
                lockCount[Ring(pos, p)]++;
            }
            return cells;
        }

        private void Explode(ICellContainer container, Position pos, List<ICell> cells, BonusTriggerList triggerList)
        {
            int radius = triggerList.IsBombBigExplode ? 3 : 2;
            ICell bombCell = container.GetCell(pos, true);
            HashSet<Position> range = new HashSet<Position>(RangePositions(pos, radius));
            // The division is between ints, so it floors, and the result is clamped to at least
            // one frame: a length of 100 and a speed of 30 give 3 frames per ring, while a speed
            // above the length gives 0, which becomes 1. Ring r fires r * ringFrames frames after
            // Explode.
            int ringFrames = Mathf.Max(1, Match3Config.FallingStraightLen / Match3Config.BombExplosionSpreadSpeed);
            for (int ring = 0; ring <= radius; ring++)
            {
                // A C# for loop shares one variable across iterations, so without this copy every
                // delayed action would see radius + 1 and match no cell.
                int currentRing = ring;
                FrameSchedule.Inst.RegisterDelayAction(eFrameActionPriority.Other, () =>
                {
                    foreach (ICell cell in cells)
                    {
                        if (Ring(pos, cell.Pos) != currentRing)
                        {
                            continue;
                        }
                        // Locks are released only when the trigger list allows it; otherwise the
                        // cell stays locked by the bomb's cell.
                        if (triggerList.UnLockFalling)
                        {
                            cell.UnLockFallingBy(bombCell);
                        }
                        if (triggerList.UnLockSwap)
                        {
                            cell.UnLockSwapBy(bombCell);
                        }
                        BonusHelper.EnterDestroyState(container, cell, eCellDestroyType.DestroyByBomb, pos, Match3Config.CellDestroyByBombProtectFrame, triggerList, InnerWallMask(cell.Pos, range));
                    }
                    // EndTrigger is called from the outermost ring, radius * ringFrames frames
                    // after Explode began.
                    if (currentRing == radius)
                    {
                        EndTrigger();
                    }
                }, ring * ringFrames);
            }
            // The wave is timed on its own, BombWaveDelayFrame + BombWaveFrame after Explode, not
            // after the last ring. Its positions lie within radius + 1 but outside the blast,
            // which also takes in the blast's four skipped corners: 45 - 21 = 24 positions for
            // radius 2.
            FrameSchedule.Inst.RegisterDelayAction(eFrameActionPriority.Other, () =>
            {
                foreach (Position p in RangePositions(pos, radius + 1))
                {
                    if (!range.Contains(p))
                    {
                        SingletonDestroyOnLoad<BonusLogicDelegate>.Inst.RaiseBonusBombFireWave(container.GetCell(p, true), pos);
                    }
                }
            }, Match3Config.BombWaveDelayFrame + Match3Config.BombWaveFrame);
        }

        // the cells within radius (square) without the corners
        private static IEnumerable<Position> RangePositions(Position pos, int radius)
        {
            for (int dx = -radius; dx <= radius; dx++)
            {
                for (int dy = -radius; dy <= radius; dy++)
                {
                    // Only the four exact corners are skipped, such as (±2, ±2) for radius 2; the
                    // edge cells next to a corner stay in.
                    if (Mathf.Abs(dx) == radius && Mathf.Abs(dy) == radius)
                    {
                        continue;
                    }
                    yield return new Position(pos.X + dx, pos.Y + dy);
                }
            }
        }

        private static int Ring(Position center, Position pos)
        {
            // Chebyshev distance: (X+2, Y-1) from the center is ring 2.
            return Mathf.Max(Mathf.Abs(pos.X - center.X), Mathf.Abs(pos.Y - center.Y));
        }

        // the walls (1 up, 2 right, 4 down, 8 left) between this cell and others in the blast
        private static int InnerWallMask(Position pos, HashSet<Position> range)
        {
            // For the bomb's own cell every neighbour is in the blast, so the mask is 1|2|4|8 =
            // 15; outer cells lose the bits for neighbours outside the blast.
            int mask = 0;
            if (range.Contains(pos.Up)) mask |= 1;
            if (range.Contains(pos.Right)) mask |= 2;
            if (range.Contains(pos.Down)) mask |= 4;
            if (range.Contains(pos.Left)) mask |= 8;
            return mask;
        }
    }
}
