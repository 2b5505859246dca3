/*
 * Models a pipe that sits on one of the four edges of a board cell and carries water through
 * connected pipes to flowerbeds. Building a pipe registers it in the board's shared PipesSet. Each
 * hit goes through Destroy and OnDamage to Stream, which finds the pipes sharing this pipe's
 * endpoints with GetLinkedPipes. Stream then calls Flow again along the already-filled pipes
 * behind any filled neighbour via RecusivePrePipes. It also schedules delayed RecusiveNextPipes
 * calls that spread water outward one hop per PipesWaterFlowFrame, marking each reached broken
 * pipe as flowing and watering the flowerbed beside it. A water source starts flowing as soon as
 * it breaks; other pipes start only when a linked pipe is already filled or no pipe links to them.
 */
using UnityEngine;
using System.Collections.Generic;
using IxneLix.Common.Config;
using System;
using System.Linq;

namespace IxneLix.Common.Game
{
    public class ChipPipes : ChipBase
    {
        // 前一个管道列表
        public List<ChipPipes> prePipes = new List<ChipPipes>(3);
        public List<ChipFlowerbed> flowerbeds = new List<ChipFlowerbed>();
        public List<ChipFlowerbed> PersistentFlowerbeds = new List<ChipFlowerbed>();
        public Vector2 Direction;
        /// <summary>
        /// Stays null until SetAsWaterSource sets it to true; IsWaterSource reads null as false.
        /// </summary>
        private Nullable<bool> isWaterSourceCache = null;

        public ChipPipes(PBChip data, int grade) : base(data, grade)
        {
            // Lazily creates the board's PipesSet for the first pipe built, then adds this pipe,
            // so the level's ChessBoard must exist before any pipe is constructed.
            if (LevelController.Inst.Level.ChessBoard.PipesSet == null)
            {
                LevelController.Inst.Level.ChessBoard.PipesSet = new PipesSet();
            }
            LevelController.Inst.Level.ChessBoard.PipesSet.Add(this);
        }

        /// <summary>
        /// Edge of the cell the pipe lies on: 0 top, 1 right, 2 bottom, 3 left, as Offset and the
        /// case comments in GetLinkedPipes show. Any other value gives a zero Offset and matches no
        /// case in the neighbour lookups.
        /// </summary>
        public int Side { get; set; }
        /// <summary>
        /// Only Flow sets this, and nothing in this class resets it, so a pipe stays filled once
        /// water has reached it.
        /// </summary>
        public bool Filled { get; private set; }
        /// <summary>
        /// True for PipesWaterFlowFrame frames after each Flow call, then cleared by the delayed
        /// action Flow registers.
        /// </summary>
        public bool Flowing { get; private set; }
        public int Euler
        {
            get
            {
                // Horizontal edges (sides 0 and 2) map to 0 and vertical edges (sides 1 and 3) map
                // to 90.
                return Side == 0 || Side == 2 ? 0 : 90;
            }
        }
        public Vector2 Offset
        {
            get
            {
                switch (Side)
                {
                    case 0:
                        return Vector2.up * (0.5f);
                    case 1:
                        return Vector2.right * (0.5f);
                    case 2:
                        return Vector2.down * (0.5f);
                    case 3:
                        return Vector2.left * (0.5f);
                    default:
                        return Vector2.zero;
                }
            }
        }

        public Vector2 Point
        {
            get
            {
                // Midpoint of the pipe's edge in board units. For example, a Side 1 pipe on the
                // cell at (3, 4) gives (3, 4) + (0.5, 0) = (3.5, 4).
                return Cell.Pos + Offset;
            }
        }

        public bool IsInitialized { get; set; }

        // 是否为水龙头
        public bool IsWaterSource
        {
            get
            {   if (isWaterSourceCache == null)
                    return false;
                return (bool)isWaterSourceCache;
            }
        }

        // 是否为花坛
        public bool IsFlowerbed
        {
            get
            {
                // Recomputed from the board on every read. A pipe counts as an end when no pipe
                // touches its endpoints, or when exactly one does and this pipe has at least one
                // entry in prePipes.
                List<ChipPipes> linkedPipes = GetLinkedPipes();
                if (linkedPipes.Count == 0)
                    return true;
                if (linkedPipes.Count == 1 && prePipes.Count > 0)
                    return true;
                return false;
            }
        }

        // 是否已破损
        public bool IsBreak
        {
            get
            {
                // Grade 0 is also the point at which OnDamage sets Destroyed.
                return Grade == 0;
            }
        }

        /// <summary>
        /// Returns true when this hit must be ignored. The first check refuses a pipe already
        /// damaged by the same trigger chain, unless the chain's one-time bypass is set or its last
        /// trigger was a kite fly. The other checks read single-element arrays from the base class
        /// that hold the step or frame protection lasts until; each check applies only when its
        /// _use flag is set.
        /// </summary>
        public override bool DamageProtectedFor(ICell cell, BonusTriggerList triggerList = null, bool forKiteFly = false)
        {
            if (triggerList != null
                && !triggerList.IngoreDestroyProtectOnce
                && triggerList.LastTriggerType != eBonusTriggerType.KiteFly
                && triggerList.SourceList.HasDamagedChip(this))
            {
                return true;
            }

            int currentFrame = FrameSchedule.Inst.FrameCount;
            // Blocks further hits within the same step: if the pipe was damaged with 12 steps
            // left, hits are ignored until LeftSteps drops to 11.
            if (_useStepDamageProtect)
            {
                int curStep = (int)LevelController.Inst.Level.LevelGoal.LeftSteps;
                if (_lastDestroyStep[0, 0] == curStep)
                {
                    return true;
                }
            }

            // Blocks hits while the current frame is before the end frame that Destroy stored
            // (damage frame plus ChipGenerateProtectFrame).
            if (_useGenerateDamageProtect && currentFrame < _generateProtectEndFrame[0, 0])
            {
                return true;
            }

            // Same frame window, but its length comes from ChipDamageProtectFrame.
            if (_useGlobalDamageProtect && currentFrame < _damageProtectEndFrame[0, 0])
            {
                return true;
            }

            return false;
        }

        // 水管特殊逻辑要重写 Destroy 函数
        public override int Destroy(ICellDestroyParam param, BonusTriggerList triggerList = null, ICell fromCell = null)
        {
            // Once destroyed, further hits change nothing and score 0.
            if (Destroyed)
                return 0;

            // Protection is judged against the source cell when one is given, otherwise against
            // the pipe's own cell; with neither, the hit is dropped.
            ICell cell = fromCell == null ? Cell : fromCell;
            if (cell == null)
            {
                return 0;
            }
            // Only protected destroys check and then renew the protection windows. Unprotected
            // ones go straight to OnDamage and leave the stored step and frames as they were.
            if (param.ChipDestroyProtect)
            {
                if (DamageProtectedFor(cell, triggerList, false))
                {
                    return 0;
                }

                if (triggerList != null)
                {
                    // Clears the one-time bypass and records this pipe in the chain's source list,
                    // so DamageProtectedFor refuses the next hit from the same chain.
                    triggerList.IngoreDestroyProtectOnce = false;
                    triggerList.SourceList.AddDamagedChip(this);
                }
                //管理当前步数。
                int currentFrame = FrameSchedule.Inst.FrameCount;
                if (_useStepDamageProtect)
                {
                    _lastDestroyStep[0, 0] = (int)LevelController.Inst.Level.LevelGoal.LeftSteps;
                }


                //管理地格刚刚生成的帧数。
                if (_useGenerateDamageProtect)
                {
                    // For example, damage at frame 100 with ChipGenerateProtectFrame 5 blocks hits
                    // through frame 104, since the check is currentFrame < 105.
                    _generateProtectEndFrame[0, 0] = currentFrame + Match3Config.ChipGenerateProtectFrame;
                }

                if (_useGlobalDamageProtect)
                {
                    _damageProtectEndFrame[0, 0] = currentFrame + Match3Config.ChipDamageProtectFrame;
                }
            }
            // This class's OnDamage always returns 0, so the only score is the DestroyChipScores
            // entry added when the hit breaks the pipe. A chip_id missing from that table leaves
            // destroyScore at 0 through TryGetValue.
            int score = OnDamage(param, triggerList, fromCell);
            if (Destroyed)
            {
                int destroyScore;
                Match3Config.DestroyChipScores.TryGetValue(Data.chip_id, out destroyScore);
                score += destroyScore;
            }
            return score;
        }

        protected override int OnDamage(ICellDestroyParam param, BonusTriggerList triggerList = null, ICell fromCell = null)
        {
            // A pipe already at grade 0 ignores further damage, which keeps Grade from going
            // negative.
            if (Grade == 0)
            {
                return 0;
            }
            // Each hit removes one grade, so a grade 2 pipe needs two hits before it is destroyed.
            Grade--;
            if (Grade == 0)
            {
                Destroyed = true;
            }
            // Stream runs on every hit, not only the breaking one. Water passes through this pipe
            // only once its grade is 0, but filled neighbours are sent through Flow again either
            // way.
            Stream(this);
            if (Destroyed && Cell != null)
            {
                ((Cell)Cell).OnWallDestroyed(this, Side);
            }
            // Raised on every hit, whether or not the pipe broke.
            CellLogicDelegate.Inst.RaisePipesDamage(this);
            return 0;
        }


        /// <summary>
        /// Looks for a two-cell flowerbed lying along the pipe's edge line, on either side of the
        /// pipe. For each side it takes the pair of cells straddling that line (for Side 0: left
        /// and left-up, then right and right-up). It returns the first CT_Case1x2 or CT_Case2x1
        /// chip that occupies both cells of a pair, or null when no pair qualifies or the shared
        /// chip is not a ChipFlowerbed.
        /// </summary>
        private ChipFlowerbed GetFlowerBed(ChipPipes pipes)
        {
            Position pos = pipes.Cell.Pos;
            Position[,] aroundPos = new Position[2, 2];
            
            switch (pipes.Side)
            {
                case 0:
                    aroundPos[0, 0] = pos.Left;
                    aroundPos[0, 1] = pos.Left.Up;
                    aroundPos[1, 0] = pos.Right;
                    aroundPos[1, 1] = pos.Right.Up;
                    break;
                case 1:
                    aroundPos[0, 0] = pos.Up;
                    aroundPos[0, 1] = pos.Up.Right;
                    aroundPos[1, 0] = pos.Down;
                    aroundPos[1, 1] = pos.Down.Right;
                    break;
                case 2:
                    aroundPos[0, 0] = pos.Left;
                    aroundPos[0, 1] = pos.Left.Down;
                    aroundPos[1, 0] = pos.Right;
                    aroundPos[1, 1] = pos.Right.Down;
                    break;
                case 3:
                    aroundPos[0, 0] = pos.Up;
                    aroundPos[0, 1] = pos.Up.Left;
                    aroundPos[1, 0] = pos.Down;
                    aroundPos[1, 1] = pos.Down.Left;
                    break;
            }
            for (int i = 0; i < aroundPos.GetLength(0); i++)
            {
                Cell cell1 = LevelController.Inst.Level.ChessBoard.GetCell(aroundPos[i, 0]);
                Cell cell2 = LevelController.Inst.Level.ChessBoard.GetCell(aroundPos[i, 1]);
                if (cell1 != null && cell2 != null)
                {
                    ICellChip chip1 = cell1.GetChip(EChipType.CT_Case1x2);
                    if (chip1 != null && chip1 == cell2.GetChip(chip1.ChipType))
                    {
                        return chip1 as ChipFlowerbed;
                    }
                    chip1 = cell1.GetChip(EChipType.CT_Case2x1);
                    if (chip1 != null && chip1 == cell2.GetChip(chip1.ChipType))
                    {
                        return chip1 as ChipFlowerbed;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Collects the pipes sharing an endpoint with the given one. For a horizontal edge (Side 0
        /// or 2) it reads six cells: the two cells the edge separates and the cells to their left
        /// and right. Vertical edges (Side 1 or 3) use the same layout rotated. The pipe itself is
        /// never added, because its own cell only contributes its two perpendicular pipes.
        /// </summary>
        private List<ChipPipes> GetLinkedPipes(ChipPipes pipes)
        {
            List<ChipPipes> linkedPipes = new List<ChipPipes>();
            ICell cell = pipes.Cell;
            Position pos = cell.Pos;
            switch (pipes.Side)
            {
                case 0:  // 上方
                    // 下
                    {
                        ICell bottomCell = cell;
                        ICell topCell = LevelController.Inst.Level.ChessBoard.GetCell(pos.Up);
                        ICell leftBottomCell = LevelController.Inst.Level.ChessBoard.GetCell(pos.Left);
                        ICell leftTopCell = LevelController.Inst.Level.ChessBoard.GetCell(pos.Left.Up);
                        ICell rightBottomCell = LevelController.Inst.Level.ChessBoard.GetCell(pos.Right);
                        ICell rightTopCell = LevelController.Inst.Level.ChessBoard.GetCell(pos.Right.Up);
                        AddHorizonToList(linkedPipes, bottomCell, topCell, leftBottomCell, leftTopCell, rightBottomCell, rightTopCell);
                    }
                    break;
                case 1:  // 右方
                    // 左
                    {
                        ICell leftCell = cell;
                        ICell rightCell = LevelController.Inst.Level.ChessBoard.GetCell(pos.Right);
                        ICell leftBottomCell = LevelController.Inst.Level.ChessBoard.GetCell(pos.Down);
                        ICell rightBottomCell = LevelController.Inst.Level.ChessBoard.GetCell(pos.Down.Right);
                        ICell leftTopCell = LevelController.Inst.Level.ChessBoard.GetCell(pos.Up);
                        ICell rightTopCell = LevelController.Inst.Level.ChessBoard.GetCell(pos.Up.Right);
                        AddVerticalToList(linkedPipes, leftCell, rightCell, leftBottomCell, rightBottomCell, leftTopCell, rightTopCell);
                    }
                    break;
                case 2: // 下方
                    {
                        ICell bottomCell = LevelController.Inst.Level.ChessBoard.GetCell(pos.Down);
                        ICell topCell = cell;
                        ICell leftBottomCell = LevelController.Inst.Level.ChessBoard.GetCell(pos.Left.Down);
                        ICell leftTopCell = LevelController.Inst.Level.ChessBoard.GetCell(pos.Left);
                        ICell rightBottomCell = LevelController.Inst.Level.ChessBoard.GetCell(pos.Right.Down);
                        ICell rightTopCell = LevelController.Inst.Level.ChessBoard.GetCell(pos.Right);
                        AddHorizonToList(linkedPipes, bottomCell, topCell, leftBottomCell, leftTopCell, rightBottomCell, rightTopCell);
                    }
                    break;
                case 3://左方
                    {
                        ICell leftCell = LevelController.Inst.Level.ChessBoard.GetCell(pos.Left);
                        ICell rightCell = cell;
                        ICell leftBottomCell = LevelController.Inst.Level.ChessBoard.GetCell(pos.Down.Left);
                        ICell leftTopCell = LevelController.Inst.Level.ChessBoard.GetCell(pos.Down);
                        ICell rightBottomCell = LevelController.Inst.Level.ChessBoard.GetCell(pos.Up.Left);
                        ICell rightTopCell = LevelController.Inst.Level.ChessBoard.GetCell(pos.Up);
                        AddVerticalToList(linkedPipes, leftCell, rightCell, leftBottomCell, leftTopCell, rightBottomCell, rightTopCell);
                    }
                    break;
            }
            // Cells without a pipe on a requested side contribute null slots, so the result may be
            // empty but never holds null.
            linkedPipes.RemoveAll(x => x == null);
            return linkedPipes;
        }
        // 没有pre, next PIPES 之分
        private void AddHorizonToList(List<ChipPipes> list, ICell downCell, ICell upCell, ICell leftDownCell, ICell leftUpCell, ICell rightDownCell, ICell rightUpCell)
        {
            if (downCell != null)
            {
                list.Add(((Cell)downCell).PipesRight);
                list.Add(((Cell)downCell).PipesLeft);
            }

            if (upCell != null)
            {
                list.Add(((Cell)upCell).PipesRight);
                list.Add(((Cell)upCell).PipesLeft);
            }

            if (leftDownCell != null)
            {
                list.Add(((Cell)leftDownCell).PipesRight);
                list.Add(((Cell)leftDownCell).PipesUp);
            }

            if (leftUpCell != null)
            {
                list.Add(((Cell)leftUpCell).PipesRight);
                list.Add(((Cell)leftUpCell).PipesDown);
            }

            if (rightDownCell != null)
            {
                list.Add(((Cell)rightDownCell).PipesLeft);
                list.Add(((Cell)rightDownCell).PipesUp);
            }

            if (rightUpCell != null)
            {
                list.Add(((Cell)rightUpCell).PipesLeft);
                list.Add(((Cell)rightUpCell).PipesDown);
            }
        }

        /// <summary>
        /// Vertical-edge counterpart of AddHorizonToList: adds the horizontal pipes of the two
        /// cells the edge separates, plus the pipes from the cells above and below that meet the
        /// edge's ends or continue its line.
        /// </summary>
        private void AddVerticalToList(List<ChipPipes> list, ICell leftCell, ICell rightCell, ICell leftDownCell, ICell rightDownCell, ICell leftUpCell, ICell rightUpCell)
        {
            if (leftCell != null)
            {
                list.Add(((Cell)leftCell).PipesUp);
                list.Add(((Cell)leftCell).PipesDown);
            }

            if (rightCell != null)
            {
                list.Add(((Cell)rightCell).PipesUp);
                list.Add(((Cell)rightCell).PipesDown);
            }

            if (leftDownCell != null)
            {
                list.Add(((Cell)leftDownCell).PipesUp);
                list.Add(((Cell)leftDownCell).PipesRight);
            }

            if (rightDownCell != null)
            {
                list.Add(((Cell)rightDownCell).PipesUp);
                list.Add(((Cell)rightDownCell).PipesLeft);
            }

            if (leftUpCell != null)
            {
                list.Add(((Cell)leftUpCell).PipesDown);
                list.Add(((Cell)leftUpCell).PipesRight);
            }

            if (rightUpCell != null)
            {
                list.Add(((Cell)rightUpCell).PipesLeft);
                list.Add(((Cell)rightUpCell).PipesDown);
            }
        }

        private void Stream(ChipPipes pipes)
        {
            ChipFlowerbed flowerBeds = GetFlowerBed(pipes);
            List<ChipPipes> pipesLink = GetLinkedPipes(pipes);
            // Pipes that must not get a delayed RecusiveNextPipes call at the end, either because
            // they already handed water on here or because they are the filled neighbours the
            // water came from.
            List<ChipPipes> ignoreNextPipes = new List<ChipPipes>();
            // A source needs no filled neighbour and starts flowing as soon as it breaks.
            if (IsWaterSource)
            {
                if (Grade <= 0)
                {
                    Flow();
                }
            }
            else if (pipesLink.Count == 0)
            {
                // An isolated pipe flows once broken and, when filled, waters its flowerbed one
                // flow interval later. Adding itself to ignoreNextPipes stops the final loop from
                // also scheduling it.
                if (Grade <= 0)
                {
                    Flow();
                }
                if (Filled && flowerBeds != null)
                {
                    FrameSchedule.Inst.RegisterDelayAction(eFrameActionPriority.Other, () =>
                    {
                        flowerBeds.Watering(1);
                    }, Match3Config.PipesWaterFlowFrame);
                    ignoreNextPipes.Add(pipes);
                }
            }
            else
            {
                // Each filled neighbour lets a broken pipe flow and re-flows the filled network
                // behind that neighbour. It waters this pipe's flowerbed at most once, immediately
                // rather than delayed.
                foreach (ChipPipes t in pipesLink)
                {
                    if (t.Filled)
                    {
                        if (Grade <= 0)
                        {
                            Flow();
                        }
                        // Passing this pipe as the previous pipe keeps the walk from coming
                        // straight back through it.
                        RecusivePrePipes(t, pipes, null);
                        if (Filled && flowerBeds != null && !ignoreNextPipes.Contains(pipes))
                        {
                            flowerBeds.Watering(1);
                            ignoreNextPipes.Add(pipes);
                        }
                        // The filled neighbour is the upstream side, so it is not sent water
                        // again.
                        ignoreNextPipes.Add(t);
                    }
                }
            }
            // Once filled, this pipe and every linked pipe not excluded above get
            // RecusiveNextPipes one flow interval later. They all share pipesLink as the visited
            // list, so no branch re-enters another branch's starting pipe.
            if (Filled)
            {
                pipesLink.Add(pipes);
                foreach (ChipPipes item in pipesLink)
                {
                    if (!ignoreNextPipes.Contains(item))
                    {
                        FrameSchedule.Inst.RegisterDelayAction(eFrameActionPriority.Other, () =>
                        {
                            RecusiveNextPipes(item, pipes, pipesLink, 1);
                        }, Match3Config.PipesWaterFlowFrame);
                    }
                }
            }
        }
        
        /// <summary>
        /// Synchronous depth-first walk over filled pipes that calls Flow on each one to replay the
        /// flowing state. It stops at unfilled pipes, skips the pipe it came from, and avoids
        /// cycles through the shared list.
        /// </summary>
        private void RecusivePrePipes(ChipPipes curPipes, ChipPipes prePipes, List<ChipPipes> prePipesList)
        {
            if (curPipes == null) 
                return;
            if (!curPipes.Filled)
                return;
            // The first call passes null and gets a fresh list, which the whole recursion then
            // shares.
            if (prePipesList == null)
                prePipesList = new List<ChipPipes>();
            if (prePipesList.Contains(curPipes))
                return;
            prePipesList.Add(curPipes);
            curPipes.Flow();
            var pipesLink = GetLinkedPipes(curPipes);
            foreach (ChipPipes item in pipesLink) 
            {
                if (item == prePipes)
                    continue;
                if (prePipesList.Contains(item))
                    continue;
                RecusivePrePipes(item, curPipes, prePipesList);
            }
        }

        /// <summary>
        /// Spreads water one hop per PipesWaterFlowFrame. It marks a broken pipe as flowing,
        /// schedules watering of its flowerbed, then schedules itself for each linked pipe not yet
        /// visited.
        /// </summary>
        private void RecusiveNextPipes(ChipPipes curPipes, ChipPipes prePipes, List<ChipPipes> prePipesList, int distance)
        {
            if (curPipes == null)
            {
                return;
            }
            // An intact pipe (grade above 0) stops the water, so only broken pipes carry it on.
            if (curPipes.Grade > 0)
            {
                return;
            }
            curPipes.Flow();
            var flowerBeds = GetFlowerBed(curPipes);
            if (flowerBeds != null)
            {
                FrameSchedule.Inst.RegisterDelayAction(eFrameActionPriority.Other, () =>
                {
                    flowerBeds.Watering(1);
                }, Match3Config.PipesWaterFlowFrame);
            }
            var pipesLink = GetLinkedPipes(curPipes);
            // Reusing the caller's list gives all delayed branches of one Stream call a single
            // visited set.
            var visited = prePipesList != null ? prePipesList : new List<ChipPipes>();
            foreach (var item in pipesLink)
            {
                if (item == prePipes)
                    continue;
                if (visited.Contains(item))
                    continue;
                // Marked before its delayed call runs, so two branches reaching the same pipe in
                // one interval schedule it only once.
                visited.Add(item);
                FrameSchedule.Inst.RegisterDelayAction(eFrameActionPriority.Other, () =>
                {
                    RecusiveNextPipes(item, curPipes, visited, ++distance);
                }, Match3Config.PipesWaterFlowFrame);
            }
        }

        public void FindAllPre(Func<ChipPipes, ChipPipes, bool> onResult)
        {
            // Starts the upstream walk at this pipe.
            RecusivePrePipes(this, onResult);
        }

        /// <summary>
        /// Depth-first over prePipes, calling onResult(upstream, current) for each entry. A false
        /// result returns from the current level, skipping its remaining entries, while outer
        /// levels continue with theirs.
        /// </summary>
        private void RecusivePrePipes(ChipPipes curPipes, Func<ChipPipes, ChipPipes, bool> onResult)
        {
            foreach (var item in curPipes.prePipes)
            {
                if(!onResult(item, curPipes))
                {
                    return;
                }
                RecusivePrePipes(item, onResult);
            }
        }

        public void FindAllNext(Func<ChipPipes, ChipPipes, bool> onResult)
        {
            RecusiveNextPipes(this, onResult);
        }

        /// <summary>
        /// A linked pipe counts as downstream only if its prePipes contains curPipes. If onResult
        /// returns true the walk descends into it; if false, that branch is skipped and the other
        /// links are still visited.
        /// </summary>
        private void RecusiveNextPipes(ChipPipes curPipes, Func<ChipPipes, ChipPipes, bool> onResult)
        {
            if (curPipes == null)
            {
                return;
            }
            List<ChipPipes> pipesLink = curPipes.GetLinkedPipes();
            foreach (var item in pipesLink)
            {
                if(!item.prePipes.Contains(curPipes))
                {
                    continue;
                }
                if(onResult(item, curPipes))
                {
                    RecusiveNextPipes(item, onResult);
                }
            }
        }

        public void Flow()
        {
            Debug.Log("Flow");
            // Filled becomes true on the first call and stays so.
            if (!Filled)
            {
                Filled = true;
            }
            Flowing = true;
            // Each call registers its own delayed reset of Flowing.
            FrameSchedule.Inst.RegisterDelayAction(eFrameActionPriority.Other, () =>
            {
                Flowing = false;
            }, Match3Config.PipesWaterFlowFrame);
        }

        public List<ChipPipes> GetLinkedPipes()
        {
            return GetLinkedPipes(this);
        }

        public ChipFlowerbed GetFlowerBed()
        {
            return GetFlowerBed(this);
        }

        public void ClearAway()
        {
            // Cell must be non-null and of the concrete Cell type. Slots are checked up, right,
            // down, left, and only the first slot holding this pipe is cleared.
            Cell cell = Cell as Cell;
            if (cell.PipesUp == this)
            {
                cell.PipesUp = null;
            }
            else if (cell.PipesRight == this)
            {
                cell.PipesRight = null;
            }
            else if (cell.PipesDown == this)
            {
                cell.PipesDown = null;
            }
            else if (cell.PipesLeft == this)
            {
                cell.PipesLeft = null;
            }
        }

        public void SetAsWaterSource()
        {
            // Nothing in this class resets the cache, so the change is permanent.
            isWaterSourceCache = true;
        }
    }
}
