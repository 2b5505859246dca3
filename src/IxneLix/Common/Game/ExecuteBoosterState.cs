/*
 * Carries out a booster the player has aimed at a single cell, as one step of the game state
 * machine. The target position and booster kind come from the shared FSMManager singleton;
 * CanEnter only admits the state while its UseBooster flag is set. Enter does all the work in one
 * call: it unlocks the cell, destroys or triggers chips according to the booster kind, updates the
 * per-level usage tally in LevelController and the player's item stock, then clears the booster
 * request and hands control to the next state. Update and Exit do nothing.
 */
using IxneLix.Common.Game.Display;
using IxneLix.Common.Utility;
using IxneLix.Match3;
using System.Collections.Generic;
using UnityEngine;

namespace IxneLix.Common.Game
{
    /// <summary>
    /// 执行道具状态
    /// </summary>
    public class ExecuteBoosterState : IState<GameStateMachine.eStateType>
    {
        private ChessBoard _chessBoard;
        private GameStateMachine _stateMachine;

        public ExecuteBoosterState(ChessBoard chessBoard, GameStateMachine stateMachine)
        {
            _chessBoard = chessBoard;
            _stateMachine = stateMachine;
        }

        #region IState成员

        public GameStateMachine.eStateType StateType
        {
            get { return GameStateMachine.eStateType.ExecuteBooster; }
        }

        public bool CanEnter()
        {
            return SingletonDestroyOnLoad<FSMManager>.Inst.UseBooster;
        }

        public void Enter()
        {
            // GetCell may return null; both branches check for that and then do nothing to the
            // board, but the booster request is still cleared below.
            Cell cell = _chessBoard.GetCell(SingletonDestroyOnLoad<FSMManager>.Inst.BoosterPos1);
            if (SingletonDestroyOnLoad<FSMManager>.Inst.BoosterType == eBoosterType.Hammer)
            {
                if (cell != null)
                {
                    // The cell unlocks itself from falling, matching and swapping, and drops
                    // BlockSwap, so that the destruction below and the later refill are not held
                    // back by a pending swap.
                    cell.UnLockFallingBy(cell);
                    cell.UnLockMatchBy(cell);
                    cell.UnLockSwapBy(cell);
                    cell.RemoveFlag(eCellFlag.BlockSwap);
                    int matchScore = 0;
                    CellDestroyParam param = new CellDestroyParam(eCellDestroyType.DestroyByHammer);
                    param.CellDestroyProtect = false;
                    param.ChipDestroyProtect = false;
                    param.MatchDamage = false;

                    // The plain hammer acts on the top destroyable chip only. If that chip is null
                    // or cannot be hammered, nothing is destroyed, counted or consumed.
                    ICellChip chip = cell.FirstDestroyableChip;
                    if (chip != null && chip.CouldDestroyByHammer)
                    {
                        int value = 0;
                        // The tally under key "31" is kept whatever the game state is, while the
                        // stock change below happens only in E_Game. A first use adds the key with
                        // value 1; later uses add one to it, e.g. 2 becomes 3.
                        if(SingletonDestroyOnLoad<LevelController>.Inst.LevelBoosters.TryGetValue("31", out value))
                        {
                            SingletonDestroyOnLoad<LevelController>.Inst.LevelBoosters["31"] = value + 1;
                        }
                        else
                        {
                            SingletonDestroyOnLoad<LevelController>.Inst.LevelBoosters.Add("31", 1);
                        }
                        // A bonus chip is set off through the board's bonus trigger instead of
                        // being destroyed directly.
                        if (chip.Data.bonus_type != IxneLix.Common.Config.EBonusType.Bonus_None)
                        {
                            _chessBoard.TriggerBonus(cell.Pos);
                        }
                        else
                        {
                            matchScore += cell.Destroy(param, null);
                        }
                        if(GlobalProfileData.GetInstance().GameState == GlobalProfileData.PlayState.E_Game)
                        {
                            IxneLix.Match3.PlayerLogic.GetInstance().ItemLogic.RemoveBooster(31, 1);
                        }
                    }
                }
            }
            else if (SingletonDestroyOnLoad<FSMManager>.Inst.BoosterType == eBoosterType.HeavyHammer)
            {
                if (cell != null)
                {
                    cell.UnLockFallingBy(cell);
                    cell.UnLockMatchBy(cell);
                    cell.UnLockSwapBy(cell);
                    cell.RemoveFlag(eCellFlag.BlockSwap);

                    // Gathers every cell the heavy hammer touches, including the extra cells of
                    // chips that span several cells, so that all of them can be sent to falling
                    // judgement together at the end.
                    HashSet<ICell> involvedCells = new HashSet<ICell>();
                    involvedCells.Add(cell);

                    //由上到底消除COMMON块
                    var chipNode = cell.FirstDestroyableChipNode;
                    // Walks the cell's chip list from the top destroyable node downward. The walk
                    // stops at the first chip that cannot be hammered. Bonus chips are stepped
                    // over here and dealt with after the loop.
                    while (chipNode != null)
                    {
                        var destroyChip = chipNode.Value;
                        if (!destroyChip.CouldDestroyByHammer)
                        {
                            break;
                        }
                        if (destroyChip.Data.bonus_type != IxneLix.Common.Config.EBonusType.Bonus_None)
                        {
                            chipNode = chipNode.Next;
                            continue;
                        }

                        // The next node is read before any Destroy call, so the walk can go on
                        // even if destroying the chip takes its node out of the list.
                        var next = chipNode.Next;

                        if (destroyChip.AdditionalCells != null && destroyChip.AdditionalCells.Length > 0)
                        {
                            for (int i = 0; i < destroyChip.AdditionalCells.Length; i++)
                            {
                                if (!involvedCells.Contains(destroyChip.AdditionalCells[i]))
                                {
                                    involvedCells.Add(destroyChip.AdditionalCells[i]);
                                }
                            }
                        }
                        if (!involvedCells.Contains(cell))
                        {
                            involvedCells.Add(cell);
                        }

                        CellDestroyParam param = new CellDestroyParam(eCellDestroyType.DestroyByHammer);
                        param.ChipDestroyProtect = false;
                        param.MatchDamage = false;
                        // Destroy is called Grade+1 times so the chip loses every grade it has: a
                        // chip of Grade 2 gets three calls, for grades 2, 1 and 0.
                        for (int i = destroyChip.Grade; i >= 0; i--)
                        {
                            destroyChip.Destroy(param, null, cell);
                        }

                        chipNode = next;
                    }
                    // After the walk the list is read again from the top. If the chip now on top
                    // is a hammerable bonus, it is triggered once.
                    chipNode = cell.FirstDestroyableChipNode;
                    if (chipNode != null && chipNode.Value.CouldDestroyByHammer && chipNode.Value.Data.bonus_type != IxneLix.Common.Config.EBonusType.Bonus_None)
                    {
                        _chessBoard.TriggerBonus(cell.Pos);
                    }

                    foreach (ICell involvedCell in involvedCells)
                    {
                        // Every involved cell goes to JudgeFalling with a lock of
                        // CellDestroyLockFrame frames and destroy protection.
                        involvedCell.EnterState(eCellState.JudgeFalling, new CellStateJudgeFallingParam() { LockFrame = Match3Config.CellDestroyLockFrame, DestroyProtect = true });
                    }
                    // involvedCells always holds the target cell, so the count test always passes
                    // here. Unlike the plain hammer, the stock change and the "32" tally are both
                    // made only in E_Game, and they are made even if no chip was destroyed.
                    if(GlobalProfileData.GetInstance().GameState == GlobalProfileData.PlayState.E_Game && involvedCells.Count > 0)
                    {
                        IxneLix.Match3.PlayerLogic.GetInstance().ItemLogic.RemoveBooster(32, 1);
                        int value = 0;
                        if (SingletonDestroyOnLoad<LevelController>.Inst.LevelBoosters.TryGetValue("32", out value))
                        {
                            SingletonDestroyOnLoad<LevelController>.Inst.LevelBoosters["32"] = value + 1;
                        }
                        else
                        {
                            SingletonDestroyOnLoad<LevelController>.Inst.LevelBoosters.Add("32", 1);
                        }
                    }
                }
            }
            // Clearing the booster request makes CanEnter false, so the same booster is not
            // carried out again when the machine next passes this state.
            SingletonDestroyOnLoad<FSMManager>.Inst.BoosterType = eBoosterType.None;
            SingletonDestroyOnLoad<FSMManager>.Inst.UseBooster = false;

            _stateMachine.EnterNextState();
        }

        public void Exit()
        {

        }

        public void Update()
        {

        }
        #endregion
    }
}
