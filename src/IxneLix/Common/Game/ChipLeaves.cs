/*
 * A leaves chip. When it is destroyed, a gnome chip on the same cell tries to collect its chain,
 * which goes ahead only if no leaves remain on that chain.
 */
namespace IxneLix.Common.Game
{
    using IxneLix.Common.Config;

    public class ChipLeaves : ChipBase
    {
        public ChipLeaves(PBChip data, int grade) : base(data, grade)
        {
        }

        public override void OnDestroyed(ICellDestroyParam param)
        {
            ICellChip gnomesChip = Cell.GetChip(EChipType.CT_Gnomes);
            if (gnomesChip != null)
            {
                (gnomesChip as ChipGnomes).Collect();
            }
        }

    }
}
