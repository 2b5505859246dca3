/*
 * Runs the level's hero power. In the background it charges the power from destroyed chips, and
 * when the state is entered it fires the power's effects. The constructor subscribes to the
 * chip-destroy event, and each counted destruction feeds HeroPower.Collect and updates the Lua
 * side. CanEnter admits the state only when the power exists and reports itself active. Enter then
 * disables input and lets HeroPower.Trigger call back once for each effect: a bonus chip id spawns
 * bonuses on random colour cells, and any other id destroys that many matching blocks. Every
 * destroy issued by the effects uses eCellDestroyType.Other, which the charge handler ignores, so
 * the power's own effects never charge it again.
 */
using IxneLix.Common.Config;
using IxneLix.Common.Game.Display;
using MatchGame.MatchEditor;
using System.Collections.Generic;
using UnityEngine;

namespace IxneLix.Common.Game
{
    public class HeroPowerState : IState<GameStateMachine.eStateType>
    {
        private ChessBoard _chessBoard;
        private GameStateMachine _stateMachine;
        public HeroPowerState(ChessBoard chessBoard, GameStateMachine stateMachine)
        {
            _chessBoard = chessBoard;
            _stateMachine = stateMachine;

            // Subscribed once for the life of this state object. It runs on every chip
            // destruction, whichever state is current.
            SingletonDestroyOnLoad<CellLogicDelegate>.Inst.OnCellChipDestroy += OnCellChipDestroy;
        }

        void OnCellChipDestroy(ICell cell, ICellChip chip, ICellDestroyParam param)
        {
            if (SingletonDestroyOnLoad<LevelController>.Inst.Level.LevelGoal.IsAllCollected())
            {
                return;
            }
            if (SingletonDestroyOnLoad<LevelController>.Inst.Level.HeroPower == null)
            {
                return;
            }
            // Destroys of type Other or Settlement do not charge the power, and that covers every
            // destroy this class issues itself.
            if (param.DestroyType == eCellDestroyType.Other ||
                param.DestroyType == eCellDestroyType.Settlement)
            {
                return;
            }
            // The predicate counts 1 for an id equal to the destroyed chip's id and 0 for any
            // other, so each destroyed chip adds at most one to a matching collection entry.
            SingletonDestroyOnLoad<LevelController>.Inst.Level.HeroPower.Collect((uint id) => { return chip.ChipId == id ? 1 : 0; });
            CsToLuaManager.GetInstance().UpdateHeroPower(SingletonDestroyOnLoad<LevelController>.Inst.Level.HeroPower.collectedCount);
        }

        #region IState成员
        public GameStateMachine.eStateType StateType
        {
            get { return GameStateMachine.eStateType.HeroPower; }
        }

        public bool CanEnter()
        {
            return SingletonDestroyOnLoad<LevelController>.Inst.Level.HeroPower != null &&
                SingletonDestroyOnLoad<LevelController>.Inst.Level.HeroPower.IsActived();
        }

        public void Enter()
        {
            if (GeneralInput.Inst != null) GeneralInput.Inst.Enable = false;

            // The callback is called with a chip id and a count. The chip's config type decides
            // whether the effect spawns bonuses or destroys blocks.
            SingletonDestroyOnLoad<LevelController>.Inst.Level.HeroPower.Trigger((uint id, int count) =>
            {
                var chip = LevelController.GetChipData(id);
                if (chip.chip_type == EChipType.CT_Bonus)
                {
                    SpawnBonus(id, count);
                }
                else
                {
                    DestructBlock(id, count);
                }
            });
            CsToLuaManager.GetInstance().UpdateHeroPower(SingletonDestroyOnLoad<LevelController>.Inst.Level.HeroPower.collectedCount);

            _stateMachine.EnterNextState();
        }

        public void Exit()
        {
            
        }

        public void Update()
        {
            
        }
        #endregion

        /// <summary>
        /// Spawns count bonuses of chipId. For each one it starts at a random cell index and scans
        /// the board cyclically for the first cell whose top destroyable chip is a colour chip.
        /// With 10 cells and a start of 7, the scan checks 7, 8, 9, 0, 1 and so on. If no cell
        /// qualifies, that bonus is not spawned.
        /// </summary>
        private void SpawnBonus(uint chipId, int count)
        {
            Cell[] cells = _chessBoard.Cells;
            for (int i = 0; i < count; i++)
            {
                uint pos = SingletonDestroyOnLoad<LevelController>.Inst.Random.NextInt((uint)cells.Length);
                for (int j = 0; j < cells.Length; j++)
                {
                    Cell cell = cells[(j + pos) % cells.Length];
                    if (cell.FirstDestroyableChip != null &&
                        cell.FirstDestroyableChip.ChipType == EChipType.CT_Color)
                    {
                        PBChip spawn = LevelController.GetChipData(chipId);
                        ICellChip oldChip = cell.GetChip(EChipType.CT_Color);
                        if (oldChip != null)
                        {
                            // The old colour chip is destroyed, along with every interactive chip
                            // in the cell whose layer group is not mutually exclusive with it.
                            // Only then is the bonus spawned into the cell.
                            oldChip.Destroy(new CellDestroyParam(eCellDestroyType.Other), null);
                            cell.ForeachChip(chip =>
                            {
                                if (chip.CouldInteractive && !UtilLayer.GetInstance().IsMutex(oldChip.Data.group_index, chip.Data.group_index))
                                {
                                    chip.Destroy(new CellDestroyParam(eCellDestroyType.Other), null);
                                }
                            });
                        }

                        cell.SpawnChip(spawn);
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Destroys up to count blocks whose id is chipId. Candidates are the cells holding that id
        /// anywhere in their chip stack, but a cell is taken only while that chip is the top
        /// destroyable one, and each cell is taken at most once. If no cell holds the id at all,
        /// the method returns without destroying anything.
        /// </summary>
        private void DestructBlock(uint chipId, int count)
        {
            Cell[] cells = _chessBoard.Cells;
            List<Cell> cellWithChips = new List<Cell>();
            for (int i = 0; i < cells.Length; i++)
            {
                Cell cell = cells[i];
                if (cell.HasChipId(chipId))
                {
                    cellWithChips.Add(cell);
                }
            }
            if (cellWithChips.Count == 0) return;

            List<ICell> targets = new List<ICell>(count);
            for (int i = 0; i < count; i++)
            {
                // Each pick starts at a random offset among the candidates and takes the first one
                // that qualifies, so picks are spread out while still being reproducible from the
                // level's random source.
                int pos = (int)SingletonDestroyOnLoad<LevelController>.Inst.Random.NextInt((uint)cellWithChips.Count);
                for (int j = 0; j < cellWithChips.Count; j++)
                {
                    Cell cell = cellWithChips[(j + pos) % cellWithChips.Count];
                    if (cell.FirstDestroyableChip != null &&
                        cell.FirstDestroyableChip.ChipId == chipId &&
                        !targets.Contains(cell))
                    {
                        ICellChip cellChip = cell.GetChipById((int)chipId);
                        cellChip.Destroy(new CellDestroyParam(eCellDestroyType.Other), null);
                        targets.Add(cell);
                        break;
                    }
                }
            }

            // If fewer targets qualified than were asked for, the shortfall is made up from
            // GetKiteTarget around a random board cell, destroying the top destroyable chip of
            // each cell it returns. For example, a count of 5 with 3 picks asks for 2 more.
            if (targets.Count < count && targets != null)
            {
                int pos = (int)SingletonDestroyOnLoad<LevelController>.Inst.Random.NextInt((uint)cells.Length);
                Cell cell = cells[pos];

                var chipList = SingletonDestroyOnLoad<LevelController>.Inst.Level.ChessBoard.GetKiteTarget(cell.Pos, count - targets.Count);

                foreach (var chip in chipList)
                {
                    if (chip.FirstDestroyableChip != null)
                    {
                        chip.FirstDestroyableChip.Destroy(new CellDestroyParam(eCellDestroyType.Other), null);
                    }
                }
            }
        }
    }
}
