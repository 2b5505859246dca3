/*
 * Resolves a kite swapped with a bomb: a bomb blast at the swap point, then kites flying out from
 * it, the first of them carrying a bomb. The bomb's original cell is released and the normal, not
 * large, bomb range is locked at once. The bomb effect runs after KiteFireEffectFrame plus
 * KiteRocketRocketEffectDelayFrame, with its own trigger list. After KiteFireEffectFrame the
 * fire-end event is raised, and KiteFlyDelayFrame later the combine ends and the kites launch.
 */
using IxneLix.Common.Config;
using System.Collections.Generic;
using UnityEngine;

namespace IxneLix.Common.Game
{
    public class BonusBombKite : BonusCombine
    {
        public BonusBombKite() { }

        public override void Combine(ICellContainer container, Position pos, ICellChip chip1, 
            ICellChip chip2, ICell cell1, ICell cell2)
        {
            ICellChip kiteChip = null;
            ICellChip bombChip = null;
            ICell bombOriginalCell = null;
            // If chip1 is a kite, chip2 is the bomb; otherwise chip2 is taken as the kite and
            // chip1 as the bomb.
            if (chip1.Data.bonus_type == EBonusType.Bonus_Kite)
            {
                kiteChip = chip1;
                bombChip = chip2;
                bombOriginalCell = cell2;
            }
            else
            {
                kiteChip = chip2;
                bombChip = chip1;
                bombOriginalCell = cell1;
            }

            // 解除炸弹上的格子销毁锁
            SingletonDestroyOnLoad<CellLogicDelegate>.Inst.RaiseCellChipDestroy(bombOriginalCell, bombChip,
                new CellDestroyParam(eCellDestroyType.CombineToBonus));

            SingletonDestroyOnLoad<BonusLogicDelegate>.Inst.RaiseBonusKiteFireWithBonus(pos, kiteChip, bombChip);

            // 锁这两个炸弹周围的格子有和掉落和交换
            int[] lockCount;
            BonusTriggerBomb.LockBombRangeCells(container, pos, false, out lockCount);
            // 炸弹需要播放延迟引爆，所以相当于将引爆效果延迟到喷火后进行
            FrameSchedule.Inst.RegisterDelayAction(eFrameActionPriority.Other, () =>
            {
                BonusTriggerList triggerList = BonusTriggerList.New();
                SingletonDestroyOnLoad<BonusTriggerController>.Inst.StartBonusEffect(pos, EBonusType.Bonus_Bomb, triggerList);
            }, Match3Config.KiteFireEffectFrame + Match3Config.KiteRocketRocketEffectDelayFrame);

            FrameSchedule.Inst.RegisterDelayAction(eFrameActionPriority.Other, () =>
            {
                SingletonDestroyOnLoad<BonusLogicDelegate>.Inst.RaiseBonusKiteFireEnd(pos, kiteChip, bombChip);
                FrameSchedule.Inst.RegisterDelayAction(eFrameActionPriority.Other, () =>
                {
                    // 机会触发弹出消除步骤及其他后续内容
                    this.EndTrigger();

                    BonusTriggerList forker = BonusTriggerList.New();
                    int enhance = SingletonDestroyOnLoad<LevelController>.Inst.Level.ChessBoard.GetEnhance(EBonusType.Bonus_Kite);
                    // Asks for enhance + 1 targets; forker is a fresh list shared by all the
                    // launched kites and kept apart from the bomb effect's list.
                    List<ICell> targets = SingletonDestroyOnLoad<LevelController>.Inst.Level.ChessBoard.GetKiteTarget(pos, enhance + 1, forker);

                    for (int i = 0; i < targets.Count; i++)
                    {
                        ICell cell = targets[i];
                        // 锁有火箭飞过的格子掉落，以免因为落下被追踪错误
                        cell.SetFlag(eCellFlag.DestroyProtect_Kite);

                        // 计算heading
                        int xOffset = (cell.Pos.X - pos.X) * Match3Config.FallingStraightLen;
                        int yOffset = (cell.Pos.Y - pos.Y) * Match3Config.FallingStraightLen;
                        // Flight time grows with distance in board units: a target 3 columns and 4
                        // rows away gives offsets 3L and 4L for L = FallingStraightLen, an integer
                        // square root of 5L, and frame = max(5L / KiteFlySpeed,
                        // KiteFlyMinNeedFrame).
                        int distance = (int)Util.SqrtInt((uint)(xOffset * xOffset + yOffset * yOffset));

                        int frame = Mathf.Max(distance / Match3Config.KiteFlySpeed, Match3Config.KiteFlyMinNeedFrame);

                        // Only the first target's kite carries the bomb; the rest fly with
                        // Bonus_None.
                        if (i == 0)
                            BonusTriggerKite.FlyKite(container, pos, EBonusType.Bonus_Bomb, frame, cell, forker);
                        else
                            BonusTriggerKite.FlyKite(container, pos, EBonusType.Bonus_None, frame, cell, forker);
                    }
                }, Match3Config.KiteFlyDelayFrame);
            }, Match3Config.KiteFireEffectFrame);
        }
    }
}
