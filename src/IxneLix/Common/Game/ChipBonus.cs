/*
 * Bonus chip that turns on generation damage protection and keeps a frame marker. Trigger is empty
 * and OnDamage adds nothing to ChipBase.
 */
using IxneLix.Common.Config;

namespace IxneLix.Common.Game
{
    public class ChipBonus : ChipBase
    {
        public ChipBonus(PBChip data, int grade) : base(data, grade)
        {
            _useGenerateDamageProtect = true;
            MatchGenerateFrame = 0;
        }

        // 用于标记当frame匹配的bonus
        public int MatchGenerateFrame { get; set; }

        public void Trigger()
        {
        }

        protected override int OnDamage(ICellDestroyParam param, BonusTriggerList triggerList = null,
            ICell fromCell = null)
        {
            return base.OnDamage(param, triggerList, fromCell);
        }
    }
}
