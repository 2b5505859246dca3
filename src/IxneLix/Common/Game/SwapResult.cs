/*
 * Holds a swap's two cells and a RotCells list that starts empty.
 */
using System.Collections.Generic;
namespace IxneLix.Common.Game
{
    public class SwapResult
    {
        public ICell OriginCell;

        public ICell SwapTargetCell;

        public List<ICell> RotCells = new List<ICell>();
    }
}
