/*
 * A jelly chip whose construction and destruction both go straight to ChipBase.
 */
namespace IxneLix.Common.Game
{
    using Config;
    using UnityEngine;

    public class ChipJelly : ChipBase
    {
        public ChipJelly(PBChip data, int grade) : base(data, grade)
        {

        }

        public override void OnDestroyed(ICellDestroyParam param)
        {
            base.OnDestroyed(param);
        }

    }
}
