/*
 * Colour chip: ChipBase with generation damage protection on and an empty Setup.
 */
using IxneLix.Common.Config;

namespace IxneLix.Common.Game {
    public class ChipColor : ChipBase {
        public ChipColor(PBChip data, int grade) : base(data, grade) {
            _useGenerateDamageProtect = true;
        }

        public override void Setup() {
        }
    }
}
