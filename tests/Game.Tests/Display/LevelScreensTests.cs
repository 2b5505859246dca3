/*
 * Plays levels through the whole program: each test runs in a fresh program via InNewProgram and
 * uses the statically imported helpers to log in, reach the town and start a level from its
 * preview, then acts through the HUD and the level screens. Run steps frames until a condition
 * holds and returns whether it did within its budget, which each call asserts. The tests cover
 * pausing, winning, losing, the first level's tutorial and where the board sits in view.
 */
using System.Linq;
using IxneLix.Common.Config;
using IxneLix.Common.Game;
using IxneLix.Common.Game.Display;
using IxneLix.Common.Game.UI;
using IxneLix.Common.Utility;
using IxneLix.Match3;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using static Game.Tests.Start.ProgramTests;
using Position = IxneLix.Common.Game.Position;

namespace Game.Tests.Display
{
    /// <summary>A level played from the program's start: Login -> Enter -> the town's level button -> preview Start.</summary>
    public class LevelScreensTests
    {
        static ChessBoard Board => LevelController.Inst.Level.ChessBoard;
        static GamePanel Hud => Object.FindObjectOfType<GamePanel>();
        /// <summary>
        /// In town means the MetaGame scene is active, the town view is open and the loading screen
        /// has closed.
        /// </summary>
        static bool InTown() => SceneManager.GetActiveScene().name == "MetaGame" && IsOpened("GameView") && !IsOpened("LevelLoading");
        /// <summary>
        /// Requires the screen's state to be Opened, not merely open, so buttons are pressed only
        /// after it has finished opening.
        /// </summary>
        static bool Shown(string ui) => IsOpened(ui) && UIManager.instance.GetUI<UIBase>(ui).State == eUIState.Opened;

        /// <summary>Enters the given level as a player who has got that far, and plays until the board waits for input.</summary>
        static void EnterLevel(int level)
        {
            StartToLogin();
            // Set after the login screen is reached and before Enter, so the town's level button
            // starts this level.
            LogicSingleton<PlayerLogic>.GetInstance().PlayerData.current_level_no = level;
            Click("Login", "Enter_btn");
            Assert.True(Run(() => IsOpened("GameView"), 60));
            Click("GameView", "Anchor_BottomRight/btn_match3");
            Assert.True(Run(() => IsOpened("LevelPreview"), 60));
            Click("LevelPreview", "bg/BtnStart");
            // Allows up to 3000 frames for the state machine to exist and reach a wait state and
            // for the loading screen to close.
            Assert.True(Run(() => !FSMManager.IsNull && FSMManager.Inst.IsWaitState() && !IsOpened("LevelLoading"), 3000));
        }

        /// <summary>Makes the swap the game would hint at and plays until the board waits again.</summary>
        static void SwapByTip()
        {
            // The moves left are recorded so the wait ends after exactly one move is spent, e.g.
            // 15 before and 14 after.
            uint steps = LevelController.Inst.Level.LevelGoal.LeftSteps;
            SwapTips.Result tip = LevelController.Inst.SwapTips.GetSwapTipsResult(2);
            Board.SetSelectedPos(tip.OriginCell.Pos);
            Board.SetSelectedPos(tip.SwapTargetCell.Pos);
            Assert.True(Run(() => LevelController.Inst.Level.LevelGoal.LeftSteps == steps - 1 && FSMManager.Inst.IsWaitState() && Board.IsChessboardStable(), 600));
        }

        /// <summary>
        /// Counts Pause calls minus Resume calls; the pause test expects 1 while the pause screen
        /// is up and 0 after continuing.
        /// </summary>
        class Listener : LevelListener
        {
            public int Paused;
            public override void Pause() { Paused++; }
            public override void Resume() { Paused--; }
        }

        [Fact]
        public void PauseHoldsTheLevelUntilContinuedAndQuitReturnsToTheTown() => InNewProgram(() =>
        {
            EnterLevel(2);
            var level = new Listener();
            Hud.btnSetting.onClick.Invoke();
            Assert.True(Run(() => Shown("LevelPause"), 60));
            Assert.Equal(1, level.Paused);
            // the board takes no pointer input under it
            Vector3 cell = LevelDisplayController.Inst.GetPos(Board.GetCell(3, 3));
            // The pause screen covers the board: the screen point of cell (3,3) lies over a UI
            // object.
            Assert.True(GeneralInput.Inst.IsPointerOverUIObject(Camera.main.WorldToScreenPoint(cell)));

            Click("LevelPause", "bg/continue_btn");
            Assert.True(Run(() => !IsOpened("LevelPause"), 60));
            Assert.Equal(0, level.Paused);

            Hud.btnSetting.onClick.Invoke();
            Assert.True(Run(() => Shown("LevelPause"), 60));
            Click("LevelPause", "bg/quit_btn");
            // Quitting must leave the level for the town within 300 frames.
            Assert.True(Run(InTown, 300));
        });

        [Fact]
        public void WonLevelPaysItsAwardAndMakesTheNextLevelCurrent() => InNewProgram(() =>
        {
            EnterLevel(2);
            PlayerBalanceLogic balance = LogicSingleton<PlayerLogic>.GetInstance().BalanceLogic;
            // Coins are read before the win, so the payout can be checked as these coins plus the
            // award.
            int coins = balance.GetMoney(ECurrencyXType.Currency_Coin);
            SwapByTip();
            Hud.btnFinishLevel.onClick.Invoke();
            Assert.True(Run(() => Shown("LevelCompleted"), 600));
            Click("LevelCompleted", "btn_skip");
            Assert.True(Run(() => Shown("LevelFinished"), 600));
            int award = LevelController.Inst.EndingAwardGold;
            Assert.True(award > 0);
            // The finished screen must show the same award the controller counted.
            Assert.Equal(award.ToString(), UIManager.instance.GetUI<UIBase>("LevelFinished").transform.Find("bg/gold_text").GetComponent<Text>().text);

            Click("LevelFinished", "bg/ok_btn");
            Assert.True(Run(InTown, 300));
            Assert.Equal(coins + award, balance.GetMoney(ECurrencyXType.Currency_Coin));
            // Winning level 2 makes level 3 current, and the town's level button shows 3.
            Assert.Equal(3, LogicSingleton<PlayerLogic>.GetInstance().PlayerData.current_level_no);
            Assert.Equal("3", UIManager.instance.GetUI<UIBase>("GameView").transform.Find("Anchor_BottomRight/btn_match3/Level").GetComponent<Text>().text);
        });

        [Fact]
        public void LostLevelGivesUpToTheRetryScreen() => InNewProgram(() =>
        {
            EnterLevel(2);
            // as after a reshuffle that finds no way out
            FSMManager.Inst.GameStateMachine.Enter(GameStateMachine.eStateType.GameFail);
            // No move is played before the fail state; the lose screen must then be fully shown.
            Assert.True(Run(() => Shown("LevelLose"), 60));

            Click("LevelLose", "bg/close_btn");
            Assert.True(Run(() => Shown("LevelPreview") && !IsOpened("LevelLose"), 60));
            Assert.Equal("RETRY", UIManager.instance.GetUI<UIBase>("LevelPreview").transform.Find("bg/BtnStart/Text").GetComponent<Text>().text);
        });

        [Fact]
        public void FirstLevelsTutorialLetsGoAfterItsSwap() => InNewProgram(() =>
        {
            EnterLevel(1);
            Assert.True(Run(() => Object.FindObjectOfType<TutorialStep>() != null && Board.UseOnlyEnableInputCell, 300));
            // The tutorial's swap of (1,1) with (1,2) spends one of level 1's 15 moves, after
            // which every input lock of the board and the UI must be released.
            Board.SetSelectedPos(new Position(1, 1));
            Board.SetSelectedPos(new Position(1, 2));
            Assert.True(Run(() => LevelController.Inst.Level.LevelGoal.LeftSteps == 14 && FSMManager.Inst.IsWaitState() && Board.IsChessboardStable()
                && !Board.DisableInput && !Board.UseOnlyEnableInputCell && !UIManager.instance.DisableInput, 600));

            SwapByTip(); // the level plays on
        });

        [Fact]
        public void PreviewLeavesTheBoardInTheMiddleOfTheCamerasView() => InNewProgram(() =>
        {
            EnterLevel(1);
            Vector3[] cells = Board.Cells.Select(c => LevelDisplayController.Inst.GetPos(c)).ToArray();
            Vector3 camera = Camera.main.transform.position;
            // The midpoint of the lowest and highest cell x, and likewise of y, must equal the
            // camera position to 2 decimal places.
            Assert.Equal(camera.x, (cells.Min(p => p.x) + cells.Max(p => p.x)) / 2, 2);
            Assert.Equal(camera.y, (cells.Min(p => p.y) + cells.Max(p => p.y)) / 2, 2);
        });
    }
}
