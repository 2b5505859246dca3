/*
 * Path chip for the red carpet; GroupInfo places it at an index within a numbered group. The chip
 * whose index equals count minus one is flagged as the end, for example index 4 in a group of 5.
 */
using IxneLix.Common.Config;

namespace IxneLix.Common.Game
{
    public class ChipRedCarpetPath : ChipBase
    {
        public bool isEnd { get; private set; }
        public int groupIdx { get { return GroupInfo.group; } }
        public int index { get { return GroupInfo.index; } }
        public PBGroupInfo GroupInfo { get; private set; }
        public ChipRedCarpetPath(PBChip data,  int grade, PBGroupInfo groupInfo) : base (data, grade)
        {
            GroupInfo = groupInfo;
            if (groupInfo.count == groupInfo.index + 1)
            {
                isEnd = true;
            }
        }
        /// <summary>
        /// Returns the path chip at that position only if it is in the same group. Returns null for
        /// off-board cells, cells with no path chip, or another group; index order is not checked.
        /// </summary>
        public ChipRedCarpetPath GetNeigbor(Position neigborPos)
        {
            Cell cell = LevelController.Inst.Level.ChessBoard.GetCell(neigborPos);
            if (cell == null)
            {
                return null;
            }
        
            ICellChip neigbor = cell.GetChip(EChipType.CT_RedCarpetPath);
            if (neigbor == null)
            {
                return null;
            }
            ChipRedCarpetPath neigborRed = neigbor as ChipRedCarpetPath;
            if (neigborRed.groupIdx == groupIdx)
            {
                return neigborRed;
            }
            return null;
        }
    }
}
