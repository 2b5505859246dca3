/*
 * Path chips form rings. Chips with the same GroupId are numbered by Index. The head (Index 0)
 * builds a Path list by stepping to adjacent chips of the same type that have the next index, then
 * links the last chip back to the first through Prev and Next. LinkTwoPath splices a second ring
 * into this one so that both run as a single loop under this head.
 */
namespace IxneLix.Common.Game
{
    using IxneLix.Common.Config;
    using System.Collections.Generic;

    public class ChipPathBase : ChipBase
    {
        public ChipPathBase(PBChip data, int grade, PBGroupInfo groupInfo) : base(data, grade)
        {
            GroupId = groupInfo.group;
            Index = groupInfo.index;
        }

        #region Properties
        public int GroupId { get; private set; }
        public int Index { get; private set; }
        public List<ChipPathBase> Path { get; private set; }
        public ChipPathBase Prev { get; private set; }
        public ChipPathBase Next { get; private set; }
        public ChipPathBase Head { get; private set; }
        #endregion


        /// <summary>
        /// This chip's Path must already be built, and chip must either be a head or already have
        /// its Path. For example, rings a0,a1 and b0,b1,b2 become a0→a1→b0→b1→b2→a0, all with Head
        /// set to this, and chip's Path is left empty.
        /// </summary>
        public void LinkTwoPath(ChipPathBase chip)
        {
            if (chip.Path == null)
            {
                chip.SetupChipPath();
            }

            for (int i = 0; i < chip.Path.Count; ++i)
            {
                chip.Path[i].Head = this;
            }

            chip.Path[0].Prev = Path[Path.Count - 1];
            Path[Path.Count - 1].Next = chip.Path[0];
            Path[0].Prev = chip.Path[chip.Path.Count - 1];
            chip.Path[chip.Path.Count - 1].Next = Path[0];

            Path.AddRange(chip.Path);

            chip.Path.Clear();
        }

        /// <summary>
        /// Returns false and builds nothing unless called on a head whose Path is not yet built. A
        /// head with no linked neighbours becomes its own Prev and Next.
        /// </summary>
        public virtual bool SetupChipPath()
        {
            if (Index != 0 || Path != null)
            {
                return false;
            }

            ChessBoard board = LevelController.Inst.Level.ChessBoard;

            Path = new List<ChipPathBase>() { this };

            for (ChipPathBase cur = this; cur != null;)
            {
                //Link Path
                cur.Head = this;
                Position[] nbsPosArray = cur.Cell.Pos.Neighbors;
                for (int i = 0; i < nbsPosArray.Length; ++i)
                {
                    Cell neighborCell = board.GetCell(nbsPosArray[i], true);
                    if (neighborCell == null)
                    {
                        continue;
                    }
                    ChipPathBase neighbor = neighborCell.GetChip(ChipType) as ChipPathBase;
                    if (neighbor == null)
                    {
                        continue;
                    }
                    // Only the first neighbour with the next index is taken. The walk ends when no
                    // neighbour qualifies and cur.Next stays null.
                    if (neighbor.GroupId == cur.GroupId && neighbor.Index - 1 == cur.Index)
                    {
                        Path.Add(neighbor);
                        cur.Next = neighbor;
                        neighbor.Prev = cur;
                        break;
                    }
                }
                cur = cur.Next != null ? cur.Next : null;
            }

            Path[0].Prev = Path[Path.Count - 1];
            Path[Path.Count - 1].Next = Path[0];

            return true;
        }
    }
}
