/*
 * Resolves a bomb swapped onto a bomb as a two-stage large blast on a timed schedule. The second
 * bomb's cell is released at once, and the large bomb range around pos is locked against falling
 * and swapping. After BombBombFireFrame both chips are started as one bonus, and the bomb effect
 * runs BombAnimFrame later and again BombBombSecondExplodeDelayFrame after that. Both effects
 * share one BonusTriggerList, which is rewritten between them, and EndTrigger follows the second
 * effect.
 */
using IxneLix.Common.Config;
using UnityEngine;

namespace IxneLix.Common.Game
{
    public class BonusBombBomb : BonusCombine
    {
        public BonusBombBomb() { }

        public override void Combine(ICellContainer container, Position pos, ICellChip chip1, 
            ICellChip chip2, ICell cell1, ICell cell2)
        {
            // 解除另外一个炸弹的格子销毁
            SingletonDestroyOnLoad<CellLogicDelegate>.Inst.RaiseCellChipDestroy(cell2, chip2,
                new CellDestroyParam(eCellDestroyType.CombineToBonus));
            // For the first blast UnLockFalling and UnLockSwap stay false, so the range locked
            // below stays locked; both are set true only for the second blast.
            BonusTriggerList triggerList = BonusTriggerList.New();
            triggerList.IsBombBigExplode = true;
            triggerList.UnLockFalling = false;
            triggerList.UnLockSwap = false;
            triggerList.UseCellDestroyProtect = false;
            triggerList.UseChipDestroyProtect = false;
            // 锁这两个炸弹周围的格子有和掉落和交换
            int[] lockCount;
            BonusTriggerBomb.LockBombRangeCells(container, pos, triggerList.IsBombBigExplode, out lockCount);
            // 延迟后触发格子销毁
            FrameSchedule.Inst.RegisterDelayAction(eFrameActionPriority.Other, () =>
            {
                // 然后触发这两个炸弹的销毁
                SingletonDestroyOnLoad<BonusTriggerController>.Inst.StartBonus(pos, chip1, chip2, triggerList);
                // 引爆效果
                FrameSchedule.Inst.RegisterDelayAction(eFrameActionPriority.Other, () =>
                {
                    // For example, with fire, animation and second delays of 10, 20 and 15 frames,
                    // both chips start at frame 10, this effect runs at frame 30 and the second
                    // one at frame 45.
                    SingletonDestroyOnLoad<BonusTriggerController>.Inst.StartBonusEffect(pos, EBonusType.Bonus_Bomb, triggerList);
                }, Match3Config.BombAnimFrame);
                // 二次引爆（没有销毁保护）
                FrameSchedule.Inst.RegisterDelayAction(eFrameActionPriority.Other, () =>
                {
                    // Runs BombBombSecondExplodeDelayFrame after the first effect and rewrites the
                    // same shared list, now releasing the falling and swap locks and setting
                    // IngoreDestroyProtectOnce for this pass.
                    triggerList.IsBombBigExplode = true;
                    triggerList.UnLockFalling = true;
                    triggerList.UnLockSwap = true;
                    triggerList.UseCellDestroyProtect = false;
                    triggerList.UseChipDestroyProtect = false;
                    triggerList.IngoreDestroyProtectOnce = true;
                    SingletonDestroyOnLoad<BonusTriggerController>.Inst.StartBonusEffect(pos, EBonusType.Bonus_Bomb, triggerList);

                    // 机会触发弹出消除步骤及其他后续内容
                    this.EndTrigger();
                }, Match3Config.BombAnimFrame + Match3Config.BombBombSecondExplodeDelayFrame);
            }, Match3Config.BombBombFireFrame);
            SingletonDestroyOnLoad<BonusLogicDelegate>.Inst.RaiseBonusBombBombCombine(pos, chip1, chip2);
        }
    }
}
