/*
 * Handles the end of a won level. Enter stores the result in LevelController: passed flag, end
 * time, steps left and the base gold award. It then shows the hero-power panel and the
 * "LevelCompleted" UI, and fixes the frame at which the state should end. Update moves on once
 * that frame is reached, or right away when the player has asked to skip the ending; in that case
 * the remaining steps are first turned into random gold awards. Exit closes the completion UI if
 * it is still open.
 */
using IxneLix.Common.Config;
using IxneLix.Common.Game.Display;
using IxneLix.Common.Utility;
using UnityEngine;

namespace IxneLix.Common.Game
{
    public class LevelCompletedState : IEnterOnceState<GameStateMachine.eStateType>
    {
        private ChessBoard _chessBoard;
        private GameStateMachine _stateMachine;
        private int settlementFrame;

        private int _endFrame;

        public LevelCompletedState(ChessBoard chessBoard, GameStateMachine stateMachine)
        {
            _chessBoard = chessBoard;
            _stateMachine = stateMachine;
        }

        #region IEnterOnceState
        /// <summary>
        /// Part of IEnterOnceState. This class only stores the value and never reads or sets it.
        /// </summary>
        public bool Entered
        {
            get;
            set;
        }
        #endregion

        public GameStateMachine.eStateType StateType
        {
            get { return GameStateMachine.eStateType.LevelCompleted; }
        }

        public bool CanEnter()
        {
            return SingletonDestroyOnLoad<LevelController>.Inst.Level.LevelGoal.IsAllCollected();
        }

        public void Enter()
        {
            // Sets the end frame ahead of time: a frame count of 500 with a show time of 120 ends
            // the state at frame 620.
            _endFrame = FrameSchedule.Inst.FrameCount + Match3Config.UILevelCompletedShowFrame;

            SingletonDestroyOnLoad<LevelController>.Inst.IsPassed = true;
            SingletonDestroyOnLoad<LevelController>.Inst.EndLevelTime = Time.realtimeSinceStartup;
            uint leftSteps = SingletonDestroyOnLoad<LevelController>.Inst.Level.LevelGoal.LeftSteps;
            SingletonDestroyOnLoad<LevelController>.Inst.FinishLeftSteps = (int)leftSteps;
            PBGameConfig xml = AppFacade.Instance.gameConfigManager.GetXmlByName<PBGameConfig>("game_config");
            if(xml != null)
            {
                // The base gold is only written when the "game_config" entry was found; otherwise
                // EndingAwardGold keeps whatever value it had before.
                SingletonDestroyOnLoad<LevelController>.Inst.EndingAwardGold = (int)xml.gold_base_award;
            }

            AppFacade.Instance.PanelResManager.ShowPanel("p_heropowerPanel", 1);

            UIManager.GetInstance().OpenUI("LevelCompleted");
        }

        public void Exit()
        {
            if (UIManager.instance.IsUIOpened("LevelCompleted"))
            {
                UIManager.instance.CloseUI("LevelCompleted");
            }
        }

        public void Update()
        {
            // On a skip, the base gold is set again, then steps are spent two at a time. Each
            // round adds one of three awards, chosen by a random value from 0 to 2. With 4 steps
            // left, two awards are added before LeftSteps reaches 0 and the state moves on.
            if (SingletonDestroyOnLoad<LevelController>.Inst.IsSkipEnding)
            {
                PBGameConfig xml = AppFacade.Instance.gameConfigManager.GetXmlByName<PBGameConfig>("game_config");
                if (xml != null)
                {
                    SingletonDestroyOnLoad<LevelController>.Inst.EndingAwardGold = (int)xml.gold_base_award;
                    while (true)
                    {
                        uint leftSteps = SingletonDestroyOnLoad<LevelController>.Inst.Level.LevelGoal.LeftSteps;
                        if (leftSteps == 0)
                        {
                            _stateMachine.EnterNextState();
                            return;
                        }
                        int Index = (int)SingletonDestroyOnLoad<LevelController>.Inst.Random.NextInt(3);
                        if(Index == 0)
                        {
                            SingletonDestroyOnLoad<LevelController>.Inst.EndingAwardGold += (int)xml.gold_bomb_award;
                        }
                        else if(Index == 1)
                        {
                            SingletonDestroyOnLoad<LevelController>.Inst.EndingAwardGold += (int)xml.gold_rocket_award;
                        }
                        else if(Index == 2)
                        {
                            SingletonDestroyOnLoad<LevelController>.Inst.EndingAwardGold += (int)xml.gold_kite_award;
                        }
                        SingletonDestroyOnLoad<LevelController>.Inst.Level.LevelGoal.UseSteps(2);
                    }
                }
                _stateMachine.EnterNextState();
            }
            // Without a skip, the state moves on once the frame counter reaches the end frame set
            // in Enter.
            int frameCount = FrameSchedule.Inst.FrameCount;
            if (frameCount >= _endFrame)
            {
                _stateMachine.EnterNextState();
            }
        }
    }
}
