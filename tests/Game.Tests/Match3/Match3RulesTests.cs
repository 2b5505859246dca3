/*
 * Runs the match-3 rules headless. StartLevel builds the objects the start chain and level scene
 * would supply, loads a level by index, starts LevelController and FrameSchedule and steps
 * EngineHost frames until the board waits for input. Tests then act through the board's selection
 * calls (Swap, Tap) or a simulated hammer tap, step frames again with RunUntil, and record
 * destroyed, spawned or fired chips through handlers on CellLogicDelegate, BonusLogicDelegate and
 * LevelLogicDelegate. OnLog collects exceptions logged during frames, and RunUntil rethrows the
 * first of them. Several tests rely on the layouts of levels 1, 2 and 3.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using IxneLix.Common.ClientEvents;
using IxneLix.Common.Config;
using IxneLix.Common.Game;
using IxneLix.Common.Game.Display;
using IxneLix.Common.Utility;
using LuaFramework;
using UnityEngine;
using Xunit;
using Position = IxneLix.Common.Game.Position;

namespace Game.Tests.Match3
{
    // One test per job of the match-3 rules, each on a level file of Assets/Resources/xml/levels joined the way the level
    // scene joins it, with the logic frames pumped through EngineHost.
    public class Match3RulesTests : IDisposable
    {
        // an exception inside a frame only reaches the log: the tests fail on any
        readonly List<string> _exceptions = new List<string>();

        public Match3RulesTests()
        {
            Application.logMessageReceived += OnLog;
        }

        public void Dispose()
        {
            // Without unsubscribing, later tests would keep logging into this instance's list.
            Application.logMessageReceived -= OnLog;
        }

        void OnLog(string text, string stack, LogType type)
        {
            // Only LogType.Exception is kept; errors and warnings do not fail a test.
            if (type == LogType.Exception)
                _exceptions.Add(text + "\n" + stack);
        }

        // Plays the part of the start chain (the GameManager object with the config and panel managers) and of the
        // level scene (the input, and Match3Game's board root and mask; its LoadScene, which would also set up the
        // display, is what follows): LevelController.Setup, FrameSchedule.Start, LevelController.Start.
        ChessBoard StartLevel(int levelIdx, PBMatch3Replay replay = null, GlobalProfileData.PlayState mode = GlobalProfileData.PlayState.E_Game)
        {
            // Each start resets the host and gives it a new temporary data folder, so a second
            // StartLevel in the same test, as the replay test does, starts clean.
            EngineHost.Reset();
            EngineHost.PersistentDataPath = Path.Combine(Path.GetTempPath(), "m3tests-" + Guid.NewGuid().ToString("N"));
            new GameObject("GameManager");
            AppFacade.Instance.AddManager<GameConfigManager>(ManagerName.GameConfig);
            AppFacade.Instance.AddManager<PanelManager>(ManagerName.Panel);
            new GameObject("GeneralInput").AddComponent<GeneralInput>();
            var game = new GameObject("Match3Game").AddComponent<Match3Game>();
            // Disabling Match3Game keeps Unity from running its Start and Update; the steps below
            // do the work in its place.
            game.enabled = false;
            game.Root = new GameObject("Root").transform;
            game.chessboardMask = new GameObject("Mask").AddComponent<SpriteMask>();
            // The spawner's root is the game's board root, so spawned chips go under the same
            // transform.
            Spawner.Inst.Root = game.Root;

            PBLevelSetup setup = LevelManager.GetInstance().GetLevelSetup(levelIdx);
            // The level index leads to a setup entry, whose level_file names the XML that the
            // config manager parses into the level data.
            GlobalProfileData.GetInstance().SetLevelData(AppFacade.Instance.gameConfigManager.GetXmlByName<PBLevelSetting>(setup.level_file));
            // A null replay means a live game; passing a recorded replay makes the controller play
            // it back.
            GlobalProfileData.GetInstance().ReplayData = replay;
            GlobalProfileData.GetInstance().GameState = mode;
            // Setup, then the frame schedule, then Start: the same order as in the level scene.
            LevelController.Inst.Setup();
            FrameSchedule.Inst.Start();
            LevelController.Inst.Start();
            ChessBoard board = LevelController.Inst.Level.ChessBoard;
            // The first wait lets the opening fall and any reshuffle finish, so tests start on a
            // stable board.
            RunUntilWaiting(board);
            return board;
        }

        static GameStateMachine.eStateType GameState
        {
            get { return FSMManager.Inst.GameStateMachine.GetCurrentStateType(); }
        }

        static uint LeftSteps
        {
            get { return LevelController.Inst.Level.LevelGoal.LeftSteps; }
        }

        static bool Waiting(ChessBoard board)
        {
            // Three conditions at once: the game machine is in Wait, no cell is still moving, and
            // input waits for the user.
            return GameState == GameStateMachine.eStateType.Wait && board.IsChessboardStable()
                && FSMManager.Inst.InputStateMachine.GetCurrentStateType() == InputStateMachine.eStateType.WaitUserInput;
        }

        // pumps frames (at least one) until the condition holds
        void RunUntil(Func<bool> done, string what)
        {
            // Up to 6000 frames; the frame is stepped before the check, so the condition is never
            // accepted without at least one frame.
            for (int i = 0; i < 6000; i++)
            {
                EngineHost.Frame();
                // Exceptions are checked before the condition, so a frame that threw fails even if
                // the condition also holds.
                if (_exceptions.Count > 0)
                    throw new Exception(_exceptions[0]);
                if (done())
                    return;
            }
            // On timeout the message lists every cell that is not Filled or is locked for falling
            // or swapping, along with the game state.
            var locked = LevelController.Inst.Level.ChessBoard.Cells.Where(c => c.State != eCellState.Filled || c.LockFalling || c.LockSwap);
            throw new Exception(what + " not reached in " + GameState + "; unsettled cells " + string.Join(" ", locked.Select(c => c.Pos + ":" + c.State)));
        }

        void RunUntilWaiting(ChessBoard board)
        {
            RunUntil(() => Waiting(board), "waiting");
        }

        // what the board's input does for a press on one cell and then on another (or the same one)
        static void Swap(ChessBoard board, Position from, Position to)
        {
            board.SetSelectedPos(from);
            board.SetSelectedPos(to);
        }

        static void Tap(ChessBoard board, ICellChip chip)
        {
            Swap(board, chip.Cell.Pos, chip.Cell.Pos);
        }

        // a swap that matches; one that moves a chip of the given colour if there is one
        static Position[] FindSwap(ChessBoard board, EColor colour)
        {
            Position[] any = null;
            foreach (Cell cell in board.Cells)
                foreach (Position to in cell.Pos.Neighbors)
                {
                    // GetSwapMatchResult returns null for a swap that makes no match; positions
                    // off the board are skipped first.
                    if (board.GetCell(to) == null || board.GetSwapMatchResult(cell.Pos, to) == null)
                        continue;
                    // The first matching swap whose moving cell has the given colour wins;
                    // otherwise the first match found is kept, and null is returned if there is
                    // none.
                    if (cell.GetColor() == colour)
                        return new[] { cell.Pos, to };
                    any = any ?? new[] { cell.Pos, to };
                }
            return any;
        }

        static uint[] Chips(ChessBoard board)
        {
            // Empty cells read as 0, and the order is that of board.Cells, so two arrays can be
            // compared cell by cell.
            return board.Cells.Select(c => c.FirstChip == null ? 0 : c.FirstChip.ChipId).ToArray();
        }

        // the cells whose chips the given kinds of destruction take from now on
        static List<Position> Destroyed(params eCellDestroyType[] types)
        {
            var cells = new List<Position>();
            // The handler is never removed, so the list keeps filling until the test ends and only
            // counts what is destroyed after this call.
            CellLogicDelegate.Inst.OnCellChipDestroy += (cell, chip, param) =>
            {
                if (Array.IndexOf(types, param.DestroyType) >= 0)
                    cells.Add(cell.Pos);
            };
            return cells;
        }

        [Fact]
        public void LevelIsBuiltFromItsFile()
        {
            ChessBoard board = StartLevel(1);

            // Level 1 is a 49-cell board of plain colour chips with no match on it and at least
            // one swap that matches.
            Assert.Equal(49, board.Cells.Length);
            Assert.All(board.Cells, cell => Assert.Equal(eCellState.Filled, cell.State));
            Assert.All(board.Cells, cell => Assert.Equal(EChipType.CT_Color, cell.FirstChip.ChipType));
            Assert.False(board.CheckHasGlobalMatch());
            Assert.True(board.CheckHasSwapMatch());
        }

        [Fact]
        public void SwapThatMatchesIsClearedAndRefilled()
        {
            ChessBoard board = StartLevel(1);
            var destroyed = new List<ICell>();
            int spawned = 0;
            CellLogicDelegate.Inst.OnCellChipDestroy += (cell, chip, param) => destroyed.Add(cell);
            CellLogicDelegate.Inst.OnCellChipSpawnFromBirthPoint += (cell, chip, move) => spawned++;
            uint steps = LeftSteps;
            // The hint gives a matching swap and, in RotCells, the cells it clears; the chip on
            // OriginCell is expected to be taken.
            SwapTips.Result tip = LevelController.Inst.SwapTips.GetSwapTipsResult(2);
            ICellChip moved = tip.OriginCell.FirstChip;

            Swap(board, tip.OriginCell.Pos, tip.SwapTargetCell.Pos);
            RunUntilWaiting(board);

            Assert.Equal(steps - 1, LeftSteps);
            Assert.True(moved.Destroyed);
            Assert.Contains(tip.SwapTargetCell, destroyed);
            Assert.All(tip.RotCells, cell => Assert.Contains(cell, destroyed));
            // Each cleared chip must be replaced, so births from birth points are at least as many
            // as destructions.
            Assert.True(spawned >= destroyed.Count);
            Assert.All(board.Cells, cell => Assert.Equal(eCellState.Filled, cell.State));
            Assert.False(board.CheckHasGlobalMatch());
        }

        [Fact]
        public void SwapThatDoesNotMatchIsUndone()
        {
            ChessBoard board = StartLevel(1);
            // Only a pair that matches in neither direction is used, so the swap is sure to be
            // undone.
            Cell from = board.Cells.First(c => board.GetCell(c.Pos.Right) != null
                && board.GetSwapMatchResult(c.Pos, c.Pos.Right) == null && board.GetSwapMatchResult(c.Pos.Right, c.Pos) == null);
            Cell to = board.GetCell(from.Pos.Right);
            ICellChip fromChip = from.FirstChip, toChip = to.FirstChip;
            bool? swapped = null;
            // success is false for a swap that is turned back; swapped.Value throws if the event
            // never fired.
            CellLogicDelegate.Inst.OnCellChipSwap += (c1, c2, success, begin, frames, blocked) => swapped = success;
            uint steps = LeftSteps;

            Swap(board, from.Pos, to.Pos);
            RunUntilWaiting(board);

            Assert.False(swapped.Value);
            Assert.Same(fromChip, from.FirstChip);
            Assert.Same(toChip, to.FirstChip);
            Assert.Equal(steps, LeftSteps);
        }

        // level 2 is laid out so that each of these swaps completes one shape
        static readonly Position RocketFrom = new Position(2, 1), RocketTo = new Position(2, 0);
        static readonly Position RainbowFrom = new Position(2, 4), RainbowTo = new Position(2, 3);
        static readonly Position BombFrom = new Position(6, 3), BombTo = new Position(6, 2);
        static readonly Position KiteFrom = new Position(6, 7), KiteTo = new Position(5, 7);
        static readonly Position BoxPos = new Position(8, 5);

        // makes a bonus by the swap that completes its shape; gives it back once the board has settled (it may have
        // fallen) and the spawn protection of the chips that fell in has run out, so a blast takes all it reaches
        ICellChip MakeBonus(ChessBoard board, Position from, Position to)
        {
            ICellChip bonus = null;
            CellLogicDelegate.Inst.OnCellChipSpawn += (cell, chip, type) =>
            {
                // Only the first bonus chip spawned on the swap's target cell is kept; the result
                // is null if none appears there.
                if (bonus == null && cell.Pos == to && chip.ChipType == EChipType.CT_Bonus)
                    bonus = chip;
            };
            Swap(board, from, to);
            RunUntilWaiting(board);
            for (int i = 0; i < 60; i++)
                EngineHost.Frame();
            return bonus;
        }

        [Fact]
        public void FourInARowMakesARocketThatClearsItsLine()
        {
            ChessBoard board = StartLevel(2);
            ICellChip rocket = MakeBonus(board, RocketFrom, RocketTo);
            // Either rocket direction is accepted; inLine picks the rest of its column for a
            // vertical rocket and of its row for a horizontal one.
            bool vertical = rocket.Data.bonus_type == EBonusType.Bonus_VRocket;
            Assert.True(vertical || rocket.Data.bonus_type == EBonusType.Bonus_HRocket);
            Position at = rocket.Cell.Pos;
            Func<Position, bool> inLine = p => p != at && (vertical ? p.X == at.X : p.Y == at.Y);
            var chips = board.Cells.Where(c => inLine(c.Pos) && c.GetChipBonusType() == EBonusType.Bonus_None).Select(c => c.Pos).ToList();
            var bonuses = board.Cells.Where(c => inLine(c.Pos) && c.GetChipBonusType() != EBonusType.Bonus_None).Select(c => c.Pos).ToList();
            // Plain chips and bonuses in the line are listed before the tap; a bonus there is set
            // off rather than counted as a rocket hit.
            var hit = Destroyed(eCellDestroyType.DestroyByHRocket, eCellDestroyType.DestroyByVRocket);
            var fired = new List<Position>();
            BonusLogicDelegate.Inst.OnBonusTrigger += (pos, triggers) => fired.Add(pos);

            Tap(board, rocket);
            RunUntilWaiting(board);

            // it takes every chip of its line and fires the bonuses there
            Assert.Equal(chips.OrderBy(p => p.X + p.Y), hit.Where(inLine).OrderBy(p => p.X + p.Y));
            // Every bonus in the line must be among the triggered positions; the fired set may
            // hold more, such as the rocket itself.
            Assert.Superset(new HashSet<Position>(bonuses), new HashSet<Position>(fired));
        }

        [Fact]
        public void TShapeMakesABombThatClearsAroundIt()
        {
            ChessBoard board = StartLevel(2);
            ICellChip bomb = MakeBonus(board, BombFrom, BombTo);
            Assert.Equal(EBonusType.Bonus_Bomb, bomb.Data.bonus_type);
            Position at = bomb.Cell.Pos;
            // 5 x 5 without the corners
            int reached = board.Cells.Count(c => c.Pos != at && Math.Abs(c.Pos.X - at.X) <= 2 && Math.Abs(c.Pos.Y - at.Y) <= 2
                && Math.Abs(c.Pos.X - at.X) + Math.Abs(c.Pos.Y - at.Y) < 4);
            var hit = Destroyed(eCellDestroyType.DestroyByBomb);

            Tap(board, bomb);
            RunUntilWaiting(board);

            Assert.Equal(reached, hit.Count);
        }

        [Fact]
        public void SquareMakesAKiteThatFliesToTheGoal()
        {
            ChessBoard board = StartLevel(2);
            ICellChip kite = MakeBonus(board, KiteFrom, KiteTo);
            Assert.Equal(EBonusType.Bonus_Kite, kite.Data.bonus_type);
            var targets = new List<Position>();
            // The kite's first flight must go to the box at BoxPos, and after the blast the box's
            // grade is below 1.
            BonusLogicDelegate.Inst.OnBonusKiteFly += (pos, target, type, frames) => targets.Add(target.Pos);
            var hit = Destroyed(eCellDestroyType.DestroyByKite);
            ICellChip box = board.GetCell(BoxPos).FirstChip;

            Tap(board, kite);
            RunUntilWaiting(board);

            // Besides its flight, the kite takes at least three cells around itself.
            Assert.True(hit.Count >= 3, "the kite's cross took " + hit.Count);
            Assert.Equal(BoxPos, targets[0]);
            Assert.True(box.Grade < 1);
        }

        [Fact]
        public void FiveInARowMakesARainbowThatTakesAColour()
        {
            ChessBoard board = StartLevel(2);
            ICellChip rainbow = MakeBonus(board, RainbowFrom, RainbowTo);
            Assert.Equal(EBonusType.Bonus_Rainbow, rainbow.Data.bonus_type);
            Cell neighbour = board.GetCell(rainbow.Cell.Pos.Up);
            // The count includes the neighbour itself, and the rainbow must take every cell of
            // that colour.
            int sameColour = board.Cells.Count(c => c.GetColor() == neighbour.GetColor());
            var hit = Destroyed(eCellDestroyType.DestroyByRainbow);

            Swap(board, rainbow.Cell.Pos, neighbour.Pos);
            RunUntilWaiting(board);

            Assert.Equal(sameColour, hit.Count);
        }

        [Fact]
        public void RocketSwappedWithBombFiresBoth()
        {
            ChessBoard board = StartLevel(2);
            var hit = Destroyed(eCellDestroyType.DestroyByHBomb, eCellDestroyType.DestroyByVBomb);
            bool combined = false;
            BonusLogicDelegate.Inst.OnBonusRocketBombCombine += (pos, chip1, chip2) => combined = true;

            // the rocket and the bomb lie side by side in the top left corner
            Swap(board, new Position(0, 8), new Position(1, 8));
            RunUntilWaiting(board);

            Assert.True(combined);
            // Firing both kinds of rocket-bomb blast takes at least as many cells as the board's
            // width plus height.
            Assert.True(hit.Count >= board.Data.width + board.Data.height, "the combination took " + hit.Count);
        }

        // taps a cell with a hammer in hand through the input: the board casts a ray from the main camera to the
        // cell's collider with its CellInput (the display's DisplayCell makes them) on the level scene's event system
        void Hammer(ChessBoard board, Position pos)
        {
            var camera = new GameObject("Main Camera").AddComponent<Camera>();
            camera.tag = "MainCamera";
            camera.orthographic = true;
            // The orthographic camera sits at z = -10 and looks at the origin, where the cell's
            // collider is, so WorldToScreenPoint gives a pointer that hits the collider.
            camera.transform.position = new Vector3(0, 0, -10);
            var cell = new GameObject("Cell");
            cell.AddComponent<BoxCollider>();
            cell.AddComponent<CellInput>().Pos = pos;
            var events = new GameObject("EventSystem");
            events.AddComponent<UnityEngine.EventSystems.EventSystem>();

            board.SetSelectedBooster(eBoosterType.Hammer);
            EngineHost.SetMousePosition(camera.WorldToScreenPoint(cell.transform.position));
            EngineHost.SetMouseButton(0, true);
            // The button is held for a single frame, and the booster acts on that one press.
            EngineHost.Frame();
            EngineHost.SetMouseButton(0, false);
            RunUntilWaiting(board);
            // The objects are destroyed at once, so a second call makes a new camera and event
            // system and never meets two tagged MainCamera.
            UnityEngine.Object.DestroyImmediate(cell);
            UnityEngine.Object.DestroyImmediate(camera.gameObject);
            UnityEngine.Object.DestroyImmediate(events);
        }

        [Fact]
        public void BoxIsDamagedDownItsGrades()
        {
            // run as the level editor runs a level: no player's booster stock to take the hammers from
            ChessBoard board = StartLevel(2, null, GlobalProfileData.PlayState.E_Editor);
            ICellChip box = board.GetCell(BoxPos).FirstChip;
            Assert.Equal(1, box.Grade);
            var grades = new List<int>();
            // The box's grade is recorded after each loss, so grades[0] is the grade left after
            // the match.
            CellLogicDelegate.Inst.OnCellChipMinusGrade += (cell, chip, param) => { if (chip == box) grades.Add(chip.Grade); };

            // a match next to it takes one grade, and hits take what is left
            Swap(board, new Position(6, 5), new Position(7, 5));
            RunUntilWaiting(board);
            Assert.Equal(0, grades[0]);
            // At most two hammers are used, and the loop stops as soon as the box is gone.
            for (int i = 0; i < 2 && !box.Destroyed; i++)
                Hammer(board, BoxPos);

            Assert.True(box.Destroyed);
            Assert.True(LevelController.Inst.Level.LevelGoal.IsCollected(box.ChipId));
        }

        [Fact]
        public void HammerTakesTheChipItHits()
        {
            ChessBoard board = StartLevel(1, null, GlobalProfileData.PlayState.E_Editor);
            Position pos = new Position(3, 3);
            ICellChip chip = board.GetCell(pos).FirstChip;
            uint steps = LeftSteps;

            Hammer(board, pos);

            Assert.True(chip.Destroyed);
            Assert.NotSame(chip, board.GetCell(pos).FirstChip);
            Assert.Equal(eCellState.Filled, board.GetCell(pos).State);
            // Using the hammer takes no step, and the cell is filled again by a new chip.
            Assert.Equal(steps, LeftSteps);
            Assert.Equal(1, LevelController.Inst.LevelBoosters["31"]);
        }

        [Fact]
        public void CollectedGoalsCompleteTheLevelAndLeftStepsTurnIntoBonuses()
        {
            ChessBoard board = StartLevel(1);
            var turned = new List<Cell>();
            LevelLogicDelegate.Inst.OnStepToBonus += cell => turned.Add(cell);
            LevelGoal goal = LevelController.Inst.Level.LevelGoal;

            // level 1 asks for red chips
            for (int move = 0; move < 15 && !goal.IsAllCollected(); move++)
            {
                Position[] swap = FindSwap(board, EColor.Color_Red);
                Swap(board, swap[0], swap[1]);
                // The wait also ends on full collection, because once the goals are met the board
                // can go on to the ending without waiting for input again.
                RunUntil(() => Waiting(board) || goal.IsAllCollected(), "move " + move);
            }
            RunUntil(() => GameState == GameStateMachine.eStateType.GameSuccess, "success");

            LevelController level = LevelController.Inst;
            Assert.True(level.IsPassed);
            Assert.True(level.FinishLeftSteps > 0);
            // Each step left at success turns into one bonus on the board; all of them are fired,
            // leaving 0 steps and no bonus on the board.
            Assert.Equal(level.FinishLeftSteps, turned.Count);
            Assert.Equal(0u, LeftSteps);
            Assert.False(board.HasBonusInChessBoard());
            // The gold awarded at the end must come to more than 20.
            Assert.True(level.EndingAwardGold > 20, "gold " + level.EndingAwardGold);
        }

        [Fact]
        public void OutOfStepsOffersStepsThenFails()
        {
            // level 3 gives one step
            ChessBoard board = StartLevel(3);
            Position[] swap = FindSwap(board, EColor.Color_None);

            Swap(board, swap[0], swap[1]);
            // With its single step spent, the game offers more steps in place of failing at once.
            RunUntil(() => GameState == GameStateMachine.eStateType.AddSteps, "offer of steps");
            Assert.Equal(0u, LeftSteps);
            // the continue panel answers no
            MonoBehaviourSingle<ClientEventManager>.instance.PushEvent(3000, true, 0f, false);
            RunUntil(() => GameState == GameStateMachine.eStateType.GameFail, "fail");

            Assert.False(LevelController.Inst.IsPassed);
        }

        [Fact]
        public void DeadBoardIsReshuffled()
        {
            // level 3 is laid out with no move
            ChessBoard board = StartLevel(3);

            // The reshuffle leaves a board with a swap that matches and no match already on it.
            Assert.True(board.CheckHasSwapMatch());
            Assert.False(board.CheckHasGlobalMatch());
            // The first-layer chip ids of the file are read in board.Cells order, so they line up
            // with Chips(board).
            uint[] laidOut = board.Cells.Select(c => board.Data.cells.First(d => d.pos.x == c.Pos.X && d.pos.y == c.Pos.Y).cell_layer[0].chip_id).ToArray();
            Assert.NotEqual(laidOut, Chips(board));
            // The same ids in a different order: the reshuffle moves the chips but neither adds
            // nor removes any.
            Assert.Equal(laidOut.OrderBy(id => id), Chips(board).OrderBy(id => id));
        }

        [Fact]
        public void BirthPatternGroupsAreReadByTheirOwnType()
        {
            PBBirthPatternGroup Group(EChipType type, int link, params uint[] chips)
            {
                var pattern = new PBBirthPattern { pattern_id = 0, link = link };
                pattern.chips.AddRange(chips.Select(id => new PBChipInfo { chip_id = id }));
                var group = new PBBirthPatternGroup { birth_type = type };
                group.birth_pattern.Add(pattern);
                return group;
            }
            // the same chip limited in the collection and the block group, and the setting read twice
            var groups = new List<PBBirthPatternGroup>
            {
                Group(EChipType.CT_InitGroup, -1, 1, 2, 3), Group(EChipType.CT_InitRandom, -1, 4),
                Group(EChipType.CT_Collection, 2, 5), Group(EChipType.CT_Block, 3, 5),
            };
            var setting = new BirthPointSetting();
            // Init runs twice with the same groups, and the counts must not double: three chips
            // for the init group, one for random.
            setting.Init(new List<PBBirthPattern>(), groups, max => 0);
            setting.Init(new List<PBBirthPattern>(), groups, max => 0);

            Assert.Equal(3, setting.GetRandElementCount(EChipType.CT_InitGroup, 0));
            Assert.Equal(1, setting.GetRandElementCount(EChipType.CT_InitRandom, 0));
        }

        [Fact]
        public void ReplayPlaysBackToTheSameBoard()
        {
            ChessBoard board = StartLevel(1);
            for (int move = 0; move < 2; move++)
            {
                Position[] swap = FindSwap(board, EColor.Color_None);
                Swap(board, swap[0], swap[1]);
                RunUntilWaiting(board);
            }
            uint[] played = Chips(board);
            PBMatch3Replay replay = ReplayWriter.Inst.Replay;
            // ReplayWriter records one entry per move, so two moves give two records.
            Assert.Equal(2, replay.records.Count);

            board = StartLevel(1, replay);
            // Playback counts as finished only once the frame count passes the second record's
            // frame and the board waits again.
            RunUntil(() => FrameSchedule.Inst.FrameCount > replay.records[1].frame_count && Waiting(LevelController.Inst.Level.ChessBoard), "replay");

            // The replayed board must hold the same chip in every cell as the live one, and the
            // same steps must be left.
            Assert.Equal(played, Chips(board));
            Assert.Equal(13u, LeftSteps);
        }
    }
}
