/*
 * Destroys a collection chip with the Collect destroy type when it is the only chip in the cell's
 * falling process; any other chip set is left untouched.
 */
using IxneLix.Common.Config;

namespace IxneLix.Common.Game
{
    public class Collector
    {
        public Collector()
        {
        }

        public void Collect(ICell cell)
        {
            ICellChip[] chips = cell.FallingProcess.Chips;
            if(chips.Length == 1 && chips[0].ChipType == EChipType.CT_Collection)
            {
                chips[0].Destroy(new CellDestroyParam(eCellDestroyType.Collect));
            }
        }
    }
}
