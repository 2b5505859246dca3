/*
 * A recycle chip with no behaviour beyond what ChipBase gives.
 */
using IxneLix.Common.Config;

namespace IxneLix.Common.Game
{
    public class ChipRecycle : ChipBase
    {
        public ChipRecycle(PBChip data, int grade) : base(data, grade)
        {

        }
    }
}
