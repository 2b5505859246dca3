/*
 * Maps a chip's configured type to the class that implements it. It passes grade, footprint size,
 * group info or the cap flag as each class needs, and unknown types get a plain ChipBase.
 */
using System;
using IxneLix.Common.Config;

namespace IxneLix.Common.Game
{
    public static class ChipFactory
    {
        /// <summary>
        /// groupInfo is used only by gnome, conveyor-belt and red-carpet-path chips, and hasCap
        /// only by mailboxes.
        /// </summary>
        public static ICellChip New(PBChip data, int grade, PBGroupInfo groupInfo = null, bool hasCap = false)
        {
            switch (data.chip_type)
            {
                // 基础===============================================================
                case EChipType.CT_Color:
                    return new ChipColor(data, grade);
                case EChipType.CT_Bonus:
                {
                    //如果是rocket，这里随机生成autorocket
                    if (data.bonus_type == EBonusType.Bonus_HRocket_Or_VRocket)
                    {
                        // The either-rocket bonus is settled here on the level's random generator.
                        // A result of 0 gives a horizontal rocket and anything else a vertical
                        // one, and data is replaced with that rocket's config.
                        var bRet =  
                            SingletonDestroyOnLoad<LevelController>.Inst.Random.NextInt(2);
                        EBonusType newBonusType = bRet == 0 ? EBonusType.Bonus_HRocket : EBonusType.Bonus_VRocket;
                        data = LevelController.GetChipData(newBonusType);
                    }
                    
                    return new ChipBonus(data, grade);
                }
                    
                case EChipType.CT_Block:
                    return new Block(data, grade);
                case EChipType.CT_Wall:
                    return new ChipPipes(data, grade);
                // The case types fix the footprint as width then height: 1x2 and 2x1 flowerbeds,
                // and a 2x2 apple stove.
                case EChipType.CT_Case1x2:
                    return new ChipFlowerbed(data, grade, 1, 2);
                case EChipType.CT_Case2x1:
                    return new ChipFlowerbed(data, grade, 2, 1);
                case EChipType.CT_RedCarpet:
                    return new ChipRedCarpet(data, grade);
                case EChipType.CT_Mailbox:
                    return new ChipMailbox(data, grade, hasCap);
                case EChipType.CT_Recycle:
                    return new ChipRecycle(data, grade);
                case EChipType.CT_Leaves:
                    return new ChipLeaves(data, grade);
                case EChipType.CT_Gnomes:
                    return new ChipGnomes(data, grade, groupInfo);
                case EChipType.CT_Case2x2:
                    return new ChipAppleStove(data, grade, 2, 2);
                case EChipType.CT_Foam:
                    return new ChipFoam(data, grade);
                case EChipType.CT_ConveyorBelt:
                    return new ChipConveyorBelt(data, grade, groupInfo);
                case EChipType.CT_Jelly:
                    return new ChipJelly(data, grade);
                case EChipType.CT_RedCarpetPath:
                    return new ChipRedCarpetPath(data, grade, groupInfo);
                default:
                    return new ChipBase(data, grade);
            }
        }
    }
}
