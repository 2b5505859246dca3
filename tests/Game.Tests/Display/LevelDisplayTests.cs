/*
 * Drives one match-3 level inside the engine host without the login or town screens, building by
 * hand the scene objects the level needs and stepping frames until the board waits for a move.
 * StartLevel resets the host, gives each run a fresh data folder, registers the managers, loads
 * the level's settings into the shared profile and lets Match3Game start. Each test then acts on
 * the board or the screens and waits with RunUntil, which fails on the first logged exception or
 * when its frame budget runs out. The log listener is added in the constructor and removed in
 * Dispose, so it lives for one test.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using IxneLix.Common;
using IxneLix.Common.Config;
using IxneLix.Common.Game;
using IxneLix.Common.Game.Display;
using IxneLix.Common.Game.UI;
using IxneLix.Common.Utility;
using IxneLix.Match3;
using LuaFramework;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Position = IxneLix.Common.Game.Position;

namespace Game.Tests.Display
{
    public class LevelDisplayTests : IDisposable
    {
        // exceptions thrown inside frames reach only the log: a test fails on any
        readonly List<string> _exceptions = new List<string>();

        public LevelDisplayTests() { Application.logMessageReceived += OnLog; }
        public void Dispose() { Application.logMessageReceived -= OnLog; }

        /// <summary>
        /// Only LogType.Exception entries are kept, with their stack; errors and warnings the game
        /// logs do not fail a test.
        /// </summary>
        void OnLog(string text, string stack, LogType type)
        {
            if (type == LogType.Exception)
                _exceptions.Add(text + "\n" + stack);
        }

        /// <summary>
        /// Steps one frame at a time and checks for exceptions before the condition, so a frame
        /// that both throws and meets the condition still fails. A condition still false after
        /// maxFrames frames (3000 by default) throws "&lt;what&gt; not reached".
        /// </summary>
        void RunUntil(Func<bool> done, string what, int maxFrames = 3000)
        {
            for (int i = 0; i < maxFrames; i++)
            {
                EngineHost.Frame();
                if (_exceptions.Count > 0) throw new Exception(_exceptions[0]);
                if (done()) return;
            }
            throw new Exception(what + " not reached");
        }

        /// <summary>
        /// The board counts as idle only when all three hold: the state machine is in a wait state,
        /// the board reports itself stable, and the input machine waits for the player.
        /// </summary>
        static bool Waiting(ChessBoard board)
        {
            return FSMManager.Inst.IsWaitState() && board.IsChessboardStable()
                && FSMManager.Inst.InputStateMachine.GetCurrentStateType() == InputStateMachine.eStateType.WaitUserInput;
        }

        /// <summary>
        /// Set by the last StartLevel; the goal and finish tests read its texts and buttons.
        /// </summary>
        GamePanel _hud;

        // Plays the level scene's part (camera, UI root, input, the Match3Game object with its roots and HUD) and lets
        // the engine start Match3Game on the level, as the game does after GameManager.EnterLevel.
        Match3Game StartLevel(int levelIdx, bool tutorials = false, GlobalProfileData.PlayState mode = GlobalProfileData.PlayState.E_Game)
        {
            EngineHost.Reset();
            // A new folder per call, named by a fresh GUID, so no profile saved by an earlier test
            // is read.
            EngineHost.PersistentDataPath = Path.Combine(Path.GetTempPath(), "display-tests-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(EngineHost.PersistentDataPath);
            File.Delete(Path.Combine(EngineHost.PersistentDataPath, "player_profile.xml"));
            // The camera sits at z = -10 and looks along +z, so Press can turn board points into
            // screen points.
            new GameObject("Main Camera", typeof(Camera)) { tag = "MainCamera" }.transform.position = new Vector3(0, 0, -10);
            new GameObject("EventSystem", typeof(UnityEngine.EventSystems.EventSystem));
            var canvas = new GameObject("Canvas", typeof(RectTransform), typeof(Canvas), typeof(CanvasScaler));
            // Four child canvases named Canvas0 to Canvas3; the HUD is placed under Canvas0 below.
            for (int i = 0; i < 4; i++)
                new GameObject("Canvas" + i, typeof(RectTransform)).transform.SetParent(canvas.transform, false);
            new GameObject("GameManager");
            AppFacade.Instance.AddManager<GameConfigManager>(ManagerName.GameConfig);
            AppFacade.Instance.AddManager<PanelManager>(ManagerName.Panel);
            AppFacade.Instance.AddManager<NetManagertoLua>(ManagerName.NetManager);
            // The tutorial manager is added only on request, so the other tests run without
            // tutorial steps holding back input.
            if (tutorials)
                AppFacade.Instance.AddManager<TutorialManager>(ManagerName.TutorialManager);
            LogicMain.GetInstance().Init(null);
            LogicSingleton<PlayerLogic>.GetInstance().PlayerData.current_level_no = levelIdx;
            GameManager.initialize = true;
            IxneLix.Common.BI.BIHelper.Init();

            // The setup found by index names the level's XML file; its settings go to the profile
            // together with the index and the play mode.
            var setup = LevelManager.GetInstance().GetLevelSetup(levelIdx);
            var level = AppFacade.Instance.gameConfigManager.GetXmlByName<PBLevelSetting>(setup.level_file);
            GlobalProfileData.GetInstance().CurLevelIndex = levelIdx;
            GlobalProfileData.GetInstance().SetLevelData(level);
            GlobalProfileData.GetInstance().GameState = mode;
            // the profile outlives a test: no replay left by the editor's tests (a replay takes no input)
            GlobalProfileData.GetInstance().ReplayData = null;

            new GameObject("GeneralInput").AddComponent<GeneralInput>();
            var game = new GameObject("Match3Game").AddComponent<Match3Game>();
            game.Root = new GameObject("Root").transform;
            game.HeroPowerRoot = new GameObject("HeroPowerRoot").transform;
            game.chessboardMask = new GameObject("Mask").AddComponent<SpriteMask>();
            var hud = UnityEngine.Object.Instantiate(Resources.Load<GameObject>("UI/GamePanel"), canvas.transform.Find("Canvas0"));
            _hud = hud.GetComponent<GamePanel>();
            // Match3Game keeps the HUD in a non-public instance field named GamePanel, so it is
            // set by reflection; if that field is renamed, GetField returns null and this line
            // throws.
            typeof(Match3Game).GetField("GamePanel", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(game, _hud);

            // Match3Game starts on the level during these frames; GameCtrl is tested first, so
            // Waiting is only evaluated once it exists.
            RunUntil(() => game.GameCtrl != null && Waiting(LevelController.Inst.Level.ChessBoard), "level waiting for input");
            // Drops any selection left after start, so the next position a test selects is the
            // first of a pair.
            LevelController.Inst.Level.ChessBoard.ClearSelectedPos();
            return game;
        }

        /// <summary>
        /// Selecting the hint's origin and then its target makes the swap; the call only selects,
        /// and the swap plays out in later frames.
        /// </summary>
        void SwapByTip()
        {
            ChessBoard board = LevelController.Inst.Level.ChessBoard;
            SwapTips.Result tip = LevelController.Inst.SwapTips.GetSwapTipsResult(2);
            board.SetSelectedPos(tip.OriginCell.Pos);
            board.SetSelectedPos(tip.SwapTargetCell.Pos);
        }

        /// <summary>
        /// Holds mouse button 0 over the cell's screen point for one frame and releases it in the
        /// next, so press and release fall in different frames.
        /// </summary>
        void Press(Cell cell)
        {
            EngineHost.SetMousePosition(Camera.main.WorldToScreenPoint(LevelDisplayController.Inst.GetPos(cell)));
            EngineHost.SetMouseButton(0, true);
            EngineHost.Frame();
            EngineHost.SetMouseButton(0, false);
            EngineHost.Frame();
        }

        static bool Opened(string ui)
        {
            return UIManager.GetInstance().IsUIOpened(ui);
        }

        [Fact]
        public void LevelIsDrawnAndChipsMoveOnASwap()
        {
            StartLevel(1);
            ChessBoard board = LevelController.Inst.Level.ChessBoard;
            // Every chip on every cell must have a display object placed on its cell, within 0.01
            // world units.
            foreach (ICellChip chip in board.Cells.SelectMany(c => c.Chips))
            {
                DisplayChip shown = DisplayContent.Inst.GetChipObj(chip);
                Assert.NotNull(shown);
                Assert.True(Vector2.Distance(LevelDisplayController.Inst.GetPos(chip.Cell), shown.transform.position) < 0.01f);
            }

            // The moving chip and the target position are taken before the swap, since the cells'
            // contents change once it plays.
            SwapTips.Result tip = LevelController.Inst.SwapTips.GetSwapTipsResult(2);
            DisplayChip moved = DisplayContent.Inst.GetChipObj(tip.OriginCell.FirstChip);
            Vector3 target = LevelDisplayController.Inst.GetPos(tip.SwapTargetCell);
            board.SetSelectedPos(tip.OriginCell.Pos);
            board.SetSelectedPos(tip.SwapTargetCell.Pos);
            // it slides over to the other cell (and goes with the match it makes once there)
            RunUntil(() => moved != null && Vector3.Distance(moved.transform.position, target) < 0.2f, "chip moved to the swapped cell", 100);
        }

        [Fact]
        public void PressOnACellSelectsIt()
        {
            StartLevel(1);
            ChessBoard board = LevelController.Inst.Level.ChessBoard;
            Cell cell = board.GetCell(3, 3, true);
            Press(cell);

            // One press sets the first selected position, and the selection mark appears on that
            // cell.
            Assert.Equal(cell.Pos, board.SelectedPos1.Value);
            SpineInstance mark = DisplayContent.Inst.cellSelect;
            Assert.NotNull(mark);
            Assert.True(Vector2.Distance(LevelDisplayController.Inst.GetPos(cell), mark.transform.position) < 0.01f);
        }

        [Fact]
        public void GoalPanelCountsDownMovesAndCollectedChips()
        {
            StartLevel(1);
            LevelGoal goal = LevelController.Inst.Level.LevelGoal;
            // The collected count is read from the goal item named Item1, a sibling of the HUD's
            // target template.
            Text collected = _hud.targetTemplate.transform.parent.Find("Item1").GetComponent<LevelGoalItemPanel>().text;
            // Level 1 starts with 15 moves and 10 chips of goal 1 to collect.
            Assert.Equal("15", _hud.textStep.text);
            Assert.Equal("10", collected.text);

            // Swaps by hint until a swap collects goal 1 chips; after each swap the moves text
            // must already show the moves left, e.g. 14 after the first.
            while (goal.LeftCollectCount(1) == 10)
            {
                SwapByTip();
                RunUntil(() => Waiting(LevelController.Inst.Level.ChessBoard), "waiting");
                Assert.Equal(goal.LeftSteps.ToString(), _hud.textStep.text);
            }
            // the count follows a second after the collect
            RunUntil(() => collected.text == goal.LeftCollectCount(1).ToString(), "goal count shown", 60);
        }

        [Fact]
        public void OutOfMovesBuyingMovesPlaysOn()
        {
            // Level 3 is expected to run out of moves after one swap, which opens the continue
            // screen.
            StartLevel(3);
            PlayerBalanceLogic balance = LogicSingleton<PlayerLogic>.GetInstance().BalanceLogic;
            // The top-up lets the purchase be paid; the balance is read after it, so the check
            // below measures the cost alone.
            balance.AddMoney(ECurrencyXType.Currency_Coin, 1000, IxneLix.Common.BI.eBITokenActionSource.AddStep);
            int coins = balance.GetMoney(ECurrencyXType.Currency_Coin);
            SwapByTip();
            RunUntil(() => Opened("LevelContinue"), "continue screen", 600);

            var screen = UIManager.GetInstance().GetUI<UILevelContinue>("LevelContinue");
            screen.transform.Find("bg/buy_btn").GetComponent<Button>().onClick.Invoke();
            RunUntil(() => Waiting(LevelController.Inst.Level.ChessBoard), "playing on", 600);

            Assert.False(Opened("LevelContinue"));
            // Buying gives 5 moves for 900 coins: a balance of 1000 read after the top-up must end
            // at 100.
            Assert.Equal(5u, LevelController.Inst.Level.LevelGoal.LeftSteps);
            Assert.Equal(coins - 900, balance.GetMoney(ECurrencyXType.Currency_Coin));
        }

        [Fact]
        public void OutOfMovesClosingGivesUpToTheRetryScreen()
        {
            StartLevel(3);
            SwapByTip();
            RunUntil(() => Opened("LevelContinue"), "continue screen", 600);

            var screen = UIManager.GetInstance().GetUI<UILevelContinue>("LevelContinue");
            // Closing the continue screen gives up the level and must lead to the preview within
            // 100 frames.
            screen.transform.Find("bg/close_btn").GetComponent<Button>().onClick.Invoke();
            RunUntil(() => Opened("LevelPreview") && !Opened("LevelContinue"), "retry screen", 100);

            var preview = UIManager.GetInstance().GetUI<UILevelPreview>("LevelPreview");
            // The preview comes back in its retry form, with no moves left and the level not
            // passed.
            Assert.Equal("RETRY", preview.transform.Find("bg/BtnStart/Text").GetComponent<Text>().text);
            Assert.Equal(0u, LevelController.Inst.Level.LevelGoal.LeftSteps);
            Assert.False(LevelController.Inst.IsPassed);
        }

        [Fact]
        public void GoalsDoneShowTheCompletedScreenWhoseSkipEndsTheLevel()
        {
            StartLevel(1);
            // The HUD's finish button meets the goals without any move being played.
            _hud.btnFinishLevel.onClick.Invoke();
            RunUntil(() => Opened("LevelCompleted"), "completed screen", 600);
            Assert.True(LevelController.Inst.IsPassed);
            var completed = UIManager.GetInstance().GetUI<UILevelCompleted>("LevelCompleted");
            // Skip is pressed only once the completed screen reports itself Opened.
            RunUntil(() => completed.State == eUIState.Opened, "completed screen shown", 100);

            // skipping the ending settles the moves left at once
            completed.transform.Find("btn_skip").GetComponent<Button>().onClick.Invoke();
            RunUntil(() => Opened("LevelFinished"), "finished screen", 600);
            Assert.False(Opened("LevelCompleted"));
            // After the skip the moves left read 0 and a gold award for the ending has been
            // counted.
            Assert.Equal(0u, LevelController.Inst.Level.LevelGoal.LeftSteps);
            Assert.True(LevelController.Inst.EndingAwardGold > 0);
        }

        [Fact]
        public void TutorialStepLetsOnlyItsCellsTakeInput()
        {
            StartLevel(1, tutorials: true);
            ChessBoard board = LevelController.Inst.Level.ChessBoard;
            // Waits up to 300 frames for a tutorial step object and for the board to accept input
            // only on enabled cells.
            RunUntil(() => UnityEngine.Object.FindObjectOfType<TutorialStep>() != null && board.UseOnlyEnableInputCell, "tutorial step", 300);

            // A press on cell (3,3) selects nothing, while a press on cell (1,1) does.
            Press(board.GetCell(3, 3, true));
            Assert.False(board.SelectedPos1.HasValue);
            Press(board.GetCell(1, 1, true));
            Assert.Equal(new Position(1, 1), board.SelectedPos1.Value);
        }

        [Fact]
        public void CheatsPanelReshufflesTheBoard()
        {
            // a level played from the editor, which holds the level being edited
            SingletonBase<MatchGame.MatchEditor.EditorLevelDataMgr>.GetInstance().CurrentLevel = new MatchGame.MatchEditor.LevelData();
            StartLevel(1, mode: GlobalProfileData.PlayState.E_Editor);
            ChessBoard board = LevelController.Inst.Level.ChessBoard;
            // Each position mapped to its first chip before the reshuffle, to compare afterwards.
            var before = board.Cells.ToDictionary(c => c.Pos, c => c.FirstChip);
            // Holding E for a single frame must open the cheats panel in editor play.
            EngineHost.SetKey(KeyCode.E, true);
            EngineHost.Frame();
            EngineHost.SetKey(KeyCode.E, false);
            var panel = UnityEngine.Object.FindObjectOfType<CheatsPanel>();
            Assert.NotNull(panel);

            panel.transform.Find("buttons/btn_reshuffle").GetComponent<Button>().onClick.Invoke();
            RunUntil(() => Waiting(board), "reshuffled", 600);

            // At least one cell must hold a different chip, and every chip's display object must
            // sit on its cell again.
            Assert.Contains(board.Cells, c => c.FirstChip != before[c.Pos]);
            foreach (Cell c in board.Cells)
                Assert.True(Vector2.Distance(LevelDisplayController.Inst.GetPos(c), DisplayContent.Inst.GetChipObj(c.FirstChip).transform.position) < 0.01f);
        }
    }
}
