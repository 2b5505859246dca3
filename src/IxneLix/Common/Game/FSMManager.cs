/*
 * Runs the level's two state machines, the game flow and the player input, once per logic frame, and carries what
 * the input side hands to the game side: the match results of a swap, a special swap (two bonuses, a bonus with a
 * chip, a tapped bonus) with its two positions, and a hammer booster with its position. The handed-over cells stay
 * locked until the hand-over is executed, while the states that wait for or settle the board (Wait,
 * CheckFallingMatch, CheckObstacles, Reshuffle) move on only once it is stable, and no relation leads into
 * ExecuteBooster: so the hand-over is taken to ExecuteBooster or ExecuteMatch here as soon as the game is in one of
 * them.
 */
using System.Collections.Generic;

namespace IxneLix.Common.Game
{
    public class FSMManager : SingletonDestroyOnLoad<FSMManager>
    {
        private IFrameActionIndex _tick;

        public GameStateMachine GameStateMachine { get; private set; }
        public InputStateMachine InputStateMachine { get; private set; }

        public bool NeedCheckWaitToExecuteMatch { get; set; }
        public List<MatchResult> MatchResultList { get; private set; }
        public List<MatchResult> SwapMatchResultList { get; private set; }
        public eSwapType SwapType { get; set; }
        public Position SwapPos1 { get; set; }
        public Position SwapPos2 { get; set; }

        public bool UseBooster { get; set; }
        public eBoosterType BoosterType { get; set; }
        public Position BoosterPos1 { get; set; }

        /// <summary>Set once the level has reached the ending settlement (left steps turned into bonuses).</summary>
        public bool HasInSettlement { get; private set; }

        public FSMManager()
        {
            MatchResultList = new List<MatchResult>();
            SwapMatchResultList = new List<MatchResult>();
            SwapType = eSwapType.Normal_Normal;
        }

        public void Setup(ChessBoard chessBoard)
        {
            GameStateMachine = new GameStateMachine(chessBoard);
            InputStateMachine = new InputStateMachine(chessBoard);
            _tick = FrameSchedule.Inst.RegisterAction(eFrameActionPriority.Other, Tick);
        }

        public void Stop()
        {
            if (_tick != null)
            {
                _tick.Remove();
                _tick = null;
            }
        }

        public bool IsWaitState()
        {
            return GameStateMachine != null && GameStateMachine.GetCurrentStateType() == GameStateMachine.eStateType.Wait;
        }

        private bool IsSettling()
        {
            GameStateMachine.eStateType state = GameStateMachine.GetCurrentStateType();
            return state == GameStateMachine.eStateType.Wait || state == GameStateMachine.eStateType.CheckFallingMatch
                || state == GameStateMachine.eStateType.CheckObstacles || state == GameStateMachine.eStateType.Reshuffle;
        }

        public bool HasMatchOrBonusSwap()
        {
            return MatchResultList.Count > 0 || SwapMatchResultList.Count > 0 || SwapType != eSwapType.Normal_Normal;
        }

        public void ClearMatchAndBonusSwap()
        {
            MatchResultList.Clear();
            SwapMatchResultList.Clear();
            SwapType = eSwapType.Normal_Normal;
        }

        private void Tick()
        {
            InputStateMachine.Update();
            if (IsSettling())
            {
                if (UseBooster)
                {
                    GameStateMachine.Enter(GameStateMachine.eStateType.ExecuteBooster);
                }
                else if (HasMatchOrBonusSwap())
                {
                    GameStateMachine.Enter(GameStateMachine.eStateType.ExecuteMatch);
                }
            }
            GameStateMachine.Update();
            if (GameStateMachine.GetCurrentStateType() == GameStateMachine.eStateType.EndingSettlement)
            {
                HasInSettlement = true;
            }
        }
    }
}
