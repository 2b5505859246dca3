/*
 * Runs the first milestone's quests one test at a time on a freshly started and loaded town, and
 * checks what each one changed on the map, buildings, residents, camera or panels. RunStep and
 * AssertRewarded read the same player singleton. RunStep records the current done_step and star
 * count, opens the step, checks that one star was spent and waits for done_step to rise.
 * AssertRewarded then checks that the quest is completed and the coin total matches: 100 at the
 * start plus 50 gives the 150 most tests expect.
 */
using System.Linq;
using IxneLix.Common.Config;
using IxneLix.Match3;
using UnityEngine;
using Xunit;

namespace Game.Tests.Town
{
    /// <summary>
    /// Each quest of the first milestone is started as the task panel starts it (a star spent on its step), its
    /// action's tree runs through TaskEventManager, and the quest pays its 50 coins when the tree is done.
    /// </summary>
    public class QuestTests
    {
        /// <summary>
        /// Fetched again on each use, so tests still see the current instance after a restart.
        /// </summary>
        static PlayerLogic Player => LogicSingleton<PlayerLogic>.GetInstance();

        /// <summary>
        /// The element on the Real plane of one layer of a grid, or null when that layer holds
        /// nothing there.
        /// </summary>
        static MapElement Tile(int gridIdx, EMapGridLayer layer)
        {
            return MapManager.gridContainer[gridIdx][layer, MapElementPlanes.Real];
        }

        /// <summary>Spends the star of the quest's current step and waits for the step to be over.</summary>
        static void RunStep(int taskId)
        {
            // Read before the step starts, so the wait below has a value to compare against.
            int step = Player.TaskLogic.GetTaskRecord(taskId).done_step;
            int stars = Player.BalanceLogic.GetMoney(ECurrencyXType.Currency_Star);
            Assert.True(Player.TaskLogic.OpenTaskSubMission(taskId));
            Assert.Equal(stars - 1, Player.BalanceLogic.GetMoney(ECurrencyXType.Currency_Star));
            // Gives up after 600, with the message shown on failure.
            Assert.True(EngineHost.RunUntil(() => Player.TaskLogic.GetTaskRecord(taskId).done_step > step, 600), "the quest's action ends");
        }

        static void AssertRewarded(int taskId, int coins)
        {
            Assert.True(Player.TaskLogic.GetPlayerTask(taskId).IsState(ETaskXState.TS_Completed));
            Assert.Equal(coins, Player.BalanceLogic.GetMoney(ECurrencyXType.Currency_Coin));
        }

        [Fact]
        public void RemoveWeedClearsTheArea()
        {
            Town.Start();
            Town.LoadMap();
            Assert.NotNull(Tile(9, EMapGridLayer.ML_FirstDecorate));
            // the task button leaves the HUD disabled while the task panel is shown, which locks the camera
            var hud = IxneLix.Common.Utility.MonoBehaviourSingle<IxneLix.Common.Game.UIManager>.instance.GetUI<IxneLix.Common.Game.UIGameView>("GameView").GetComponent<CanvasGroup>();
            // Put into the state the task button leaves it in; once the quest is over, the HUD
            // must be enabled again and the camera unlocked.
            hud.interactable = false;
            // Canvas2 is one of the UI layers that Town.LoadMap creates.
            var view = Object.Instantiate(Resources.Load<GameObject>("UI/p_taskPanel"), GameObject.Find("Canvas2").transform);
            var panel = view.GetComponent<TaskUIPanel>();
            Assert.Equal("First day", panel.m_MilestoneTitle.text);
            // Eight rows are active for this milestone.
            Assert.Equal(8, panel.m_QuestElements.Count(row => row.activeSelf));
            var quest = panel.m_QuestElements[0].GetComponent<TaskScrollElement>();
            Assert.Equal("Clear the weeds", quest.m_Description.text);
            // The start button spends a star: 5 becomes 4.
            quest.m_StartButton.GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
            Assert.Equal(4, Player.BalanceLogic.GetMoney(ECurrencyXType.Currency_Star));
            Assert.True(EngineHost.RunUntil(() => Player.TaskLogic.GetTaskRecord(1001).done_step > 0, 600), "the quest's action ends");
            // The panel hides itself once the quest's action is over.
            Assert.False(view.activeSelf);
            Assert.False(CameraController.IsLock);
            Assert.True(hud.interactable);

            Assert.Null(Tile(9, EMapGridLayer.ML_FirstDecorate));
            Assert.Null(Tile(10, EMapGridLayer.ML_FirstDecorate));
            Assert.Equal("Map/ground", Tile(10, EMapGridLayer.ML_FirstTile).assetsPath);
            // 100 + 50 = 150.
            AssertRewarded(1001, 150);
        }

        [Fact]
        public void PavingTileLaysTheRoad()
        {
            Town.Start();
            Town.LoadMap();
            // No road before the quest.
            Assert.Null(Tile(11, EMapGridLayer.ML_SecondTile));

            RunStep(1002);
            // The road sprites are checked only after another half second of frames.
            EngineHost.RunSeconds(0.5f);

            foreach (int grid in new[] { 11, 12 })
            {
                var road = Tile(grid, EMapGridLayer.ML_SecondTile).GetComponent<Road>();
                Assert.Equal(1f, road.GetComponent<SpriteRenderer>().color.a);
            }
            AssertRewarded(1002, 150);
        }

        [Fact]
        public void NewBuildingPutsUpTheHouse()
        {
            Town.Start();
            Town.LoadMap();

            RunStep(1003);

            // One house with this building id, finished, and blocking grid 17, the grid that area
            // A3's status file marks as not available.
            var house = AppFacade.Instance.BuildingManager.GetNormalBuilding(501000001);
            Assert.Single(house);
            Assert.Equal("Map/Building_house", house[0].element.assetsPath);
            Assert.Equal(EBuildingState.BS_Done, Player.BuildingLogic.GetBuildingState(501000001));
            Assert.False(MapManager.gridContainer[17].available);
            AssertRewarded(1003, 150);
        }

        [Fact]
        public void TimedBuildingIsBuiltOverItsTimerThenRemoved()
        {
            Town.Start();
            Town.LoadMap();
            // The quest spends two stars, one per step, so stars - 2 is expected at the end.
            int stars = Player.BalanceLogic.GetMoney(ECurrencyXType.Currency_Star);
            Assert.True(Player.TaskLogic.OpenTaskSubMission(1004));
            // its look is chosen in the building edit mode (Lua's panel confirms it), then it goes up
            Assert.True(EngineHost.RunUntil(() => AppFacade.Instance.BuildingManager.GetNormalBuilding(501000002).Any(b => b.enterEdit), 300));
            AppFacade.Instance.BuildingManager.ConfirmAppearance();
            Assert.True(EngineHost.RunUntil(() => Player.BuildingLogic.GetBuildingState(501000002) == EBuildingState.BS_Building, 300));
            var shop = AppFacade.Instance.BuildingManager.GetNormalBuilding(501000002);
            Assert.Single(shop);

            // under construction while its timer runs; the timer panel (Lua) ends it
            EngineHost.RunSeconds(2f);
            // Two seconds later the step is still open; DoneConstruct is what ends it.
            Assert.Equal(0, Player.TaskLogic.GetTaskRecord(1004).done_step);
            AppFacade.Instance.BuildingManager.DoneConstruct(501000002);
            Assert.True(EngineHost.RunUntil(() => Player.TaskLogic.GetTaskRecord(1004).done_step == 1, 300));
            Assert.Equal(EBuildingState.BS_Done, Player.BuildingLogic.GetBuildingState(501000002));
            // The first step has already paid: 100 + 50 = 150.
            Assert.Equal(150, Player.BalanceLogic.GetMoney(ECurrencyXType.Currency_Coin));

            // The second step takes the building down and pays again: 150 + 50 = 200.
            RunStep(1004);

            Assert.Empty(AppFacade.Instance.BuildingManager.GetNormalBuilding(501000002));
            Assert.Null(Player.BuildingLogic.GetBuildingData(501000002));
            Assert.Equal(stars - 2, Player.BalanceLogic.GetMoney(ECurrencyXType.Currency_Star));
            AssertRewarded(1004, 200);
        }

        [Fact]
        public void NewCharacterMovesIn()
        {
            Town.Start();
            Town.LoadMap();

            RunStep(1005);

            var ann = AppFacade.Instance.CharacterManager.GetCharacter(2);
            Assert.NotNull(ann);
            // Grid 14 is the grid of navigation point 2.
            Assert.Equal(14, MapManager.gridContainer.GetGridIndexByPos(ann.transform.position));
            // the next quest's camera lock hides the residents and drops those the player hasn't got
            AppFacade.Instance.CharacterManager.ShowAllCharacters(false);
            // The resident stays because the player has got it.
            Assert.NotNull(AppFacade.Instance.CharacterManager.GetCharacter(2));
            AssertRewarded(1005, 150);
        }

        [Fact]
        public void CameraIsLockedMovedZoomedAndFreed()
        {
            Town.Start();
            Town.LoadMap();
            var camera = CameraController.camera;
            // Accumulated with |= because the lock is already released by the time the step ends.
            bool locked = false;
            Assert.True(Player.TaskLogic.OpenTaskSubMission(1008));
            Assert.True(EngineHost.RunUntil(() =>
            {
                locked |= CameraController.IsLock;
                return Player.TaskLogic.GetTaskRecord(1008).done_step > 0;
            }, 600));

            Assert.True(locked);
            Assert.False(CameraController.IsLock);
            var point = IxneLix.Common.Utility.MonoBehaviourSingle<NavigationPointManager>.instance.GetNavPoint(2).position;
            // Vector2 leaves out z, so the camera's distance back along z does not count.
            Assert.True(Vector2.Distance(camera.transform.position, point) < 0.01f);
            // LoadMap started the camera at size 4; the quest zooms it to 3, checked to two
            // decimals.
            Assert.Equal(3f, camera.orthographicSize, 2);
            AssertRewarded(1008, 150);
        }
    
        [Fact]
        public void DialogueBubbleShowsWhatTheResidentSays()
        {
            Town.Start();
            Town.LoadMap();
            // the bubble panel, as GameManager opens it with the town
            var ui = IxneLix.Common.Utility.MonoBehaviourSingle<IxneLix.Common.Game.UIManager>.instance;
            var open = ui.OpenUI("p_bubblePanel");
            // OpenUI loads the panel over several frames, so the test waits until it is no longer
            // waiting.
            Assert.True(EngineHost.RunUntil(() => !open.keepWaiting, 100));
            var bubble = ui.GetUI<IxneLix.Common.Game.UIBubble>("p_bubblePanel");
            Assert.True(Player.TaskLogic.OpenTaskSubMission(1006));
            Assert.True(EngineHost.RunUntil(() => bubble.image_Dialogue.gameObject.activeSelf, 100));
            Assert.Equal("Hello, neighbour!", bubble.text_Dialogue.text);
            // Character 1 is the resident who is speaking.
            Assert.Same(AppFacade.Instance.CharacterManager.GetCharacter(1), AppFacade.Instance.CharacterManager.CurrentBubbleCharacter);

            Assert.True(EngineHost.RunUntil(() => Player.TaskLogic.GetTaskRecord(1006).done_step > 0, 300));
            // The speaker is cleared when the step ends, and the bubble image is hidden half a
            // second later.
            Assert.Null(AppFacade.Instance.CharacterManager.CurrentBubbleCharacter);
            EngineHost.RunSeconds(0.5f);
            Assert.False(bubble.image_Dialogue.gameObject.activeSelf);
            AssertRewarded(1006, 150);
        }
    
        [Fact]
        public void ConversationIsPlayedToItsLastLine()
        {
            Town.Start();
            Town.LoadMap();
            Assert.True(Player.TaskLogic.OpenTaskSubMission(1007));
            var panels = LogicSingleton<UIPanelManager>.GetInstance();
            // Waits until the panel manager's last parameter is a dialog node.
            Assert.True(EngineHost.RunUntil(() => panels.GetLastParam() is TaskLogic.DialogNode, 100));

            // the Lua layer shows the panel the conversation asked for; each tap on it goes on to the next line
            var view = Object.Instantiate(Resources.Load<GameObject>("UI/p_conversationPanel"), GameObject.Find("Canvas2").transform);
            var panel = view.GetComponent<ConversationUIPanel>();
            var next = view.transform.Find("next").GetComponent<UnityEngine.UI.Button>();
            Assert.Equal("Welcome to town, Ann!", panel.m_ConversationBox[0].m_NormalDialogBox.m_Words.text);
            // Frames are run between taps before the next line is expected.
            EngineHost.RunSeconds(0.5f);
            next.onClick.Invoke();
            Assert.Equal("Thank you, Bob.", panel.m_ConversationBox[1].m_NormalDialogBox.m_Words.text);
            EngineHost.RunSeconds(0.5f);
            // After the second of two lines the step is still open; the tap on the last line
            // closes the panel and ends the step.
            Assert.Equal(0, Player.TaskLogic.GetTaskRecord(1007).done_step);
            next.onClick.Invoke();

            Assert.False(view.activeSelf);
            Assert.True(EngineHost.RunUntil(() => Player.TaskLogic.GetTaskRecord(1007).done_step > 0, 100));
            AssertRewarded(1007, 150);
        }
    }
}
