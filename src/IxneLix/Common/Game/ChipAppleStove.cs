/*
 * Chip with ChipBase behaviour whose width and height are set by its creator.
 */
using IxneLix.Common.Config;

namespace IxneLix.Common.Game
{
    public class ChipAppleStove : ChipBase
    {
        public ChipAppleStove(PBChip data, int grade, int width, int height) : base(data, grade, width, height)
        {
        }
    }
}
