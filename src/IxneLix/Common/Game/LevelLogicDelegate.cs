/*
 * Scene-scoped relay for level-wide events: logic calls a Raise method, and each handler
 * subscribed to the matching event runs synchronously with the given arguments. It covers level
 * setup and start, wait and obstacle-check state changes, reshuffles, swaps, goal collection, step
 * use and the ending goal check. Every Raise method null-checks its event, so raising with no
 * subscribers does nothing.
 */
using System;
using IxneLix.Common.Utility;

namespace IxneLix.Common.Game
{
    public class LevelLogicDelegate : SingletonDestroyOnLoad<LevelLogicDelegate>
    {
        public event LevelEvent OnLevelSetup;
        public event LevelEvent OnLevelStart;
        public event StateEvent OnWaitStateEnter;
        public event StateEvent OnWaitStateExit;
        public event StateEvent OnCheckObstaclesEnter;
        public event StateEvent OnCheckObstaclesExit;
        public event LevelGoalCollect OnLevelGoalCollect;
        /// <summary>
        /// Uses the parameterless StateEvent type, so handlers get no swap details;
        /// RaiseCellChipSwap in CellLogicDelegate carries those.
        /// </summary>
        public event StateEvent OnSwapSuccess;
         

        public void RaiseLevelSetup(Level level)
        {
            if (OnLevelSetup != null)
            {
                OnLevelSetup(level);
            }
        }

        public void RaiseLevelStart(Level level)
        {
            if (OnLevelStart != null)
            {
                OnLevelStart(level);
            }
        }

        public void RaiseWaitStateEnter()
        {
            if (OnWaitStateEnter != null)
            {
                OnWaitStateEnter();
            }
        }

        public void RaiseWaitStateExit()
        {
            if (OnWaitStateExit != null)
            {
                OnWaitStateExit();
            }
        }

        public void RaiseCheckObstaclesStateEnter()
        {
            if (OnCheckObstaclesEnter != null)
            {
                OnCheckObstaclesEnter();
            }
        }

        public void RaiseCheckObstaclesStateExit()
        {
            if (OnCheckObstaclesExit != null)
            {
                OnCheckObstaclesExit();
            }
        }

        /// <summary>
        /// The cells array and map are passed by reference, so handlers see the caller's live data
        /// rather than a copy.
        /// </summary>
        public void RaiseReshuffle(ReshuffleState state, Cell[] cells, int[,] cellsMap)
        {
            if (OnReshuffle != null)
            {
                OnReshuffle(state, cells, cellsMap);
            }
        }

        public void RaiseSwapSuccess()
        {
            if (OnSwapSuccess != null)
            {
                OnSwapSuccess();
            }
        }

        /// <summary>
        /// LevelGoal.Collect calls this after decrementing, so num is the amount still needed for
        /// chipId, and 0 means that goal is done.
        /// </summary>
        public void RaiseLevelGoalCollect(ICellChip chip, uint chipId, uint num, ICellDestroyParam param = null)
        {
            if (OnLevelGoalCollect != null)
            {
                OnLevelGoalCollect(chip, chipId, num, param);
            }
        }

        public event Action<uint, int> OnUseStep;
        /// <summary>
        /// LevelGoal.UseSteps raises this after decrementing, passing the remaining steps and its
        /// condition argument, which defaults to 0.
        /// </summary>
        public void RaiseUseStep(uint leftStep, int condition = 0)
        {
            if (OnUseStep != null)
            {
                OnUseStep(leftStep, condition);
            }
        }
        
        public event Action<Cell> OnStepToBonus;
        public void RaiseStepToBonus(Cell cell)
        {
            if (OnStepToBonus != null)
            {
                OnStepToBonus(cell);
            }
        }

        //----------------------------------------------------------------
        public event Action<ReshuffleState, Cell[], int[,]> OnReshuffle;
        public event Action OnEndingCheckGoals;

        public void RaiseEndingCheckGoals()
        {
            if (OnEndingCheckGoals != null)
            {
                OnEndingCheckGoals();
            }
        }
    }
}
