/*
 * A mailbox chip that records whether it has a cap; a cap adds one to its starting grade.
 * hasGoodLetter is true when the data's collapsed_chip_id is nonzero.
 */
namespace IxneLix.Common.Game
{
    using IxneLix.Common.Config;
    using UnityEngine;

    public class ChipMailbox : ChipBase
    {
        public ChipMailbox(PBChip data, int grade, bool hasCap) : base(data, grade)
        {
            this.hasCap = hasCap;
            if (hasCap)
            {
                ++Grade;
            }

            Debug.Log("ChipMailbox:" + hasCap);
        }

        public bool hasCap { get; private set; }

        public bool hasGoodLetter { get { return Data.collapsed_chip_id != 0; } }

    }
}
