/*
 * Plain one-cell chip that keeps all ChipBase behaviour.
 */
using IxneLix.Common.Config;

namespace IxneLix.Common.Game
{
    public class Block : ChipBase
    {
        public Block(PBChip data, int grade) : base(data, grade)
        {
        }
    }
}
