/*
 * Resolves the combination of two bonus chips: a rainbow with another bonus, two rainbows, a kite
 * with a rocket, and two rockets. Each Combine locks the cells it will use and raises presentation
 * events through BonusLogicDelegate. The rest of its work is scheduled as delayed or per-frame
 * FrameSchedule actions whose closures share local lists, counters and a BonusTriggerList.
 * Follow-up bonuses are started through BonusTriggerController, and each handler calls EndTrigger
 * once its work is scheduled or finished.
 */
namespace IxneLix.Common.Game {
    using System;
    using System.Collections.Generic;
    using IxneLix.Common.Config;
    using UnityEngine;
    
    public class BonusRainbowBonus : BonusCombine {
        
        public BonusRainbowBonus() {
        }
        
        /// <summary>
        /// Lightning bolts leave pos one at a time and hit the selected cells in random order,
        /// turning color chips into copies of the partner bonus. After the last bolt has landed,
        /// the plain cells are destroyed, the bonuses among the selected cells are fired one after
        /// another, and the rainbow's own cell is destroyed.
        /// </summary>
        public override void Combine(ICellContainer container, Position pos, ICellChip rainbowChip, ICellChip bonusChip, ICell rainbowCell, ICell bonusCell) {
            ICell originalCell = rainbowCell;
            SingletonDestroyOnLoad<LevelController>.Inst.Level.LevelGoal.AddScore(pos, Match3Config.BonusScore);
            SingletonDestroyOnLoad<BonusLogicDelegate>.Inst.RaiseBonusRainbowFireWithBonus(pos, rainbowChip);
            // The rainbow cell is its own lock owner, and every lock taken below also names
            // originalCell, so all of them are released through that one owner.
            originalCell.LockFallingBy(originalCell);
            originalCell.LockSwapBy(originalCell);
            originalCell.SetFlag(CellFlag.Selected);
            List<ICell> selectCells = BonusTriggerRainbow.GetRainbowSelectCells(container);
            selectCells.Add(bonusCell);
            // cached holds the cells still waiting for a bolt and is drained at random, while
            // selectCells keeps the full set for the finale.
            List<ICell> cached = new List<ICell>(selectCells);
            for (int i = 0; (i < selectCells.Count); i = (i + 1)) {
                ICell item = selectCells[i];
                item.LockFallingBy(originalCell);
                item.LockSwapBy(originalCell);
                item.SetFlag(CellFlag.Selected);
            }
            // Sorts by descending Y, then ascending X, so (3,5),(1,2),(0,5) becomes
            // (0,5),(3,5),(1,2). This order sets the destroy order, the order in which bonuses
            // fire, and the array passed to the end effect.
            selectCells.Sort(delegate(ICell rhs, ICell lhs) {
                if ((rhs.Pos.Y > lhs.Pos.Y)) {
                    return -1;
                }
                if ((rhs.Pos.Y < lhs.Pos.Y)) {
                    return 1;
                }
                if ((rhs.Pos.X > lhs.Pos.X)) {
                    return 1;
                }
                if ((rhs.Pos.X < lhs.Pos.X)) {
                    return -1;
                }
                return 0;
            });
            EBonusType bonusType = bonusCell.GetChipBonusType();
            // data is spawned on converted cells; both rocket kinds are fetched up front because a
            // rocket partner gets a random orientation per cell.
            PBChip data = LevelController.GetChipData(bonusType);
            PBChip hRocketData = LevelController.GetChipData(EBonusType.Bonus_HRocket);
            PBChip vRocketData = LevelController.GetChipData(EBonusType.Bonus_VRocket);
            BonusTriggerList triggerList = BonusTriggerList.New();
            // The rainbow's own trigger is recorded in the one list that every later destroy and
            // StartBonus call shares.
            triggerList.Add(pos, eBonusTriggerType.Rainbow);
            int triggerIdx = 0;
            List<ICell> finalBonusCells = new List<ICell>();
            IFrameActionIndex action = null;
            // emitLightningDelta counts the frames until the next bolt, starting from a random
            // value. emitLightningNeedFrame counts the frames until the latest bolt has landed and
            // its wait has passed.
            int emitLightningDelta = ((int)(SingletonDestroyOnLoad<LevelController>.Inst.Random.NextInt(((uint)(Match3Config.RainbowLightningIntervalFrame)))));
            int emitLightningNeedFrame = 0;
            // Runs every frame until it removes itself; action is captured by the closure so it
            // can do that.
            action = FrameSchedule.Inst.RegisterAction(eFrameActionPriority.Other, delegate() {
                // Decremented on every frame, including while bolts are still being emitted, so it
                // holds the time left after the slowest bolt so far.
                emitLightningNeedFrame = (emitLightningNeedFrame - 1);
                // The finale starts only when every cell has had its bolt and the wait for the
                // latest landing is over.
                if ((cached.Count == 0)) {
                    if ((emitLightningNeedFrame <= 0)) {
                        action.Remove();
                        // Both finale actions get the same delay; this one releases and destroys
                        // the rainbow cell, and the second one handles the selected cells.
                        FrameSchedule.Inst.RegisterDelayAction(eFrameActionPriority.Other, delegate() {
                            SingletonDestroyOnLoad<BonusLogicDelegate>.Inst.RaiseBonusRainbowEndEffectWithBonus(pos, rainbowChip, selectCells.ToArray(), Match3Config.RainbowDestroyColorChipFrame);
                            originalCell.UnLockFallingBy(originalCell);
                            originalCell.UnLockSwapBy(originalCell);
                            originalCell.RemoveFlag(CellFlag.Selected);
                            CellDestroyParam param = new CellDestroyParam(eCellDestroyType.TriggerBonus, Match3Config.CellDestroyLockFrame, pos);
                            // The walls are destroyed with the TriggerBonus type; the same param
                            // object is then switched to MatchingCascade for the cell itself.
                            originalCell.DestoryWalls(15, param, triggerList);
                            param.DestroyType = eCellDestroyType.MatchingCascade;
                            originalCell.Destroy(param, triggerList);
                            rainbowChip.DestroyNeighbourCellsMatch(triggerList, originalCell);
                            EndTrigger();
                        }, Match3Config.RainbowDestroyColorChipFrame, -1);
                        FrameSchedule.Inst.RegisterDelayAction(eFrameActionPriority.Other, delegate() {
                            // Cells that were converted now hold bonus chips and join
                            // finalBonusCells together with the partner. Cells whose chip is still
                            // not a bonus are released and destroyed right away.
                            for (int i = 0; (i < selectCells.Count); i = (i + 1)) {
                                ICell cell = selectCells[i];
                                ICellChip chip = cell.FirstDestroyableChip;
                                if ((chip.ChipType != EChipType.CT_Bonus)) {
                                    cell.UnLockFallingBy(originalCell);
                                    cell.UnLockSwapBy(originalCell);
                                    cell.RemoveFlag(CellFlag.Selected);
                                    cell.Destroy(new CellDestroyParam(eCellDestroyType.DestroyByRainbow), null);
                                    continue;
                                }
                                finalBonusCells.Add(cell);
                            }
                            // Each call fires the next collected bonus, and triggerIdx persists
                            // between calls. finalBonusCells.Count is passed as the last argument,
                            // and the index guard stops any extra call from reading past the list.
                            // A cell without a destroyable chip is released and skipped, but the
                            // index still advances.
                            FrameSchedule.Inst.RegisterAction(eFrameActionPriority.Other, delegate() {
                                if ((triggerIdx < finalBonusCells.Count)) {
                                    ICell cell = finalBonusCells[triggerIdx];
                                    cell.UnLockFallingBy(originalCell);
                                    cell.UnLockSwapBy(originalCell);
                                    cell.RemoveFlag(CellFlag.Selected);
                                    ICellChip chip = cell.FirstDestroyableChip;
                                    if ((chip != null)) {
                                        cell.RemoveChip(chip, null);
                                        cell.EnterState(eCellState.Wait, null);
                                        SingletonDestroyOnLoad<BonusTriggerController>.Inst.StartBonus(cell.Pos, chip, null, triggerList);
                                    }
                                    triggerIdx = (triggerIdx + 1);
                                }
                            }, Match3Config.RainbowFireBonusDeltaFrame, finalBonusCells.Count);
                        }, Match3Config.RainbowDestroyColorChipFrame, -1);
                    }
                }
                else {
                    emitLightningDelta = (emitLightningDelta - 1);
                    if ((emitLightningDelta <= 0)) {
                        // Removing the picked cell from cached means no cell gets a second bolt.
                        int rand = ((int)(SingletonDestroyOnLoad<LevelController>.Inst.Random.NextInt(((uint)(cached.Count)))));
                        ICell targetCell = cached[rand];
                        cached.RemoveAt(rand);
                        // For a target 3 columns right and 4 rows up, with L = FallingStraightLen:
                        // dx=3L, dy=4L, dis=5L, and needFrames = max(5L / RainbowLightningSpeed,
                        // RainbowLightningMinNeedFrame).
                        int dx = ((targetCell.Pos.X - pos.X) * Match3Config.FallingStraightLen);
                        int dy = ((targetCell.Pos.Y - pos.Y) * Match3Config.FallingStraightLen);
                        int dis = ((int)(Util.SqrtInt(((uint)(((dx * dx) 
                                        + (dy * dy)))))));
                        int needFrames = Mathf.Max((dis / Match3Config.RainbowLightningSpeed), Match3Config.RainbowLightningMinNeedFrame);
                        // The +3 keeps at least three frames between one bolt and the next.
                        emitLightningDelta = ((int)(SingletonDestroyOnLoad<LevelController>.Inst.Random.NextInt(((uint)(Match3Config.RainbowLightningIntervalFrame))))) 
                                    + 3;
                        SingletonDestroyOnLoad<BonusLogicDelegate>.Inst.RaiseBonusRainbowLightningWithBonus(pos, rainbowChip, targetCell, needFrames, bonusType);
                        // The conversion happens when the bolt lands, needFrames after it is
                        // emitted.
                        if ((bonusCell != targetCell)) {
                            FrameSchedule.Inst.RegisterDelayAction(eFrameActionPriority.Other, delegate() {
                                targetCell.RemoveFlag(CellFlag.Selected);
                                ICellChip chip = targetCell.FirstDestroyableChip;
                                // Only color chips are replaced; a cell holding any other chip
                                // keeps it and is simply selected again.
                                if ((chip.ChipType == EChipType.CT_Color)) {
                                    targetCell.RemoveChip(chip, null);
                                    SingletonDestroyOnLoad<CellLogicDelegate>.Inst.RaiseCellChipDestroy(targetCell, chip, new CellDestroyParam(eCellDestroyType.ReplaceByRainbow));
                                    if (((bonusType == EBonusType.Bonus_VRocket) 
                                                || (bonusType == EBonusType.Bonus_HRocket))) {
                                        // With a rocket partner, each converted cell gets a
                                        // horizontal rocket on 0 and a vertical rocket on 1, so
                                        // the two orientations mix.
                                        uint randTmp = SingletonDestroyOnLoad<LevelController>.Inst.Random.NextInt(2);
                                        if ((randTmp == 0)) {
                                            targetCell.SpawnChip(hRocketData, 0, eSpawnType.Default);
                                        }
                                        else {
                                            targetCell.SpawnChip(vRocketData, 0, eSpawnType.Default);
                                        }
                                    }
                                    else {
                                        targetCell.SpawnChip(data, 0, eSpawnType.Default);
                                    }
                                }
                                targetCell.SetFlag(CellFlag.Selected);
                            }, needFrames, -1);
                        }
                        // The finale waits for the bolt that lands last, plus
                        // RainbowWaitAfterLightningFrame. For example, a bolt needing 8 frames
                        // with a wait of 10 raises the countdown to at least 18.
                        needFrames = (needFrames + Match3Config.RainbowWaitAfterLightningFrame);
                        if ((emitLightningNeedFrame < needFrames)) {
                            emitLightningNeedFrame = needFrames;
                        }
                    }
                }
            }, -1);
        }
    }
    
    public class BonusRainbowRainbow : BonusCombine {
        
        public BonusRainbowRainbow() {
        }
        
        /// <summary>
        /// Two rainbows clear the whole board as a wave that spreads outward. Every cell is locked
        /// and selected at once; after RainbowRainbowAnimFrame each cell is destroyed, with a delay
        /// that grows with its distance from pos.
        /// </summary>
        public override void Combine(ICellContainer container, Position pos, ICellChip chip1, ICellChip chip2, ICell cell1, ICell cell2) {
            ICell originalCell = container.GetCell(pos, true);
            SingletonDestroyOnLoad<BonusLogicDelegate>.Inst.RaiseBonusRainbowRainbowCombine(pos, chip1, chip2, cell1, cell2);
            // chip2's destroy event is raised at once, while chip1's is raised only at the moment
            // of fire.
            SingletonDestroyOnLoad<CellLogicDelegate>.Inst.RaiseCellChipDestroy(cell2, chip2, new CellDestroyParam(eCellDestroyType.CombineToBonus));
            BonusTriggerList triggerList = BonusTriggerList.New();
            SingletonDestroyOnLoad<LevelController>.Inst.Level.LevelGoal.AddScore(pos, Match3Config.BonusScore);
            // container.Cells includes originalCell itself, so it too is locked with itself as
            // owner and is destroyed at distance zero.
            Cell[] cells = container.Cells;
            List<Cell> selectCells = new List<Cell>();
            for (int i = 0; (i < cells.Length); i = (i + 1)) {
                Cell cell = cells[i];
                cell.LockFallingBy(originalCell);
                cell.LockSwapBy(originalCell);
                cell.SetFlag(CellFlag.Selected);
                selectCells.Add(cell);
            }
            FrameSchedule.Inst.RegisterDelayAction(eFrameActionPriority.Other, delegate() {
                SingletonDestroyOnLoad<BonusLogicDelegate>.Inst.RaiseBonusRainbowFireWithRainbow(pos, chip1);
                SingletonDestroyOnLoad<CellLogicDelegate>.Inst.RaiseCellChipDestroy(cell1, chip1, new CellDestroyParam(eCellDestroyType.CombineToBonus));
                for (int i = 0; (i < selectCells.Count); i = (i + 1)) {
                    Cell selectCell = selectCells[i];
                    uint dis = Distance.Between(pos, selectCell.Pos);
                    // The division is an integer one. With a spread speed of 2, distances 0 and 1
                    // go off after 0 frames, and distances 2 and 3 after 1 frame, so cells fall in
                    // rings.
                    int needFrames = (((int)dis) / Match3Config.RainbowRainbowExplosionSpreadSpeed);
                    FrameSchedule.Inst.RegisterDelayAction(eFrameActionPriority.Other, delegate() {
                        selectCell.RemoveFlag(CellFlag.Selected);
                        // The destroy state is entered before the locks are released, so the cell
                        // cannot fall or swap until its destruction has begun.
                        BonusHelper.EnterDestroyState(container, selectCell, eCellDestroyType.DestroyByRainbow, pos, Match3Config.CellDestroyLockFrame, triggerList, 15, false);
                        selectCell.UnLockSwapBy(originalCell);
                        selectCell.UnLockFallingBy(originalCell);
                    }, needFrames, -1);
                }
                // EndTrigger runs as soon as the wave is scheduled, not when its last cell is
                // destroyed.
                EndTrigger();
            }, Match3Config.RainbowRainbowAnimFrame, -1);
        }
    }
    
    public class BonusRocketKite : BonusCombine {
        
        public BonusRocketKite() {
        }
        
        /// <summary>
        /// A kite combined with a rocket fires a rocket effect from pos, then launches kites at
        /// targets chosen by the ChessBoard. The first kite carries a rocket of the same
        /// orientation.
        /// </summary>
        public override void Combine(ICellContainer container, Position pos, ICellChip chip1, ICellChip chip2, ICell cell1, ICell cell2) {
            ICell originalCell = container.GetCell(pos, true);
            ICellChip kiteChip = null;
            ICellChip rocketChip = null;
            ICell rocketCell = null;
            // chip1 is taken as the kite when its type says so; in any other case chip2 is taken
            // as the kite and chip1 as the rocket.
            if ((chip1.Data.bonus_type == EBonusType.Bonus_Kite)) {
                kiteChip = chip1;
                rocketChip = chip2;
                rocketCell = cell2;
            }
            else {
                kiteChip = chip2;
                rocketChip = chip1;
                rocketCell = cell1;
            }
            SingletonDestroyOnLoad<CellLogicDelegate>.Inst.RaiseCellChipDestroy(rocketCell, rocketChip, new CellDestroyParam(eCellDestroyType.CombineToBonus));
            SingletonDestroyOnLoad<BonusLogicDelegate>.Inst.RaiseBonusKiteFireWithBonus(pos, kiteChip, rocketChip);
            // Any rocket type other than HRocket is treated as VRocket.
            eBonusTriggerType rocketType = ((rocketChip.Data.bonus_type == EBonusType.Bonus_HRocket) 
                        ? eBonusTriggerType.HRocket
                        : eBonusTriggerType.VRocket);
            originalCell.LockFallingBy(originalCell);
            originalCell.LockSwapBy(originalCell);
            // The rocket effect starts after KiteFireEffectFrame +
            // KiteRocketRocketEffectDelayFrame, with both self and cross cells included.
            FrameSchedule.Inst.RegisterDelayAction(eFrameActionPriority.Other, delegate() {
                BonusTriggerList triggerList = BonusTriggerList.New();
                triggerList.RocketIncludeSelf = true;
                triggerList.RocketIncludeCross = true;
                if ((rocketType == eBonusTriggerType.HRocket)) {
                    SingletonDestroyOnLoad<BonusTriggerController>.Inst.StartBonusEffect(pos, EBonusType.Bonus_HRocket, triggerList);
                }
                else if ((rocketType == eBonusTriggerType.VRocket)) {
                    SingletonDestroyOnLoad<BonusTriggerController>.Inst.StartBonusEffect(pos, EBonusType.Bonus_VRocket, triggerList);
                }
            }, (Match3Config.KiteFireEffectFrame + Match3Config.KiteRocketRocketEffectDelayFrame), -1);
            // The kite flight uses nested delays, so it starts KiteFireEffectFrame +
            // KiteFlyDelayFrame after Combine. Whether it comes before or after the rocket effect
            // depends on the two config delays.
            FrameSchedule.Inst.RegisterDelayAction(eFrameActionPriority.Other, delegate() {
                FrameSchedule.Inst.RegisterDelayAction(eFrameActionPriority.Other, delegate() {
                    EndTrigger();
                    BonusTriggerList triggerList = BonusTriggerList.New();
                    triggerList.RocketIncludeSelf = true;
                    SingletonDestroyOnLoad<BonusLogicDelegate>.Inst.RaiseBonusKiteFireEnd(pos, kiteChip, rocketChip);
                    int enhance = SingletonDestroyOnLoad<LevelController>.Inst.Level.ChessBoard.GetEnhance(EBonusType.Bonus_Kite);
                    // GetKiteTarget is asked for enhance + 1 targets, so an enhance of 2 asks for
                    // three.
                    List<ICell> targets = SingletonDestroyOnLoad<LevelController>.Inst.Level.ChessBoard.GetKiteTarget(pos, (enhance + 1), triggerList);
                    for (int i = 0; (i < targets.Count); i = (i + 1)) {
                        ICell cell = targets[i];
                        cell.SetFlag(CellFlag.Lock);
                        // This is the same distance-to-frames rule as the rainbow bolt, using
                        // KiteFlySpeed and KiteFlyMinNeedFrame.
                        int dx = ((cell.Pos.X - pos.X) * Match3Config.FallingStraightLen);
                        int dy = ((cell.Pos.Y - pos.Y) * Match3Config.FallingStraightLen);
                        int dis = ((int)(Util.SqrtInt(((uint)(((dx * dx) 
                                                + (dy * dy)))))));
                        int needFrames = Mathf.Max((dis / Match3Config.KiteFlySpeed), Match3Config.KiteFlyMinNeedFrame);
                        // Only the first target receives the rocket as a gift; the remaining kites
                        // carry Bonus_None.
                        if ((i == 0)) {
                            EBonusType gift = ((rocketType == eBonusTriggerType.HRocket) 
                                        ? EBonusType.Bonus_HRocket
                                        : EBonusType.Bonus_VRocket);
                            BonusTriggerKite.FlyKite(container, pos, gift, needFrames, cell, triggerList);
                            continue;
                        }
                        BonusTriggerKite.FlyKite(container, pos, EBonusType.Bonus_None, needFrames, cell, triggerList);
                    }
                }, Match3Config.KiteFlyDelayFrame, -1);
            }, Match3Config.KiteFireEffectFrame, -1);
        }
    }
    
    public class BonusRocketRocket : BonusCombine {
        
        public BonusRocketRocket() {
        }
        
        /// <summary>
        /// Two rockets fire a horizontal rocket and a vertical rocket from pos together. Their
        /// cells are locked at once, and both rockets fire after RocketRocketFireFrame.
        /// </summary>
        public override void Combine(ICellContainer container, Position pos, ICellChip chip1, ICellChip chip2, ICell cell1, ICell cell2) {
            BonusTriggerList triggerList1 = BonusTriggerList.New();
            // Only the horizontal list sets RocketIncludeSelf, so the center cell is covered
            // through that rocket alone.
            triggerList1.RocketIncludeSelf = true;
            triggerList1.RocketIncludeNear = true;
            triggerList1.Add(pos, eBonusTriggerType.HRocket);
            List<ICell> nearCells1;
            Queue<ICell> leftCells;
            Queue<ICell> rightCells;
            // The near cells and the queues that LockHRocket fills are kept until TriggerRocket
            // fires them later.
            BonusTriggerRocket.LockHRocket(container, pos, out nearCells1, out leftCells, out rightCells, triggerList1);
            // These are the line ends for the effect event. With pos.X=5, four left cells give
            // pos1X=2 and three right cells give pos2X=7.
            int pos1X = (pos.X - (leftCells.Count - 1));
            int pos2X = (pos.X + (rightCells.Count - 1));
            BonusTriggerList triggerList2 = BonusTriggerList.New();
            triggerList2.RocketIncludeNear = true;
            triggerList2.Add(pos, eBonusTriggerType.VRocket);
            List<ICell> nearCells2;
            Queue<ICell> topCells;
            Queue<ICell> bottomCells;
            BonusTriggerRocket.LockVRocket(container, pos, out nearCells2, out topCells, out bottomCells, triggerList2);
            // Going up adds to Y and going down subtracts. With pos.Y=4, three top cells give
            // pos1Y=6.
            int pos1Y = (pos.Y + (topCells.Count - 1));
            int pos2Y = (pos.Y - (bottomCells.Count - 1));
            FrameSchedule.Inst.RegisterDelayAction(eFrameActionPriority.Other, delegate() {
                // The last argument is true for the horizontal pair of queues and false for the
                // vertical pair.
                BonusTriggerRocket.TriggerRocket(container, pos, nearCells1, leftCells, rightCells, triggerList1, true);
                BonusTriggerRocket.TriggerRocket(container, pos, nearCells2, topCells, bottomCells, triggerList2, false);
                EndTrigger();
            }, Match3Config.RocketRocketFireFrame, -1);
            // The effect event is raised as soon as Combine runs, before the delayed fire.
            SingletonDestroyOnLoad<BonusLogicDelegate>.Inst.RaiseBonusRocketRocket(pos, chip1, chip2, new Position(pos1X, pos.Y), new Position(pos2X, pos.Y), new Position(pos.X, pos1Y), new Position(pos.X, pos2Y));
        }
    }
}
