/*
 * A gnome is one link in a numbered chain of chips that share a GroupId, with Index giving its
 * place and index 0 marking the head. GetGroupGnomes finds the chain by stepping to adjacent cells
 * whose gnome has the next or previous index, and caches what it finds. Collect is triggered when
 * leaves on a gnome's cell are destroyed. It does nothing while any cell in the chain still holds
 * leaves that are not destroyed; otherwise it reports the collection, clears the chain's cells and
 * destroys every gnome.
 */
namespace IxneLix.Common.Game
{
    using IxneLix.Common.Config;
    using System.Collections.Generic;


    public class ChipGnomes : ChipBase
    {
        /// <summary>
        /// Cache for GetGroupGnomes, built once for each gnome.
        /// </summary>
        private List<ChipGnomes> list;
        public ChipGnomes(PBChip data, int grade, PBGroupInfo groupInfo) : base(data, grade)
        {
            this.Index = groupInfo.index;
            this.GroupId = groupInfo.group;
        }

        public int GroupId { get; set; }
        public int Index { get; set; }

        public bool IsHead
        {
            get { return Index == 0; }
        }

        /// <summary>
        /// Gives the facing in degrees from the step between neighbours: next minus this when there
        /// is no pre, otherwise this minus pre. A Y step of -1 gives 0 and any other vertical step
        /// gives 180. An X step of +1 gives 90 and any other horizontal step gives -90. A diagonal
        /// step, or a gnome with neither neighbour, gives 0.
        /// </summary>
        public float GetEuler(ChipGnomes pre, ChipGnomes next)
        {
            if (pre == null && next == null)
            {
                return 0;
            }
            Position curPos = this.Cell.Pos;
            Position offset = new Position();
            if (pre == null)
            {
                offset = next.Cell.Pos - curPos;
            }
            else
            {
                offset = curPos - pre.Cell.Pos;
            }
            if (offset.X == 0)
            {
                return offset.Y == -1 ? 0 : 180;
            }
            else if (offset.Y == 0)
            {
                return offset.X == 1 ? 90 : -90;
            }
            return 0;
        }

        public void Collect()
        {
            List<ChipGnomes> list = GetGroupGnomes();
            if (!IsAllClear(list))
            {
                return;
            }

            // The same param object is used throughout. Collect is true while the goal is told
            // once, for this gnome, and while the color or recycle chips on the chain's cells are
            // destroyed. It is set to false before the gnomes themselves are destroyed.
            CellDestroyParam param = new CellDestroyParam(eCellDestroyType.Collect, true);
            LevelController.Inst.Level.LevelGoal.Collect(this, param);
            foreach (var gnomes in list)
            {
                var cellChip = gnomes.Cell.FirstDestroyableChip;
                if (cellChip != null && (cellChip.ChipType == EChipType.CT_Color || cellChip.ChipType == EChipType.CT_Recycle))
                {
                    cellChip.Destroy(param);
                }
            }

            param.Collect = false;
            foreach (var gnomes in list)
            {
                gnomes.Destroy(param);
            }
        }

        /// <summary>
        /// The list is ordered as this gnome, then higher indices in ascending order, then lower
        /// indices in descending order.
        /// </summary>
        public List<ChipGnomes> GetGroupGnomes()
        {
            if (list == null)
            {
                list = new List<ChipGnomes>();
                list.Add(this);
                RecursiveGnomes(this, 1, list);
                RecursiveGnomes(this, -1, list);
            }
            return list;
        }

        bool IsAllClear(List<ChipGnomes> list)
        {
            foreach (var item in list)
            {
                var chip = item.Cell.GetChip(EChipType.CT_Leaves);
                if (chip != null && !chip.Destroyed)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Depth-first search: any adjacent gnome in the same group whose Index is exactly one step
        /// away in the given direction is added and searched from in turn. Neighbours are not
        /// stopped after the first match, and a null list is allowed.
        /// </summary>
        void RecursiveGnomes(ChipGnomes gnomes, int direction, List<ChipGnomes> list)
        {
            Position[] nbsPosArray = gnomes.Cell.Pos.Neighbors;
            foreach (var pos in nbsPosArray)
            {
                Cell neighborCell = LevelController.Inst.Level.ChessBoard.GetCell(pos, true);
                if (neighborCell == null)
                {
                    continue;
                }

                ChipGnomes neighbor = neighborCell.GetChip(EChipType.CT_Gnomes) as ChipGnomes;
                if (neighbor == null || neighbor.GroupId != gnomes.GroupId)
                {
                    continue;
                }

                if (gnomes.Index + direction == neighbor.Index)
                {
                    if (list != null)
                    {
                        list.Add(neighbor);
                    }
                    RecursiveGnomes(neighbor, direction, list);
                }
            }
        }
    }
}
