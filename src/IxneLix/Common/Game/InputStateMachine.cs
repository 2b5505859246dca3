/*
 * Declares the input states of one player turn, the transitions allowed between them, and the
 * selection and swap data the states pass to one another. A turn runs CheckLeftSteps and then
 * WaitUserInput, which branches to CheckUseBooster or CheckSwap. CheckSwap branches to SwapFail or
 * SwapSuccess, and every path loops back. The states share the public properties here instead of
 * keeping their own copies, so whatever is set just before EnterNextState is what the next state's
 * CanEnter and Enter read.
 */
using System;
using System.Collections.Generic;
using IxneLix.Common.Config;

namespace IxneLix.Common.Game
{
    public class InputStateMachine : StateMachine<InputStateMachine.eStateType>
    {
        public enum eStateType
        {
            CheckLeftSteps,
            WaitUserInput,
            CheckUseBooster,
            CheckSwap,
            SwapFail,
            SwapSuccess
        }

        /// <summary>
        /// Each entry allows one transition. Where a state has two successors, their CanEnter
        /// checks exclude each other. CheckUseBooster and CheckSwap split on UseBooster. SwapFail
        /// and SwapSuccess return exact opposites for any mix of IsSwapBlocked, SwapMatchResultList
        /// and SwapType.
        /// </summary>
        public static StateRelation<eStateType>[] Relations = new[]
        {
            new StateRelation<eStateType>
            {
                FromState = eStateType.CheckLeftSteps,
                ToState = eStateType.WaitUserInput,
            },
            new StateRelation<eStateType>
            {
                FromState = eStateType.WaitUserInput,
                ToState = eStateType.CheckUseBooster,
            },
            new StateRelation<eStateType>
            {
                FromState = eStateType.WaitUserInput,
                ToState = eStateType.CheckSwap,
            },
            new StateRelation<eStateType>
            {
                FromState = eStateType.CheckSwap,
                ToState = eStateType.SwapFail,
            },
            new StateRelation<eStateType>
            {
                FromState = eStateType.CheckSwap,
                ToState = eStateType.SwapSuccess,
            },
            new StateRelation<eStateType>
            {
                FromState = eStateType.CheckUseBooster,
                ToState = eStateType.WaitUserInput,
            },
            new StateRelation<eStateType>
            {
                FromState = eStateType.SwapFail,
                ToState = eStateType.WaitUserInput,
            },
            new StateRelation<eStateType>
            {
                FromState = eStateType.SwapSuccess,
                ToState = eStateType.CheckLeftSteps,
            },
        };

        /// <summary>
        /// Builds a new state object for the given type and passes every state the same board and
        /// this machine. A type without a case here throws.
        /// </summary>
        protected override IState<eStateType> NewState(eStateType type)
        {
            switch (type)
            {
                case eStateType.CheckLeftSteps:
                    return new CheckLeftStepsState(_chessBoard, this);

                case eStateType.WaitUserInput:
                    return new WaitUserInputState(_chessBoard, this);

                case eStateType.CheckUseBooster:
                    return new CheckUseBooster(_chessBoard, this);

                case eStateType.CheckSwap:
                    return new CheckSwapState(_chessBoard, this);

                case eStateType.SwapSuccess:
                    return new SwapSuccessState(_chessBoard, this);

                case eStateType.SwapFail:
                    return new SwapFailState(_chessBoard, this);
                default:
                    throw new Exception("Error State Type: " + type);
            }
        }


        /// <summary>
        /// Starts in CheckLeftSteps with no match results, a plain swap type and no block.
        /// CheckSwapState restores these same values after each decision.
        /// </summary>
        public InputStateMachine (ChessBoard chessBoard) : base(chessBoard, Relations, eStateType.CheckLeftSteps)
        {
            SwapMatchResultList = null;
            SwapType = eSwapType.Normal_Normal;
            IsSwapBlocked = false;
        }

        public bool UseBooster { get; set; }

        public eBoosterType SelectedBooster { get; set; }

        public Position SelectedPos1 { get; set; }

        public Position SelectedPos2 { get; set; }

        public Position BoosterPos1 { get; set; }

        public Position BoosterPos2 { get; set; }

        public List<MatchResult> SwapMatchResultList { get; set; }

        public eSwapType SwapType { get; set; }

        public bool IsSwapBlocked { get; set; }
    }
}
