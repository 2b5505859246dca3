/*
 * A flowerbed chip two cells long whose long sides touch pipe chips, and which builds the drawing
 * data for the pipe network around it and later releases that network. The constructor registers
 * the bed in the board's PipesSet. GetFirstPipes finds the pipes touching the bed. GetAllCorner
 * walks outward from those pipes with RecursivePipes, filling corner, joint and water-source
 * JointData records, and floods water back from each dead end it reaches. Watering walks the
 * network again through each pipe's prePipes links, detaches the bed from every pipe, drops those
 * pipes from the PipesSet and collects the bed. The IsInitialized flag on each pipe is shared walk
 * state: RecursivePipes sets it, and GetAllCorner skips any starting pipe that already has it.
 */
namespace IxneLix.Common.Game
{
    using IxneLix.Common.Config;
    using System.Collections.Generic;
    using UnityEngine;

    public class ChipFlowerbed : ChipBase
    {
        /// <summary>
        /// Backing cache for pipesList; it stays null until the property is first read.
        /// </summary>
        List<ChipPipes> m_pipesList;

        /// <summary>
        /// Grade is forced to 0 whatever grade is passed in. The board's PipesSet is created here
        /// if no earlier chip made it, then this bed is added to it; OnDestroyed takes it out
        /// again.
        /// </summary>
        public ChipFlowerbed(PBChip data, int grade, int width, int height) : base(data, grade, width, height)
        {
            Grade = 0;
            if (LevelController.Inst.Level.ChessBoard.PipesSet == null)
            {
                LevelController.Inst.Level.ChessBoard.PipesSet = new PipesSet();
            }
            LevelController.Inst.Level.ChessBoard.PipesSet.Add(this);
        }

        /// <summary>
        /// Built on first read. Starting from each pipe GetFirstPipes returns, RecursiveFilledPipes
        /// follows prePipes links and appends every pipe it reaches. After that the same list is
        /// returned, so links made or removed later are not picked up.
        /// </summary>
        public List<ChipPipes> pipesList
        {
            get
            {
                if (m_pipesList == null)
                {
                    m_pipesList = new List<ChipPipes>();
                    List<ChipPipes> pipesList = GetFirstPipes();
                    foreach (var pipes in pipesList)
                    {
                        RecursiveFilledPipes(pipes, null, m_pipesList);
                    }
                }
                return m_pipesList;
            }
        }

        /// <summary>
        /// True only for the CT_Case2x1 chip type; every other type, including any other two-cell
        /// bed, reads as not horizontal.
        /// </summary>
        public bool IsHorizontal
        {
            get
            {
                if (ChipType == EChipType.CT_Case2x1)
                {
                    return true;
                }
                return false;
            }
        }

        /// <summary>
        /// Only unregisters the bed from PipesSet; pipes that still list this bed in their
        /// flowerbeds are left as they are, because detaching them is done in Watering.
        /// </summary>
        public override void OnDestroyed(ICellDestroyParam param)
        {
            LevelController.Inst.Level.ChessBoard.PipesSet.Remove(this);
        }

        /// <summary>
        /// Returns with no effect when the bed has no Cell. Otherwise the whole pipe network
        /// reachable through prePipes is detached first, and the bed is then collected with the
        /// FlowerbedLockFrame delay.
        /// </summary>
        public void Watering(int distance = 1)
        {
            Debug.Log("Watering");
            if (Cell == null)
            {
                return;
            }
            // Destroy Water Pipes
            List<ChipPipes> pipesList = GetFirstPipes();
            foreach (var pipes in pipesList)
            {
                RecusiveDestroyPipes(pipes, null);
            }
            Destroy(new CellDestroyParam(eCellDestroyType.Collect, Match3Config.FlowerbedLockFrame));
        }

        /// <summary>
        /// Needs Cell, since the search is anchored on Cell.Pos. Returns each distinct pipe that
        /// lies on the given side of one of the four cells next to the bed.
        /// </summary>
        public List<ChipPipes> GetFirstPipes()
        {
            List<ChipPipes> pipesList = new List<ChipPipes>();
            Position pos = Cell.Pos;
            Position[] nbsPosArray = null;
            int[] sideArray = null;
            // A bed two cells tall checks the cells left and right of its anchor cell for side 0,
            // and the two cells above those for side 2. A bed two cells wide checks above and
            // below its anchor cell, and the cells to the right of those, for sides 1 and 3.
            if (_height == 2)
            {
                nbsPosArray = new Position[] {
                            pos.Left,
                            pos.Right,
                            pos.Left.Up,
                            pos.Right.Up
                };

                sideArray = new int[] {
                    0,
                    0,
                    2,
                    2
                };
            }
            else if (_width == 2)
            {
                nbsPosArray = new Position[] {
                            pos.Up,
                            pos.Down,
                            pos.Up.Right,
                            pos.Down.Right
                };

                sideArray = new int[] {
                    1,
                    1,
                    3,
                    3
                };
            }
            // One of _height or _width must be 2; otherwise both arrays are still null at this
            // point. Two queries can return the same pipe, so repeats are dropped, and a null
            // result means that spot has no pipe.
            for (int i = 0; i < nbsPosArray.Length; i++)
            {
                ChipPipes pipes = LevelController.Inst.Level.ChessBoard.GetPipes(nbsPosArray[i], sideArray[i]);
                if (pipes != null && !pipesList.Contains(pipes))
                {
                    pipesList.Add(pipes);
                }
            }
            return pipesList;
        }

        /// <summary>
        /// Returns the corner records. Joints and water sources are appended to the caller's joint
        /// and waterSource lists. end is only checked for null: when it is set, each starting pipe
        /// also gets a joint at its half-step point, rotated 0 for an even side and 90 for an odd
        /// one. waterSource must not be null if any walk reaches a dead end.
        /// </summary>
        public List<JointData> GetAllCorner(List<JointData> joint, List<JointData> waterSource, List<Vector4> end)
        {
            List<JointData> corner = new List<JointData>();
            List<ChipPipes> pipesList = GetFirstPipes();

            if (end != null)
            {
                foreach (var pipes in pipesList)
                {
                    if (joint != null)
                    {
                        Vector4 position = GetJointPosition(pipes);
                        position.w = (pipes.Side % 2 == 0) ? 0 : 90;
                        JointData data = new JointData(pipes, null, position);
                        joint.Add(data);
                    }
                }
            }

            // The starting list is passed as the sibling list, so a walk never steps into another
            // starting pipe. Starting pipes already marked IsInitialized by an earlier walk are
            // skipped.
            foreach (var pipes in pipesList)
            {
                if (pipes.IsInitialized)
                {
                    continue;
                }
                RecursivePipes(pipes, null, pipesList, corner, joint, waterSource);
            }

            return corner;
        }

        /// <summary>
        /// Sorts curPipes by how many linked pipes are left after removing the pipe it came from
        /// and that pipe's siblings, and adds the matching JointData. It then marks curPipes as
        /// initialized and recurses into each remaining neighbour, passing the remaining list as
        /// the new sibling list.
        /// </summary>
        void RecursivePipes(ChipPipes curPipes, ChipPipes prePipes, List<ChipPipes> prePipesList, List<JointData> corner, List<JointData> joint, List<JointData> waterSource)
        {
            if (curPipes == null)
            {
                return;
            }

            List<ChipPipes> list = curPipes.GetLinkedPipes();
            // Removing prePipes stops the walk from turning back. Removing the siblings stops two
            // branches of the same fork from recording each other as neighbours.
            list.RemoveAll(item => item == prePipes || (prePipesList != null && prePipesList.Contains(item)));
            // A dead end that has no bed is a water source: its marker goes on the open corner and
            // is rotated along the pipe, and RecursiveFillPipes then floods from it. This branch
            // returns before IsInitialized is set. A dead end that does have a bed matches none of
            // these branches and is only marked.
            if (list.Count == 0 && curPipes.GetFlowerBed() == null)
            {
                Vector4 position = GetWaterSourcePosition(curPipes, prePipes);
                position.w = GetWaterSourceEuler(curPipes, prePipes);
                JointData data = new JointData(curPipes, position);
                waterSource.Add(data);
                // recursive end
                RecursiveFillPipes(curPipes, null, list);
                return;
            }
            else if (list.Count == 1)
            {
                // Corner
                if ((list[0].Side - curPipes.Side) % 2 != 0)
                {
                    if (corner != null)
                    {
                        Vector4 position = GetCornerPosition(curPipes, list[0]);
                        position.z = 2;
                        position.w = GetCornerEuler(curPipes, list[0]);
                        JointData data = new JointData(curPipes, list[0], position);
                        corner.Add(data);
                    }
                }
                // Joint
                else
                {
                    if (joint != null)
                    {
                        Vector4 position = GetJointPosition(curPipes, list[0]);
                        position.w = (curPipes.Side % 2 == 0) ? 0 : 90;
                        JointData data = new JointData(curPipes, list[0], position);
                        joint.Add(data);
                    }
                }
            }
            else if (list.Count == 2)
            {
                // reverse T
                if (corner != null)
                {
                    // Returns -1 when all three pipes are parallel. In that case no corner is
                    // drawn; instead a straight joint goes toward the neighbour that is not in the
                    // bed's anchor column (tall bed) or anchor row (wide bed).
                    int cornerEuler = GetCornerEuler(curPipes, list[0], list[1]);
                    if (cornerEuler != -1)
                    {
                        Vector4 position = GetCornerPosition(curPipes, list[0]);
                        // z = 3 marks three pipes meeting; the record holds curPipes and both
                        // neighbours.
                        position.z = 3;
                        position.w = GetCornerEuler(curPipes, list[0], list[1]);
                        JointData data = new JointData(curPipes, list[0], list[1], position);
                        corner.Add(data);
                    }
                    else
                    {
                        ChipPipes pipes = null;
                        foreach (var item in list)
                        {
                            // For a tall bed the neighbour in a different column is chosen, and
                            // for a wide bed the one in a different row. If neither applies, pipes
                            // stays null and no joint is added.
                            if (_height == 2)
                            {
                                if (item.Cell.Pos.X != Cell.Pos.X)
                                {
                                    pipes = item;
                                    break;
                                }
                            }
                            else if (_width == 2)
                            {
                                if (item.Cell.Pos.Y != Cell.Pos.Y)
                                {
                                    pipes = item;
                                    break;
                                }
                            }
                        }
                        if (joint != null && pipes != null)
                        {
                            Vector4 position = GetJointPosition(curPipes, pipes);
                            position.w = (curPipes.Side % 2 == 0) ? 0 : 90;
                            JointData data = new JointData(curPipes, pipes, position);
                            joint.Add(data);
                        }
                    }
                }
            }
            else if (list.Count == 3)
            {
                // T
                if (corner != null)
                {
                    Vector4 position = GetCornerPosition(curPipes, list[0]);
                    // z = 4 marks four pipes meeting. w stays 0, because a Vector2 converts to a
                    // Vector4 with z and w set to zero.
                    position.z = 4;
                    JointData data = new JointData(curPipes, list[0], list[1], list[2], position);
                    corner.Add(data);
                }
            }

            // Set after the record is added and before recursing. GetAllCorner reads this flag to
            // skip starting pipes that have already been walked.
            curPipes.IsInitialized = true;

            for (int i = 0; i < list.Count; i++)
            {
                var pipes = list[i];

                RecursivePipes(pipes, curPipes, list, corner, joint, waterSource);
            }
        }

        /// <summary>
        /// Calls Flow on curPipes and then spreads through every linked pipe except the one it came
        /// from. It stops at any pipe whose Grade is already above 0.
        /// </summary>
        void RecursiveFillPipes(ChipPipes curPipes, ChipPipes prePipes, List<ChipPipes> prePipesList)
        {
            if (curPipes == null)
            {
                return;
            }

            if (curPipes.Grade > 0)
            {
                return;
            }

            curPipes.Flow();

            List<ChipPipes> list = curPipes.GetLinkedPipes();
            for (int i = 0; i < list.Count; i++)
            {
                var pipes = list[i];
                if (pipes == prePipes)
                {
                    continue;
                }

                // recursive
                RecursiveFillPipes(pipes, curPipes, list);
            }
        }

        /// <summary>
        /// Depth-first walk over prePipes links that appends every pipe reached to list. At each
        /// step it skips the pipe's link to itself and the link straight back to the pipe it came
        /// from.
        /// </summary>
        void RecursiveFilledPipes(ChipPipes curPipes, ChipPipes prePipes, List<ChipPipes> list)
        {
            if (curPipes == null)
            {
                return;
            }

            if (curPipes == prePipes)
            {
                return;
            }

            list.Add(curPipes);

            for (int i = 0; i < curPipes.prePipes.Count; i++)
            {
                var pipes = curPipes.prePipes[i];

                if (pipes == curPipes || pipes == prePipes)
                {
                    continue;
                }

                // recursive
                RecursiveFilledPipes(pipes, curPipes, list);
            }
        }

        /// <summary>
        /// Walks the same links as RecursiveFilledPipes, but each pipe it reaches removes this bed
        /// from its flowerbeds and is taken out of the board's PipesSet.
        /// </summary>
        void RecusiveDestroyPipes(ChipPipes curPipes, ChipPipes prePipes)
        {
            if (curPipes == null)
            {
                return;
            }

            curPipes.flowerbeds.Remove(this);
            LevelController.Inst.Level.ChessBoard.PipesSet.Remove(curPipes);

            for (int i = 0; i < curPipes.prePipes.Count; i++)
            {
                var pipes = curPipes.prePipes[i];

                if (pipes == curPipes || pipes == prePipes)
                {
                    continue;
                }

                // recursive
                RecusiveDestroyPipes(pipes, curPipes);
            }
        }

        /// <summary>
        /// Gives the rotation in degrees (0, 90, 180 or 270) for an L-corner, based on curPipes's
        /// side and where nextPipes lies. For example, with curPipes on side 0, a nextPipes one row
        /// higher and one column left gives 0, and one in the same row to the right gives 180. When
        /// the two share a column (sides 0 and 2) or a row (sides 1 and 3), the side of nextPipes
        /// decides. An unknown side gives 0.
        /// </summary>
        int GetCornerEuler(ChipPipes curPipes, ChipPipes nextPipes)
        {
            Position curPos = curPipes.Cell.Pos;
            Position nextPos = nextPipes.Cell.Pos;
            switch (curPipes.Side)
            {
                case 0:
                    if (nextPos.Y > curPos.Y)
                    {
                        if (nextPos.X < curPos.X)
                        {
                            return 0;
                        }
                        else if (nextPos.X > curPos.X)
                        {
                            return 90;
                        }
                        else
                        {
                            return (nextPipes.Side == 3) ? 0 : 90;
                        }
                    }
                    else if (nextPos.X < curPos.X)
                    {
                        return 270;
                    }
                    else if (nextPos.X > curPos.X)
                    {
                        return 180;
                    }
                    else
                    {
                        return (nextPipes.Side == 3) ? 270 : 180;
                    }
                case 1:
                    if (nextPos.X > curPos.X)
                    {
                        if (nextPos.Y > curPos.Y)
                        {
                            return 270;
                        }
                        else if (nextPos.Y < curPos.Y)
                        {
                            return 0;
                        }
                        else
                        {
                            return (nextPipes.Side == 0) ? 270 : 0;
                        }
                    }
                    else if (nextPos.Y > curPos.Y)
                    {
                        return 180;
                    }
                    else if (nextPos.Y < curPos.Y)
                    {
                        return 90;
                    }
                    else
                    {
                        return (nextPipes.Side == 0) ? 180 : 90;
                    }
                case 2:
                    if (nextPos.Y < curPos.Y)
                    {
                        if (nextPos.X < curPos.X)
                        {
                            return 270;
                        }
                        else if (nextPos.X > curPos.X)
                        {
                            return 180;
                        }
                        else
                        {
                            return (nextPipes.Side == 3) ? 270 : 180;
                        }
                    }
                    else if (nextPos.X < curPos.X)
                    {
                        return 0;
                    }
                    else if (nextPos.X > curPos.X)
                    {
                        return 90;
                    }
                    else
                    {
                        return (nextPipes.Side == 3) ? 0 : 90;
                    }
                case 3:
                    if (nextPos.X < curPos.X)
                    {
                        if (nextPos.Y > curPos.Y)
                        {
                            return 180;
                        }
                        else if (nextPos.Y < curPos.Y)
                        {
                            return 90;
                        }
                        else
                        {
                            return (nextPipes.Side == 0) ? 180 : 90;
                        }
                    }
                    else if (nextPos.Y > curPos.Y)
                    {
                        return 270;
                    }
                    else if (nextPos.Y < curPos.Y)
                    {
                        return 0;
                    }
                    else
                    {
                        return (nextPipes.Side == 0) ? 270 : 0;
                    }
                default:
                    return 0;
            }
        }

        /// <summary>
        /// Gives the rotation for three pipes that meet, by counting even (horizontal) sides. With
        /// exactly one even side, that pipe gives 90 if its cell's PipesRight is one of the three,
        /// and -90 otherwise. With exactly two, the single odd-side pipe gives 180 if its cell's
        /// PipesUp is among them, and 0 otherwise. With 0 or 3 even sides all three pipes are
        /// parallel, and -1 tells RecursivePipes there is no corner.
        /// </summary>
        int GetCornerEuler(ChipPipes curPipes, ChipPipes nextPipes1, ChipPipes nextPipes2)
        {
            int num = 0;
            ChipPipes[] pipesArr = new ChipPipes[] { curPipes, nextPipes1, nextPipes2 };
            foreach (var pipes in pipesArr)
            {
                if (pipes.Side % 2 == 0)
                {
                    num++;
                }
            }

            if (num == 1)
            {
                foreach (var pipes in pipesArr)
                {
                    if (pipes.Side % 2 == 0)
                    {
                        foreach (var item in pipesArr)
                        {
                            if ((pipes.Cell as Cell).PipesRight == item)
                            {
                                return 90;
                            }
                        }
                        return -90;
                    }
                }
            }
            else if (num == 2)
            {
                foreach (var pipes in pipesArr)
                {
                    if (pipes.Side % 2 != 0)
                    {
                        foreach (var item in pipesArr)
                        {
                            if ((pipes.Cell as Cell).PipesUp == item)
                            {
                                return 180;
                            }
                        }
                        return 0;
                    }
                }
            }

            return -1;
        }


        /// <summary>
        /// Gives the corner of curPipes's cell on its own edge that lies toward nextPipes: top
        /// corners for side 0, bottom for side 2, right for side 1 and left for side 3. A column or
        /// row difference picks between the two corners, and when there is none, the side of
        /// nextPipes decides. An unknown side gives (0, 0).
        /// </summary>
        Vector2 GetCornerPosition(ChipPipes curPipes, ChipPipes nextPipes)
        {
            Position CurPos = curPipes.Cell.Pos;
            Position nextPos = nextPipes.Cell.Pos;
            switch (curPipes.Side)
            {
                case 0:
                    if (nextPos.X < CurPos.X)
                    {
                        return CurPos.UpLeftCorner;
                    }
                    else if (nextPos.X > CurPos.X)
                    {
                        return CurPos.UpRightCorner;
                    }
                    else
                    {
                        return nextPipes.Side == 1 ? CurPos.UpRightCorner : CurPos.UpLeftCorner;
                    }
                case 2:
                    if (nextPos.X < CurPos.X)
                    {
                        return CurPos.DownLeftCorner;
                    }
                    else if (nextPos.X > CurPos.X)
                    {
                        return CurPos.DownRightCorner;
                    }
                    else
                    {
                        return nextPipes.Side == 1 ? CurPos.DownRightCorner : CurPos.DownLeftCorner;
                    }
                case 1:
                    if (nextPos.Y < CurPos.Y)
                    {
                        return CurPos.DownRightCorner;
                    }
                    else if (nextPos.Y > CurPos.Y)
                    {
                        return CurPos.UpRightCorner;
                    }
                    else
                    {
                        return nextPipes.Side == 0 ? CurPos.UpRightCorner : CurPos.DownRightCorner;
                    }
                case 3:
                    if (nextPos.Y < CurPos.Y)
                    {
                        return CurPos.DownLeftCorner;
                    }
                    else if (nextPos.Y > CurPos.Y)
                    {
                        return CurPos.UpLeftCorner;
                    }
                    else
                    {
                        return nextPipes.Side == 0 ? CurPos.UpLeftCorner : CurPos.DownLeftCorner;
                    }
                default:
                    return new Vector2();
            }
        }

        /// <summary>
        /// Starts at the midpoint of the two cells. Parallel pipes on the same side are then moved
        /// half a cell onto that edge. For example, cells (2,3) and (3,3), both on side 0, have
        /// midpoint (2.5,3), which moves to (2.5,3.5). Perpendicular pipes keep the midpoint.
        /// </summary>
        Vector2 GetJointPosition(ChipPipes curPipes, ChipPipes nextPipes)
        {
            Position curPos = curPipes.Cell.Pos;
            Position nextPos = nextPipes.Cell.Pos;

            Vector2 jointPos = curPos + (nextPos - curPos) * 0.5f;
            if (curPipes.Side == nextPipes.Side)
            {
                switch (curPipes.Side)
                {
                    case 0:
                        jointPos.y += 0.5f;
                        break;
                    case 2:
                        jointPos.y -= 0.5f;
                        break;
                    case 1:
                        jointPos.x += 0.5f;
                        break;
                    case 3:
                        jointPos.x -= 0.5f;
                        break;
                }
            }
            return jointPos;
        }

        /// <summary>
        /// Gives the point half a step along curPipes's Direction from its Point. GetAllCorner uses
        /// it for the joint at each starting pipe.
        /// </summary>
        Vector2 GetJointPosition(ChipPipes curPipes)
        {
            Vector2 jointPos = curPipes.Point;
            jointPos += curPipes.Direction * 0.5f;
            return jointPos;
        }

        /// <summary>
        /// Gives the corner at the end of curPipes that faces away from prePipes. For example, on
        /// side 0 with prePipes to the right (offset.X &lt; 0) it returns UpLeftCorner. With no
        /// prePipes the pipe is compared with itself, the offset is zero and its own side decides:
        /// side 0 gives UpRightCorner and side 3 gives UpLeftCorner.
        /// </summary>
        Vector2 GetWaterSourcePosition(ChipPipes curPipes, ChipPipes prePipes)
        {
            Position curPos = curPipes.Cell.Pos;
            if (prePipes == null)
            {
                prePipes = curPipes;
            }
            Position prePos = prePipes.Cell.Pos;

            Position offset = curPos - prePos;

            switch (curPipes.Side)
            {
                case 0:
                    if (offset.X < 0)
                    {
                        return curPos.UpLeftCorner;
                    }
                    else if (offset.X > 0)
                    {
                        return curPos.UpRightCorner;
                    }
                    else
                    {
                        return prePipes.Side == 1 ? curPos.UpLeftCorner : curPos.UpRightCorner;
                    }
                case 2:
                    if (offset.X < 0)
                    {
                        return curPos.DownLeftCorner;
                    }
                    else if (offset.X > 0)
                    {
                        return curPos.DownRightCorner;
                    }
                    else
                    {
                        return prePipes.Side == 1 ? curPos.DownLeftCorner : curPos.DownRightCorner;
                    }
                case 1:
                    if (offset.Y < 0)
                    {
                        return curPos.DownRightCorner;
                    }
                    else if (offset.Y > 0)
                    {
                        return curPos.UpRightCorner;
                    }
                    else
                    {
                        return prePipes.Side == 0 ? curPos.DownRightCorner : curPos.UpRightCorner;
                    }
                case 3:
                    if (offset.Y < 0)
                    {
                        return curPos.DownLeftCorner;
                    }
                    else if (offset.Y > 0)
                    {
                        return curPos.UpLeftCorner;
                    }
                    else
                    {
                        return prePipes.Side == 0 ? curPos.DownLeftCorner : curPos.UpLeftCorner;
                    }
                default:
                    return Vector2.zero;
            }
        }

        /// <summary>
        /// Horizontal pipes (sides 0 and 2) give 90 when prePipes lies to the right and -90 when it
        /// lies to the left. Vertical pipes (sides 1 and 3) give 180 when prePipes is above and 0
        /// when it is below. A pipe with no prePipes gives -90 on sides 0 and 2, and 0 on sides 1
        /// and 3.
        /// </summary>
        int GetWaterSourceEuler(ChipPipes curPipes, ChipPipes prePipes)
        {
            if (prePipes == null)
            {
                prePipes = curPipes;
            }

            Position curPos = curPipes.Cell.Pos;
            Position prePos = prePipes.Cell.Pos;

            Position offset = curPos - prePos;

            switch (curPipes.Side)
            {
                case 0:
                case 2:
                    if (offset.X < 0)
                    {
                        return 90;
                    }
                    else if (offset.X > 0)
                    {
                        return -90;
                    }
                    else
                    {
                        return prePipes.Side == 1 ? 90 : -90;
                    }
                case 1:
                case 3:
                    if (offset.Y < 0)
                    {
                        return 180;
                    }
                    else if (offset.Y > 0)
                    {
                        return 0;
                    }
                    else
                    {
                        return prePipes.Side == 0 ? 180 : 0;
                    }
                default:
                    return 0;
            }
        }
    }

    /// <summary>
    /// A drawing record. pipesList holds the pipes involved. In position, x and y are the board
    /// point; z is the number of pipes meeting at a corner (2, 3 or 4), and 0 for joints and water
    /// sources; w is the rotation in degrees.
    /// </summary>
    public struct JointData
    {
        public List<ChipPipes> pipesList;
        public Vector4 position;

        public JointData(ChipPipes pipes1, Vector4 position)
        {
            this.pipesList = new List<ChipPipes>(1) { pipes1 };
            this.position = position;
        }

        public JointData(ChipPipes pipes1, ChipPipes pipes2, Vector4 position)
        {
            this.pipesList = new List<ChipPipes>(2) { pipes1, pipes2 };
            this.position = position;
        }

        public JointData(ChipPipes pipes1, ChipPipes pipes2, ChipPipes pipes3, Vector4 position)
        {
            this.pipesList = new List<ChipPipes>(3) { pipes1, pipes2, pipes3 };
            this.position = position;
        }

        public JointData(ChipPipes pipes1, ChipPipes pipes2, ChipPipes pipes3, ChipPipes pipes4, Vector4 position)
        {
            this.pipesList = new List<ChipPipes>(4) { pipes1, pipes2, pipes3, pipes4 };
            this.position = position;
        }

        /// <summary>
        /// Stores the caller's list itself, not a copy, so later changes to that list show up here.
        /// </summary>
        public JointData(List<ChipPipes> pipesList, Vector4 position)
        {
            this.pipesList = pipesList;
            this.position = position;
        }


    }
}
