/*
 * Runs the rainbow bonus. Trigger chooses the target cells, either every cell holding the swapped
 * colour chip's id or one colour group picked by GetRainbowSelectCells, then locks and flags them.
 * After 20 frames it starts a repeating action that sends lightning to the cells one at a time in
 * random order. When every cell has had its lightning and the longest lightning plus its wait has
 * run out, the action removes itself and schedules the final pass. That pass unlocks and destroys
 * the targets, clears the rainbow's own cell and ends the trigger. All random draws use the
 * level's Random.
 */
namespace IxneLix.Common.Game
{
    using IxneLix.Common.Config;
    using UnityEngine;
    using System.Collections.Generic;

    public class BonusTriggerRainbow : BonusTrigger
    {
        public BonusTriggerRainbow()
        {
        }

        public override void Trigger(ICellContainer container, Position pos, ICellChip chip, ICellChip swapChip, BonusTriggerList triggerList)
        {
            // Handles the list as the kite trigger does: a new list when null, a clone when it
            // already holds entries.
            if (triggerList == null)
            {
                triggerList = BonusTriggerList.New();
            }
            else if (triggerList.LastTriggerType != eBonusTriggerType.None)
            {
                triggerList = triggerList.Clone();
            }
            triggerList.Add(pos, eBonusTriggerType.Rainbow);
            List<ICell> selectCells = null;
            // Only a swapped colour chip narrows the selection to its id; any other or missing
            // swap chip falls back to the chosen colour group.
            if (swapChip != null && swapChip.Data.chip_type == EChipType.CT_Color)
            {
                selectCells = GetRainbowSelectCells(container, swapChip.ChipId);
            }
            else
            {
                selectCells = GetRainbowSelectCells(container);
            }
            // The rainbow cell locks itself and owns the locks on all selected cells; all are
            // released in the final pass.
            var originalCell = container.GetCell(pos, true);
            originalCell.LockFallingBy(originalCell);
            originalCell.LockSwapBy(originalCell);
            originalCell.SetFlag(eCellFlag.Rainbow);
            for (int i = 0; i < selectCells.Count; i++)
            {
                selectCells[i].LockFallingBy(originalCell);
                selectCells[i].LockSwapBy(originalCell);
                selectCells[i].SetFlag(eCellFlag.Rainbow);
            }
            // Snapshot for the final pass; the cached copy below is used up as lightning is
            // emitted.
            ICell[] selectCellAry = selectCells.ToArray();

            SingletonDestroyOnLoad<BonusLogicDelegate>.Inst.RaiseBonusRainbowFire(pos, chip);
            FrameSchedule.Inst.RegisterDelayAction(eFrameActionPriority.Other, () =>
            {
                // 彩虹
                List<ICell> cached = new List<ICell>(selectCells);
                IFrameActionIndex action = null;
                // The first emission waits a random number of frames bounded by
                // RainbowLightningIntervalFrame.
                int emitLightningDelta = (int)SingletonDestroyOnLoad<LevelController>.Inst.Random.NextInt((uint)Match3Config.RainbowLightningIntervalFrame);
                // Frames left until the slowest emitted lightning plus its wait has finished; it
                // counts down on every run, even while cells are still being emitted.
                int emitLightningNeedFrame = 0;
                // Repeats until it removes itself. With an empty selection the counter drops to -1
                // on the first run, so the action removes itself at once and the final pass only
                // clears the rainbow cell.
                action = FrameSchedule.Inst.RegisterAction(eFrameActionPriority.Other, () =>
                {
                    emitLightningNeedFrame--;
                    if (cached.Count == 0)
                    {
                        // 彩虹特效都发射完了。等待闪电效果结束
                        if (emitLightningNeedFrame <= 0)
                        {
                            action.Remove();
                            // The final pass waits RainbowDestroyColorChipFrame more frames, the
                            // same duration given to the end effect.
                            FrameSchedule.Inst.RegisterDelayAction(eFrameActionPriority.Other, () =>
                            {
                                SingletonDestroyOnLoad<BonusLogicDelegate>.Inst.RaiseBonusRainbowEndEffect(pos, chip, selectCellAry, Match3Config.RainbowDestroyColorChipFrame);

                                // 彩虹的毁坏关系到随机种子必须在等待的最后阶段毁坏。
                                for (int i = 0; i < selectCellAry.Length; i++)
                                {
                                    selectCellAry[i].UnLockFallingBy(originalCell);
                                    selectCellAry[i].UnLockSwapBy(originalCell);
                                    selectCellAry[i].RemoveFlag(eCellFlag.Rainbow);
                                    // With a swap chip, a cell is destroyed only if it still holds
                                    // that chip's id at this point; unlocking and flag removal
                                    // happen either way.
                                    if (swapChip != null && selectCellAry[i].HasChipId(swapChip.ChipId) == false)
                                        continue;
                                    int excludeWallFlag = 0;
                                    //进入destroy状态
                                    if (selectCellAry[i].FirstDestroyableChip != null)
                                    {
                                        // Colour and recycle chips get excludeWallFlag 0xF; any
                                        // other first destroyable chip gets 0.
                                        if (selectCellAry[i].FirstDestroyableChip.Data.chip_type == EChipType.CT_Color ||
                                        selectCellAry[i].FirstDestroyableChip.Data.chip_type == EChipType.CT_Recycle)
                                        {
                                            excludeWallFlag = 0xF;
                                        }
                                    }
                                    var chessBoard = container as ChessBoard;
                                    chessBoard.EnterDestroyState(selectCellAry[i],
                                        eCellDestroyType.DestroyByRainbow,
                                        pos, Match3Config.CellDestroyLockFrame, triggerList, excludeWallFlag);
                                }
                                // 清理掉彩虹所在格子的的障碍物， 这里是为了清理掉巧克力并储存状态
                                var cellDestroyParam = new CellDestroyParam(eCellDestroyType.TriggerBonus, Match3Config.CellDestroyLockFrame, pos);
                                // One CellDestroyParam is reused: DestoryWalls sees TriggerBonus,
                                // then the type is switched to MatchingCascade for the cell's own
                                // Destroy.
                                originalCell.RemoveFlag(eCellFlag.Rainbow);
                                originalCell.DestoryWalls(0xF, cellDestroyParam, triggerList);
                                // 彩虹不摧毁障碍物
                                cellDestroyParam.DestroyType = eCellDestroyType.MatchingCascade;
                                originalCell.Destroy(cellDestroyParam, triggerList);
                                // 原本位置设置为可掉落需要等动画结束后执行
                                originalCell.UnLockFallingBy(originalCell);
                                originalCell.UnLockSwapBy(originalCell);
                                // 由于彩虹不把当前位置加入 activate stack, 所以手动执行 destroy chip 的 DestroyNeighbourCellsMatch 这个 behaviour
                                chip.DestroyNeighbourCellsMatch(triggerList, originalCell);
                                EndTrigger();
                            }, Match3Config.RainbowDestroyColorChipFrame);
                        }
                    }
                    else
                    {
                        emitLightningDelta--;
                        if (emitLightningDelta <= 0)
                        {
                            // Picks a random remaining cell and removes it, so each cached cell
                            // gets exactly one lightning, in an order set by the draws.
                            int index = (int)SingletonDestroyOnLoad<LevelController>.Inst.Random.NextInt((uint)cached.Count);
                            var cell = cached[index];
                            cached.RemoveAt(index);
                            // Uses the kite's distance rule with L = FallingStraightLen: cells 3
                            // across and 4 down give ratio 5L, so the lightning takes 5L /
                            // RainbowLightningSpeed frames, at least RainbowLightningMinNeedFrame.
                            var dx = (cell.Pos.X - pos.X) * Match3Config.FallingStraightLen;
                            var dy = (cell.Pos.Y - pos.Y) * Match3Config.FallingStraightLen;
                            var ratio = (int)Util.SqrtInt((uint)(dx * dx + dy * dy));
                            var needFrame = Mathf.Max(ratio / Match3Config.RainbowLightningSpeed, Match3Config.RainbowLightningMinNeedFrame);
                            // Later gaps are a fresh random interval plus 3 frames.
                            emitLightningDelta = (int)SingletonDestroyOnLoad<LevelController>.Inst.Random.NextInt((uint)Match3Config.RainbowLightningIntervalFrame) + 3;
                            SingletonDestroyOnLoad<BonusLogicDelegate>.Inst.RaiseBonusRainbowLightning(pos, chip, cell, needFrame);
                            // For example, a 12-frame lightning with the counter at 5 sets it to
                            // 12 + RainbowWaitAfterLightningFrame; a shorter later lightning does
                            // not lower it.
                            needFrame += Match3Config.RainbowWaitAfterLightningFrame;
                            if (emitLightningNeedFrame < needFrame)
                                emitLightningNeedFrame = needFrame;
                        }
                    }
                });
            }, 20);
        }

        public override void TriggerEffect(ICellContainer container, Position pos, EBonusType bonusType, BonusTriggerList triggerList)
        {

        }

        /// <summary>
        /// Collects cells in Pause or Filled state that are not blocked from rainbow selection, are
        /// not destroy-protected and hold a colour chip. It groups them by colour and returns one
        /// group, or an empty list when no cell qualifies.
        /// </summary>
        public static List<ICell> GetRainbowSelectCells(ICellContainer container)
        {
            var cells = container.Cells;
            Dictionary<EColor, List<ICell>> groups = new Dictionary<EColor, List<ICell>>();
            for (int i = 0; i < cells.Length; i++)
            {
                Cell cell = cells[i];
                switch (cell.State)
                {
                    case eCellState.Pause:
                    case eCellState.Filled:
                        break;
                    default:
                        continue;
                }
                if (cell.HasFlag(eCellFlag.BlockRainbowSelect) == true || cell.HasFlag(eCellFlag.DestroyProtect) == true)
                    continue;
                var chip = cell.GetChip(EChipType.CT_Color);
                if (chip == null)
                    continue;
                List<ICell> arrCells = null;
                if (!groups.TryGetValue(chip.Color, out arrCells))
                {
                    arrCells = new List<ICell>();
                    groups.Add(chip.Color, arrCells);
                }
                arrCells.Add(cell);
            }
            if (groups.Count < 1)
                return new List<ICell>();
            List<ICell> maxSet = null;
            // A colour the level goal cannot collect beats one it can; between two uncollectable
            // colours the larger group wins, and between two collectable ones the smaller. Ties
            // keep the earlier group in dictionary order. Example: red 5 collectable, blue 3 and
            // green 7 not gives blue over red, then green over blue.
            foreach (var kv in groups)
            {
                if (maxSet == null)
                {
                    maxSet = kv.Value;
                }
                else
                {
                    // Every group is non-empty, so index 0 exists and its colour chip stands for
                    // the group's colour.
                    var chipA = maxSet[0].GetChip(EChipType.CT_Color);
                    var chipB = kv.Value[0].GetChip(EChipType.CT_Color);
                    var isA = SingletonDestroyOnLoad<LevelController>.Inst.Level.LevelGoal.IsCanCollect(chipA);
                    var isB = SingletonDestroyOnLoad<LevelController>.Inst.Level.LevelGoal.IsCanCollect(chipB);
                    if (isA && !isB)
                        maxSet = kv.Value;
                    else if (!isA && !isB)
                    {
                        if (maxSet.Count < kv.Value.Count)
                            maxSet = kv.Value;
                    }
                    else if (isA && isB && maxSet.Count > kv.Value.Count)
                        maxSet = kv.Value;
                }
            }
            return maxSet;
        }

        /// <summary>
        /// Applies the same state and flag filters but matches any chip with the given id instead
        /// of grouping by colour; the result may be empty.
        /// </summary>
        public static List<ICell> GetRainbowSelectCells(ICellContainer container, uint chipId)
        {
            var cells = container.Cells;
            List<ICell> groups = new List<ICell>();
            for (int i = 0; i < cells.Length; i++)
            {
                Cell cell = cells[i];
                switch (cell.State)
                {
                    case eCellState.Pause:
                    case eCellState.Filled:
                        break;
                    default:
                        continue;
                }
                if (cell.HasFlag(eCellFlag.BlockRainbowSelect) == true || cell.HasFlag(eCellFlag.DestroyProtect) == true)
                    continue;
                if (cell.HasChipId(chipId))
                    groups.Add(cell);
            }
            return groups;
        }
    }
}
