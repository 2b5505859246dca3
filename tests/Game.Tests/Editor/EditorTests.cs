/*
 * Drives the level editor end to end through the engine host: each test enters the editor scene,
 * plays mouse presses, drags and text entry on the editor's canvas, and then checks the level data
 * held by the editor's singletons. The constructor gives each test instance its own temporary
 * persistent-data folder, forces a 1920x1080 screen and hooks the Player's scene builder; Dispose
 * undoes all of this and restores the screen size and game state that the fields captured. The
 * helpers build on each other: Click, Press and Drag all end in Pointer, which steps EngineHost
 * frames, while Select, NewLevel, SaveAs, SetGoal and AddPattern turn clicks into editor actions.
 * Some tests run inside InNewProgram and start through StartProgram, as the launcher does; the
 * others load the scene with StartEditor. One test runs a local GameServer for sign-in, upload and
 * pull.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using IxneLix.Common.Config;
using IxneLix.Common.Game;
using LuaFramework;
using MatchGame.MatchEditor;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using static Game.Tests.Start.ProgramTests;
using Object = UnityEngine.Object;

namespace Game.Tests.Editor
{
    /// <summary>
    /// The level editor as the engine starts it: its scene is loaded, and the Player builds the scene's objects from
    /// the view EditorUI/EditorScene. The test then plays the user: it clicks the editor's buttons and presses and
    /// releases the pointer over the grid's cells.
    /// </summary>
    public class EditorTests : IDisposable
    {
        const string EditorSceneName = "LevelEditor";
        /// <summary>
        /// The Guid makes the folder unique to each test class instance, and xUnit builds one
        /// instance per test, so saved data never carries over between tests; Dispose deletes it
        /// recursively.
        /// </summary>
        readonly string m_Data = Path.Combine(Path.GetTempPath(), "editor-tests-" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// Field initializers run before the constructor body, so these hold the host's screen size
        /// and the global play state from before this test changed them, and Dispose puts them
        /// back.
        /// </summary>
        readonly int m_ScreenWidth = EngineHost.ScreenWidth, m_ScreenHeight = EngineHost.ScreenHeight;
        readonly GlobalProfileData.PlayState m_State = GlobalProfileData.GetInstance().GameState;

        /// <summary>
        /// Data and Chips re-read their singletons on every use, so after a scene reload they still
        /// point at the current managers.
        /// </summary>
        static EditorLevelDataMgr Data => EditorLevelDataMgr.GetInstance();
        static EditorChipResourceMgr Chips => EditorChipResourceMgr.GetInstance();
        /// <summary>
        /// This is the library folder named "Tests": SaveAs is expected to land there (garden_.xml
        /// in SavedLevelLoadsBack...), and the Open dialog lists it under that name.
        /// </summary>
        string Library => ResourcesPath.AppContentPath + "Levels/Local/Tests/";

        public EditorTests()
        {
            // Reset runs first, so the data path, screen size and scene hook set below apply to
            // the fresh host.
            EngineHost.Reset();
            EngineHost.PersistentDataPath = m_Data;
            // A fixed screen size keeps the screen points that Click and Press compute the same
            // from run to run.
            EngineHost.ScreenWidth = 1920;
            EngineHost.ScreenHeight = 1080;
            // Without this hook, loading the editor scene would not build its objects from
            // EditorUI/EditorScene. Dispose removes the hook before it calls Reset.
            EngineHost.SceneBuilding += Player.BuildScene;
            // The folder must exist before the editor starts: SaveAs saves into the first folder
            // listed, and the tests expect that folder to be this one.
            Directory.CreateDirectory(Library);
        }

        public void Dispose()
        {
            // The handler is unhooked before Reset, so later tests in the same process never build
            // scenes through this instance's subscription.
            EngineHost.SceneBuilding -= Player.BuildScene;
            EngineHost.Reset();
            EngineHost.ScreenWidth = m_ScreenWidth;
            EngineHost.ScreenHeight = m_ScreenHeight;
            // StartEditor sets the process-wide profile to E_Editor; restoring the captured state
            // keeps other test classes from inheriting editor mode.
            GlobalProfileData.GetInstance().GameState = m_State;
            // The recursive delete removes everything the editor wrote under the persistent data
            // path during the test.
            Directory.Delete(m_Data, true);
        }

        /// <summary>
        /// Plays the start chain's part (the GameManager object with the config manager, the editor state that
        /// LauncherGame sets) and enters the editor scene; the grid lays itself out and the last level is reloaded.
        /// </summary>
        static void StartEditor()
        {
            new GameObject("GameManager");
            // Removing and then adding means each start registers its own GameConfigManager under
            // the GameConfig name, whatever an earlier test left behind.
            AppFacade.Instance.RemoveManager(ManagerName.GameConfig);
            AppFacade.Instance.AddManager<GameConfigManager>(ManagerName.GameConfig);
            // The state is set before LoadScene, as the launcher would do, so the scene starts up
            // as the editor.
            GlobalProfileData.GetInstance().GameState = GlobalProfileData.PlayState.E_Editor;
            SceneManager.LoadScene(EditorSceneName);
            // RunUntil reports whether the condition came true; the assert fails the test if
            // EditorMainWindow.Inst never appears.
            Assert.True(EngineHost.RunUntil(() => EditorMainWindow.Inst != null));
            EngineHost.RunSeconds(2f);
        }

        /// <summary>
        /// Paths are relative to Canvas_Editor. Transform.Find returns null for a missing path, so
        /// a wrong path ends in a NullReferenceException on .gameObject rather than a false pass.
        /// </summary>
        static GameObject Find(string path) => GameObject.Find("Canvas_Editor").transform.Find(path).gameObject;
        /// <summary>
        /// GameObject.Find sees only active objects, so the named panel must already be open when
        /// this is called.
        /// </summary>
        static T Panel<T>(string name) where T : Component => GameObject.Find(name).GetComponent<T>();

        /// <summary>A pointer click on the middle of an object of the editor's overlay canvases (their world space is the screen's).</summary>
        static void Click(GameObject go, int button = 0)
        {
            // The cast needs a RectTransform. rect.center is in local space, and TransformPoint
            // turns it into world space, which on these overlay canvases is screen pixels.
            var rect = (RectTransform)go.transform;
            Pointer(button, rect.TransformPoint(rect.rect.center));
            // Two extra frames let the UI event system deliver the click and the handler run
            // before the caller reads state.
            EngineHost.RunFrames(2);
        }

        /// <summary>The mouse's button pressed and released at the points given (a frame each, moving between them).</summary>
        static void Pointer(int button, params Vector2[] path)
        {
            // Moving to the first point a frame before pressing makes the press happen at that
            // point and not where the mouse last was; path must hold at least one point.
            EngineHost.SetMousePosition(path[0]);
            EngineHost.Frame();
            EngineHost.SetMouseButton(button, true);
            // The button stays held for one frame at each point. A single point gives a press and
            // release in one place; Drag with three cells gives 1 + 3 + 1 = 5 frames.
            foreach (var at in path)
            {
                EngineHost.SetMousePosition(at);
                EngineHost.Frame();
            }
            // The release comes only after the last point's frame, so the editor sees the drag end
            // on the last cell.
            EngineHost.SetMouseButton(button, false);
            EngineHost.Frame();
        }

        /// <summary>
        /// Setting InputField.text only raises onValueChanged. Invoking onEndEdit by hand stands in
        /// for the user confirming the edit, which is what the moves, seed, score and hero fields
        /// react to in these tests.
        /// </summary>
        static void Type(InputField field, string text)
        {
            field.text = text;
            field.onEndEdit.Invoke(text);
        }

        /// <summary>Presses and releases a pointer button over a cell of the grid (or over the edge of it nearest to 'at').</summary>
        static void Press(int x, int y, PointerEventData.InputButton button = PointerEventData.InputButton.Left, Vector2? at = null)
        {
            // When at is null the target is the centre of the cell's grid rect, used as a screen
            // point; at lets a test aim at an edge, as the wall test does two pixels inside the
            // right side.
            Pointer((int)button, at ?? Find("EditorGridPanel").GetComponent<EditorGridPanel>().GetGridRect(x, y).center);
            // Thirty frames give the editor time to apply the stroke before the caller reads the
            // board data.
            EngineHost.RunFrames(30);
        }

        /// <summary>Presses over the first cell, drags over the others and releases over the last.</summary>
        static void Drag(params (int x, int y)[] cells)
        {
            var grid = Find("EditorGridPanel").GetComponent<EditorGridPanel>();
            // Each cell adds one held frame at its centre, so the editor sees the pointer pass
            // through the cells in the order given.
            Pointer(0, cells.Select(c => grid.GetGridRect(c.x, c.y).center).ToArray());
            EngineHost.RunFrames(30);
        }

        static void Select(EChipType type)
        {
            // First throws if no menu item carries a tool of this chip type; the assert then
            // confirms that the click really switched EditorBrush.Current.
            Click(Find("ChipMenu/Content").GetComponentsInChildren<UIChipMenu>().First(m => m.ChipTool.chip_type == type).gameObject);
            Assert.Equal(type, EditorBrush.Current.BrushType);
        }

        /// <summary>A new level: the default board of the landscape display, drawn on the grid.</summary>
        static void NewLevel()
        {
            Click(Find("LeftPanel/New"));
            // The confirmation panel does not always appear; its enter button is clicked only when
            // GameObject.Find finds it active.
            var confirm = GameObject.Find("UINewLevelPanel");
            if (confirm != null)
                Click(confirm.transform.Find("Background/enter").gameObject);
            // One second lets the default board be rebuilt and drawn on the grid before the test
            // paints on it.
            EngineHost.RunSeconds(1f);
        }

        /// <summary>Saves the level as a new one into the library's (first) folder.</summary>
        static string SaveAs(string name)
        {
            Click(Find("LeftPanel/SaveAs"));
            EngineHost.RunFrames(5);
            var dialog = Panel<EditorUISaveLevel>("UISaveLevel");
            // The first folder toggle chooses where to save; the tests rely on it being the
            // library's Tests folder.
            Click(dialog.FoldersRectTransform.GetComponentsInChildren<Toggle>().First().gameObject);
            dialog.InputField.text = name;
            Click(dialog.transform.Find("ok").gameObject);
            EngineHost.RunFrames(5);
            // The path comes from the editor after saving, not from the name typed: "garden"
            // yields Library + "garden_.xml" in the load test.
            return Data.CurrentLevel.FullPath;
        }

        /// <summary>The Player's editor start (--editor): the launcher opens the editor, which makes the level library
        /// on the first start and reloads the last level.</summary>
        [Fact]
        public void StartMakesTheLibraryAndReloadsTheLastLevel() => InNewProgram(() =>
        {
            // Setting EditorScene before StartProgram sends the launcher into the editor and not
            // the game.
            Player.EditorScene = "LevelEditor";
            StartProgram();
            Assert.True(EngineHost.RunUntil(() => EditorMainWindow.Inst != null, 30));
            EngineHost.RunFrames(2);
            Assert.Equal(GlobalProfileData.PlayState.E_Editor, GlobalProfileData.GetInstance().GameState);
            // File.Copy throws if the "M3 Level Lib/Local" folder is missing, so this copy also
            // checks that the first start created the library.
            string file = ResourcesPath.AppContentPath + "Levels/M3 Level Lib/Local/start_7.xml";
            File.Copy(Path.Combine(Application.streamingAssetsPath, "default_landscape.xml"), file);
            // The file is named as the last level only after the editor is up; the asserts below
            // show that it is loaded within the following two seconds.
            PlayerPrefs.SetString("LastLevelFile", file);
            EngineHost.RunSeconds(2f);

            Assert.Equal(file, Data.CurrentLevel.FullPath);
            // The grid panel has one ECells entry per board cell, 99 for the default board, as
            // NewLevelStartsFromTheDefaultBoard also checks.
            Assert.Equal(99, Find("EditorGridPanel/Content/GridChipPanel").GetComponent<EditorGridChipPanel>().ECells.Count);
        });

        [Fact]
        public void NewLevelStartsFromTheDefaultBoard()
        {
            StartEditor();
            NewLevel();
            Select(EChipType.CT_Background);
            // Cell (502, -502) lies outside the default board, so the background brush adds a new
            // board cell there.
            Press(502, -502);
            Assert.NotNull(Data.GetBoardCell(502, -502));
            NewLevel();

            // The second new level drops the added cell and returns to the default 99 cells and 30
            // steps (GoalSetp).
            Assert.Null(Data.GetBoardCell(502, -502));
            Assert.Equal(99, Data.CellsCount);
            Assert.Equal(30u, Data.GoalSetp);
            Assert.Equal(99, Find("EditorGridPanel/Content/GridChipPanel").GetComponent<EditorGridChipPanel>().ECells.Count);
        }

        [Fact]
        public void EachBrushPaintsAndErasesACell()
        {
            StartEditor();
            NewLevel();
            // Has throws, and does not return false, when GetBoardCell gives no cell at that
            // position.
            uint Chip(EChipType t) => Chips.GetChipByType(t).chip_id;
            bool Has(int x, int y, EChipType t) => Data.GetBoardCell(x, y).cell_layers.Any(l => l.chip_id == Chip(t));
            var grid = Find("EditorGridPanel").GetComponent<EditorGridPanel>();

            Select(EChipType.CT_Background);
            Press(502, -502);
            Assert.NotNull(Data.GetBoardCell(502, -502));
            // For the background brush, a right press removes the whole board cell, not just one
            // layer.
            Press(502, -502, PointerEventData.InputButton.Right);
            Assert.Null(Data.GetBoardCell(502, -502));

            // Each layer brush is painted and then erased on the same cell; the type name is the
            // assert message, so a failure names the brush.
            foreach (var type in new[] { EChipType.CT_Color, EChipType.CT_Block, EChipType.CT_Jelly, EChipType.CT_Mailbox, EChipType.CT_Henhouse })
            {
                Select(type);
                Press(506, -502);
                Assert.True(Has(506, -502, type), type.ToString());
                Press(506, -502, PointerEventData.InputButton.Right);
                Assert.False(Has(506, -502, type), type.ToString());
            }

            // The birth point is stored on the cell's birth_point and not as a layer; erasing sets
            // it back to null.
            Select(EChipType.CT_BirthPoint);
            Press(506, -503);
            Assert.Equal(EChipType.CT_BirthPoint, Data.GetBoardCell(506, -503).birth_point.pattern_type);
            Press(506, -503, PointerEventData.InputButton.Right);
            Assert.Null(Data.GetBoardCell(506, -503).birth_point);

            Select(EChipType.CT_CollectionEntry);
            Press(506, -508);
            Assert.True(Data.GetBoardCell(506, -508).collection_point);
            Press(506, -508, PointerEventData.InputButton.Right);
            Assert.False(Data.GetBoardCell(506, -508).collection_point);

            Select(EChipType.CT_Gravity);
            // After two presses on the same cell its gravity reads Side_Right; the right press on
            // the cell next to it leaves Side_Bottom there, and the last assert checks that the
            // grid panel's ECells entry agrees with the data.
            Press(507, -504);
            Press(507, -504);
            Assert.Equal(ESide.Side_Right, Data.GetBoardCell(507, -504).gravity_side);
            Press(506, -504, PointerEventData.InputButton.Right);
            Assert.Equal(ESide.Side_Bottom, Data.GetBoardCell(506, -504).gravity_side);
            Assert.Equal(ESide.Side_Bottom, Find("EditorGridPanel/Content/GridChipPanel").GetComponent<EditorGridChipPanel>().ECells[new Pos(506, -504)].gravity_side);

            Select(EChipType.CT_Wall);
            var cell = grid.GetGridRect(508, -504);
            // Pressing two pixels inside the cell's right edge makes the wall brush pick the right
            // side: a placed side has grade 0, and erasing sets that side's grade to -1 while the
            // wall layer stays on the cell.
            Press(508, -504, at: new Vector2(cell.xMax - 2, cell.center.y));
            Assert.Equal(0, Data.GetBoardCell(508, -504).cell_layers.First(l => l.chip_id == Chip(EChipType.CT_Wall)).sides[(int)ECellwallDir.right].grade);
            Press(508, -504, PointerEventData.InputButton.Right, new Vector2(cell.xMax - 2, cell.center.y));
            Assert.Equal(-1, Data.GetBoardCell(508, -504).cell_layers.First(l => l.chip_id == Chip(EChipType.CT_Wall)).sides[(int)ECellwallDir.right].grade);

            Select(EChipType.CT_Case2x1);
            Press(509, -506);
            Assert.True(Has(509, -506, EChipType.CT_Case2x1));
            // Painting the 2x1 case on (509, -506) makes that cell the mastercell of (510, -506);
            // the right press on the covered cell removes the case from its master.
            Assert.Same(Data.GetBoardCell(509, -506), Data.GetBoardCell(510, -506).mastercell);
            Press(510, -506, PointerEventData.InputButton.Right);
            Assert.False(Has(509, -506, EChipType.CT_Case2x1));

            Select(EChipType.CT_ConveyorBelt);
            Drag((506, -505), (507, -505), (508, -505));
            // The belt cells take indexes 0, 1, 2 in the order they were dragged; Single also
            // checks that each cell got exactly one belt layer.
            Assert.Equal(new[] { 0, 1, 2 }, new[] { 506, 507, 508 }.Select(x => Data.GetBoardCell(x, -505).cell_layers.Single(l => l.chip_id == Chip(EChipType.CT_ConveyorBelt)).group_info.index));
            // (506, -507) and (507, -508) are diagonal to each other, and the assert checks that
            // no belt is laid on the first cell.
            Drag((506, -507), (507, -508));
            Assert.False(Has(506, -507, EChipType.CT_ConveyorBelt));
            Press(508, -505, PointerEventData.InputButton.Right);
            Assert.False(Has(508, -505, EChipType.CT_ConveyorBelt));

            // a path broken by a jump is taken off, and the cells dragged over after it start no path
            Select(EChipType.CT_Gnomes);
            Drag((506, -509), (507, -509), (509, -509), (508, -509));
            Assert.DoesNotContain(new[] { 506, 507, 508 }, x => Has(x, -509, EChipType.CT_Gnomes));
            // a red carpet path of one cell is taken off and leaves the earlier path's carpet where it is
            Select(EChipType.CT_RedCarpetPath);
            // Three cells give the carpet at the start and the end piece on the last cell.
            Drag((506, -501), (507, -501), (508, -501));
            Assert.True(Has(506, -501, EChipType.CT_RedCarpet) && Has(508, -501, EChipType.CT_RedCarpetEnd));
            Press(510, -501);
            Assert.False(Has(510, -501, EChipType.CT_RedCarpetPath));
            Assert.True(Has(506, -501, EChipType.CT_RedCarpet) && Has(508, -501, EChipType.CT_RedCarpetEnd));

            Select(EChipType.CT_Portal);
            // With only two points the drag links the end cells, and the start cell's teleporter
            // points at x = 512.
            Drag((504, -506), (512, -506));
            Assert.Equal(512, Data.GetBoardCell(504, -506).teleporter.x);
            Press(504, -506, PointerEventData.InputButton.Right);
            Assert.Null(Data.GetBoardCell(504, -506).teleporter);

            Select(EChipType.CT_Camera);
            Press(504, -501);
            // Single checks that one press made exactly one camera in the camera manager.
            Assert.Single(EditorCameraManager.GetInstance().Cameras);
        }

        [Fact]
        public void GoalsMovesSeedScoresChancesPatternsAndGroupsAreSet()
        {
            StartEditor();
            NewLevel();
            var level = Data.CurrentLevel;

            // Type fires onEndEdit, which writes straight into the current level's goal and first
            // seed entry.
            Type(Find("FeaturePanel/Moves/InputField").GetComponent<InputField>(), "25");
            Type(Find("FeaturePanel/Seed/InputField").GetComponent<InputField>(), "77");
            Assert.Equal(25u, level.level_goal.limit_steps);
            Assert.Equal(77u, level.level_seeds[0].seed);

            Click(Find("OperationPanel/Scores"));
            // input_2 is the second star's field: only that entry changes, giving 100, 450, 500.
            Type(GameObject.Find("UIScorePanel").transform.Find("bg/input_2").GetComponent<InputField>(), "450");
            Assert.Equal(new uint[] { 100, 450, 500 }, level.level_goal.star_scores);
            Click(GameObject.Find("UIScorePanel").transform.Find("bg/close_btn").gameObject);

            uint goal = Chips.GetChipByType(EChipType.CT_Block).chip_id;
            var goalButtons = Find("TargetSetPanel/Scroll_View/Viewport/root");
            // The button whose number text is hidden is the add button; the one showing "10" is a
            // goal already on the default level.
            SetGoal(goalButtons.GetComponentsInChildren<Button>().First(b => !b.transform.Find("number").gameObject.activeSelf), goal, 12);
            SetGoal(goalButtons.GetComponentsInChildren<Button>().First(b => b.transform.Find("number").GetComponent<Text>().text == "10"), 2, 5);
            Assert.Equal(new[] { "5", "12" }, goalButtons.GetComponentsInChildren<Text>().Select(t => t.text));
            // Editing the existing goal keeps its place, so (2, 5) comes before the new block goal
            // with 12, as the button texts "5", "12" show too.
            Assert.Equal(new[] { (2u, 5u), (goal, 12u) }, level.level_goal.collections.Select(c => (c.chip_id, c.number)));

            Click(Find("OperationPanel/Chance"));
            var item = GameObject.Find("UIChanceSetting").GetComponentsInChildren<EditorChanceSettingItemPanel>()[0];
            // Only .text is set here, so the chance item must react to onValueChanged: the first
            // chip's weight becomes 40 at once.
            item.ChanceInputField.text = "40";
            Assert.Equal(40u, level.level_bp.chips[0].weight);
            Click(GameObject.Find("UIChanceSetting").transform.Find("close").gameObject);

            uint colour = Chips.GetChipByType(EChipType.CT_Color).chip_id;
            // After AddPattern the level has one weighted pattern holding the single colour chip,
            // and painting with that brush sets the cell's birth point to the weighted type.
            AddPattern(EChipType.CT_BirthPointWeight, "brithpoint_weightPanel", colour);
            Assert.Equal(colour, level.level_weight_bp.Single().chips.Single().chip_id);
            Press(506, -503);
            Assert.Equal(EChipType.CT_BirthPointWeight, Data.GetBoardCell(506, -503).birth_point.pattern_type);

            AddPattern(EChipType.CT_InitRandom, "random_chipPanel", colour);
            // The init-random pattern is read back through GetChipTypyList, and painting adds the
            // CT_InitRandom chip as a layer on the cell.
            Assert.Equal(colour, Data.GetChipTypyList(EChipType.CT_InitRandom).Single().chips.Single().chip_id);
            Press(507, -504);
            Assert.Contains(Data.GetBoardCell(507, -504).cell_layers, l => l.chip_id == Chips.GetChipByType(EChipType.CT_InitRandom).chip_id);
        }

        [Fact]
        public void HeroesAndBackgroundsAreSet()
        {
            StartEditor();
            NewLevel();

            Click(Find("OperationPanel/Heroes"));
            var heroes = GameObject.Find("UIHeroSettingPanel").transform;
            // A hero is added first, so the chips field below edits it; Single checks that exactly
            // one hero exists.
            Click(heroes.Find("heros/content/btns/add_btn").gameObject);
            Type(heroes.Find("setting_bg/bg/chips/InputField").GetComponent<InputField>(), "3");
            Assert.Equal(3, Data.CurrentLevel.level_heros.Single().skill.init_item.number);

            Click(Find("OperationPanel/Backgrounds"));
            // The first background button in the panel is picked, and its object name must then
            // appear in level_background.
            var background = GameObject.Find("UIBackgroundPanel").transform.Find("All/Viewport/Content").GetComponentsInChildren<Button>()[0];
            Click(background.gameObject);
            Assert.Contains(background.name, Data.CurrentLevel.level_background);
        }

        /// <summary>Clicks a goal button (the add button or a goal's) and sets its chip and number in the goal panel.</summary>
        static void SetGoal(Button button, uint chip, int number)
        {
            Click(button.gameObject);
            var goals = GameObject.Find("CollectionSettingPanel").transform;
            // The chip buttons in the menu are named by chip id, so the id is added to the path.
            Click(goals.Find("bg/chips_menu/Viewport/Content/" + chip).gameObject);
            goals.Find("bg/InputField").GetComponent<InputField>().text = number.ToString();
            // Enter is clicked before cancel; the goals the tests read afterwards are the ones
            // enter applied.
            Click(goals.Find("bg/enter_btn").gameObject);
            Click(goals.Find("bg/cancel_btn").gameObject);
        }

        /// <summary>Selects the brush, opens its pattern panel (right click in the menu), adds a pattern and puts a chip in it.</summary>
        static void AddPattern(EChipType brush, string panel, uint chip)
        {
            Select(brush);
            // Button 1 is the right button: right-clicking the menu item opens the brush's pattern
            // panel, after the left click in Select.
            Click(Find("ChipMenu/Content").GetComponentsInChildren<UIChipMenu>().First(m => m.ChipTool.chip_type == brush).gameObject, 1);
            EngineHost.RunFrames(5);
            var patterns = GameObject.Find(panel).transform;
            // This adds a pattern; the chip is then chosen by the image whose name is the chip's
            // editor tip name.
            Click(patterns.Find("loop/pattern/Viewport/Content/Button").gameObject);
            Click(patterns.Find("loop/chips").GetComponentsInChildren<Image>().First(i => i.name == Chips.GetEditorTipName(chip)).gameObject);
            Click(patterns.Find("loop/close_btn").gameObject);
        }

        [Fact]
        public void SavedLevelLoadsBackEqualAndNeighboursStepThroughTheFolder()
        {
            StartEditor();
            NewLevel();
            Select(EChipType.CT_Block);
            Press(506, -502);
            Type(Find("FeaturePanel/Moves/InputField").GetComponent<InputField>(), "21");
            string file = SaveAs("garden");
            // The XML of the level as saved is the reference that the reloaded level must match
            // exactly.
            string saved = XmlConfigManager.WriteToXmlString(Data.CurrentLevel.SaveToPB());
            Assert.Equal(Library + "garden_.xml", file);
            NewLevel();
            Click(Find("LeftPanel/Open"));
            var dialog = Panel<EditorUILoadLevel>("UILoadLevel");
            // The Open dialog shows the folder as "Tests" and the file as "garden - ", so both are
            // found by their label text.
            Click(dialog.FoldersRectTransform.GetComponentsInChildren<Toggle>().First(t => t.GetComponentInChildren<Text>().text == "Tests").gameObject);
            Click(dialog.FilesRectTransform.GetComponentsInChildren<Button>().First(b => b.GetComponentInChildren<Text>().text == "garden - ").gameObject);
            EngineHost.RunSeconds(2f);

            Assert.Equal(file, Data.CurrentLevel.FullPath);
            Assert.Equal(saved, XmlConfigManager.WriteToXmlString(Data.CurrentLevel.SaveToPB()));
            Assert.Contains(Data.GetBoardCell(506, -502).cell_layers, l => l.chip_id == Chips.GetChipByType(EChipType.CT_Block).chip_id);

            // With the name changed and the id emptied, SaveCurrentToLocal writes a second file,
            // garden_Copy_.xml, into the same folder.
            Data.CurrentLevel.level_name += "_Copy";
            Data.CurrentLevel.LevelId = string.Empty;
            Data.SaveCurrentToLocal();
            Data.LoadFileFromLocal(Library + "garden_Copy_.xml");
            Assert.Equal("garden_Copy", Data.CurrentLevel.level_name);
            Assert.Equal(string.Empty, Data.CurrentLevel.LevelId);
            // Pre and Next step through the folder's files in order: garden_ sits before
            // garden_Copy_.
            Click(Find("LeftPanel/Pre"));
            Assert.Equal(file, Data.CurrentLevel.FullPath);
            Click(Find("LeftPanel/Next"));
            Assert.Equal(Library + "garden_Copy_.xml", Data.CurrentLevel.FullPath);

            // a level file without the underscore before its id is not loaded, and the editor says so
            File.Copy(file, Library + "garden.xml");
            Data.LoadFileFromLocal(Library + "garden.xml");
            EngineHost.RunFrames(2);
            // A failed load shows the tip panel, whose text begins with the file name and
            // "failed!".
            Assert.StartsWith("load garden.xml failed!", GameObject.Find("UITipPanel").transform.Find("Background/Text").GetComponent<Text>().text);
        }

        [Fact]
        public void WallOfALoadedLevelIsKeptWhenTheLevelIsSavedAgain()
        {
            StartEditor();
            NewLevel();
            string file = SaveAs("fence");
            // a level whose first cell has a wall on its right
            File.WriteAllText(file, new Regex("<cells>").Replace(File.ReadAllText(file), "<cells right_wall=\"true\">", 1));
            Data.LoadFileFromLocal(file);
            Data.SaveCurrentToLocal();
            // The level is loaded, saved and loaded again; the flag must survive the editor's own
            // save, not only the hand-edited file.
            Data.LoadFileFromLocal(file);
            Assert.Contains(Data.CurrentLevel.level_chessboard.level_cells, cell => cell.right_wall);
        }

        [Fact]
        public void LoopPatternMadeAfterADeleteTakesTheNextIndexAsItsId()
        {
            StartEditor();
            NewLevel();
            Select(EChipType.CT_BirthPointLoop);
            var patterns = EditorBrithPointMgr.GetInstance();
            // Two patterns are made, the first is deleted and one more is made; the level's loop
            // patterns must then read ids 0 and 1.
            patterns.CreatWeightPoint();
            patterns.CreatWeightPoint();
            patterns.DeleteWeightPoint(0);
            patterns.CreatWeightPoint();
            Assert.Equal(new uint[] { 0, 1 }, Data.CurrentLevel.level_order_bp.Select(pattern => pattern.pattern_id));
        }

        [Fact]
        public void UploadedLevelIsListedByTheLevelServer()
        {
            // Port 0 lets the system pick free ports; HttpPort is read after Start to point the
            // host names at the actual port.
            using (var server = new GameServer.Server { HttpPort = 0, SocketPort = 0 })
            {
                server.Start();
                // The level server's host name and every sign-in host are mapped onto this local
                // server.
                EngineHost.Hosts["dev.game-server.example"] = "127.0.0.1:" + server.HttpPort;
                foreach (var name in Network.SignInTests.SignInHosts) EngineHost.Hosts[name] = "http://127.0.0.1:" + server.HttpPort;
                // The empty 9.id file in the library folder is what leads the upload to be stored
                // under the key "9", as asserted below.
                File.Create(Library + "9.id").Dispose();
                StartEditor();
                NewLevel();
                SaveAs("river");
                Network.SignInTests.WaitForLoopback();
                Click(Find("LeftPanel/Login"));
                // The loop sleeps 5 ms per check while the sign-in finishes on other threads; a
                // token in PlayerPrefs marks the sign-in as done.
                Assert.True(EngineHost.RunUntil(() => { System.Threading.Thread.Sleep(5); return PlayerPrefs.HasKey("token"); }, 1000));

                Click(Find("LeftPanel/Push"));
                // The server's level table is locked because the server writes it from its own
                // threads; a non-zero modify_time marks the uploaded level.
                Assert.True(EngineHost.RunUntil(() => { lock (server.Levels) return server.Levels.Levels.Values.Any(l => l.Value.modify_time != 0); }));
                string id = Data.CurrentLevel.LevelId;
                Assert.Equal("9", server.Levels.Levels[id].Key);

                Click(Find("LeftPanel/Pull"));
                string pulled = ResourcesPath.AppContentPath + "Levels/M3 Level Lib/";
                // A pulled file is named with "_" and the level id before ".xml"; exactly one such
                // file must turn up anywhere under the library.
                Assert.True(EngineHost.RunUntil(() => Directory.Exists(pulled) && Directory.GetFiles(pulled, "*_" + id + ".xml", SearchOption.AllDirectories).Length == 1));
            }
            // The host mappings are removed after the server is disposed, so later tests resolve
            // these names as before.
            foreach (var name in Network.SignInTests.SignInHosts) EngineHost.Hosts.Remove(name);
        }

        /// <summary>The program's editor start, as the Player's --editor gives it, up to the editor's last level.</summary>
        static void StartProgramEditor()
        {
            Player.EditorScene = "LevelEditor";
            StartProgram();
            // Unlike StartEditor, this goes through the launcher, which sets the editor state
            // itself.
            Assert.True(EngineHost.RunUntil(() => EditorMainWindow.Inst != null, 30));
            EngineHost.RunSeconds(2f);
        }

        /// <summary>Runs the level being edited (Run) until the game waits for the player's move.</summary>
        static void TestPlay()
        {
            Click(Find("LeftPanel/Run"));
            // The run counts as ready only once the board exists, the state machine is in its wait
            // state and input waits for the user.
            Assert.True(EngineHost.RunUntil(() => LevelController.Inst.Level?.ChessBoard != null && FSMManager.Inst.IsWaitState()
                && FSMManager.Inst.InputStateMachine.GetCurrentStateType() == InputStateMachine.eStateType.WaitUserInput, 900));
        }

        /// <summary>E opens the cheats panel, whose button goes back to the editor.</summary>
        static void BackByCheats()
        {
            // E is held for a single frame, long enough to open the cheats panel that has the
            // button back to the editor.
            EngineHost.SetKey(KeyCode.E, true);
            EngineHost.Frame();
            EngineHost.SetKey(KeyCode.E, false);
            Click(Object.FindObjectOfType<CheatsPanel>().transform.Find("buttons/btn_editor").gameObject);
            Assert.True(EngineHost.RunUntil(() => EditorMainWindow.Inst != null));
            EngineHost.RunSeconds(2f);
        }

        [Fact]
        public void TestPlayRunsTheLevelAndComesBack() => InNewProgram(() =>
        {
            StartProgramEditor();
            NewLevel();
            SaveAs("meadow");

            TestPlay();
            // The test run plays the editor's own level object, not a copy of it.
            Assert.Same(Data.CurrentLevel, GlobalProfileData.GetInstance().LevelData);
            BackByCheats();
            Assert.Equal("meadow", Data.CurrentLevel.level_name);
            Select(EChipType.CT_BirthPointWeight);
            var patterns = EditorBrithPointMgr.GetInstance();
            patterns.CreatWeightPoint();
            patterns.CreatWeightPoint();
            // The second pattern is selected before painting; after the first is deleted, the
            // painted cell's pattern_id reads 0, so the cell follows its pattern down one index.
            patterns.SetSelectedIndex(1);
            Press(506, -503);
            patterns.DeleteWeightPoint(0);
            Assert.Equal(0u, Data.GetBoardCell(506, -503).birth_point.pattern_id);
        });

        [Fact]
        public void ReplayOfATestPlayIsListedAndPlaysBack() => InNewProgram(() =>
        {
            StartProgramEditor();
            NewLevel();
            SaveAs("bay");
            TestPlay();
            // The swap from the first hint is played through the board's selection, so the replay
            // gets exactly one swap record.
            SwapTips.Result tip = LevelController.Inst.SwapTips.GetSwapTipsResult(2);
            LevelController.Inst.Level.ChessBoard.SetSelectedPos(tip.OriginCell.Pos);
            LevelController.Inst.Level.ChessBoard.SetSelectedPos(tip.SwapTargetCell.Pos);
            EngineHost.RunFrames(5);
            // The seed of the test play is kept to compare with the seed stored in the replay.
            uint seed = LevelController.Inst.Random.Seed;
            BackByCheats();

            Click(Find("OperationPanel/Replay"));
            // record0 is the first entry in the replay list; its label starts with the level name
            // and an underscore.
            Transform record = GameObject.Find("UIReplayPanel").transform.Find("record0");
            Assert.StartsWith("bay_", record.Find("Text").GetComponent<Text>().text);
            Click(record.gameObject);
            Assert.True(EngineHost.RunUntil(() => SceneManager.GetActiveScene().name == DisplayResolution.GameViewUtils.GameSceneName));
            PBMatch3Replay replay = GlobalProfileData.GetInstance().ReplayData;
            // The replay loaded for playback holds the test play's seed and one swap record, and
            // the editor still holds the "bay" level afterwards.
            Assert.Equal((seed, EMatch3RecordType.MR_Swap), (replay.seed, replay.records.Single().record_type));
            Assert.Equal("bay", Data.CurrentLevel.level_name);
        });
    }
}
