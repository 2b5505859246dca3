/*
 * Drives the town's HUD in a newly started program for each test, clicking screen objects and
 * tapping town objects. It then checks the screens opened, the player's balance and items, the
 * public-area edit mode and the blueprint panel. Opens and Closes wait up to 100 frames, View
 * finds a screen's transform and HudWorks reads whether the HUD takes input. Two tests first copy
 * the program's data, edit its files as text and point EngineHost.DataPath at the copy, which has
 * to happen before EnterTheTown starts the program.
 */
using System.IO;
using IxneLix.Common.BI;
using IxneLix.Common.Config;
using IxneLix.Common.Game;
using IxneLix.Common.Utility;
using IxneLix.Match3;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Game.Tests.Start.ProgramTests;

namespace Game.Tests.Start
{
    /// <summary>The screens the town's HUD opens, in the program as the Player starts it, after the login.</summary>
    public class TownHudTests
    {
        static PlayerLogic Player => LogicSingleton<PlayerLogic>.GetInstance();

        /// <summary>
        /// Opens waits for IsShow while Closes waits for IsOpened to turn false; the screen's name
        /// is the failure message either way.
        /// </summary>
        static void Opens(string ui) => Assert.True(Run(() => MonoBehaviourSingle<UIManager>.instance.IsShow(ui), 100), ui);

        static void Closes(string ui) => Assert.True(Run(() => !IsOpened(ui), 100), ui);

        static Transform View(string ui) => MonoBehaviourSingle<UIManager>.instance.GetUI<UIBase>(ui).transform;

        /// <summary>A tap on a thing of the town once it can take it and the camera has stopped.</summary>
        static void TapOnceTheCameraStops(Transform thing, System.Func<bool> ready)
        {
            // Waits up to 300 frames for the thing to be ready and for the camera to hold still
            // between two frames, so the world-to-screen point is taken where the thing will be
            // when pressed.
            Assert.True(RunUntilTheCameraStops(ready));
            Vector2 at = Camera.main.WorldToScreenPoint(thing.position);
            // Press and release at the same point make a tap rather than a drag.
            Press(at, at);
        }

        /// <summary>
        /// False while another screen or mode holds the HUD's input; the tests use it to see that
        /// the HUD has been handed back.
        /// </summary>
        static bool HudWorks => View("GameView").GetComponent<CanvasGroup>().interactable;

        [Fact]
        public void LivesAndBoostersAreBoughtWithCoins() => InNewProgram(() =>
        {
            EnterTheTown();
            Player.BalanceLogic.AddMoney(ECurrencyXType.Currency_Coin, 1200, eBITokenActionSource.Auto);
            // Coins go from the starting 100 to 1300. With 100 asserted at the end, the lives and
            // the booster bought below cost 1200 between them. Taking five hearts away leaves
            // BuyLives offering 5, which its purchase restores.
            Player.BalanceLogic.AddMoney(ECurrencyXType.Currency_Heart, -5, eBITokenActionSource.StartLevel);

            Click("GameView", "Anchor_TopLeft/image_power/add");
            Opens("BuyLives");
            Assert.Equal("5", View("BuyLives").Find("bg/lives/num").GetComponent<Text>().text);
            Click("BuyLives", "bg/btn");
            Closes("BuyLives");
            Assert.Equal(5, Player.BalanceLogic.GetMoney(ECurrencyXType.Currency_Heart));

            // no bomb yet: the level preview's first booster offers one
            Click("GameView", "Anchor_BottomRight/btn_match3");
            Opens("LevelPreview");
            Click("LevelPreview", "bg/BtnProps1");
            Opens("BuyBoosters");
            Click("BuyBoosters", "bg/btn");
            Closes("BuyBoosters");
            Assert.Equal(1u, Player.ItemLogic.GetBoosterQuantity(11));
            Assert.Equal(100, Player.BalanceLogic.GetMoney(ECurrencyXType.Currency_Coin));
        });

        [Fact]
        public void SettingsSwitchTheMusicOff() => InNewProgram(() =>
        {
            EnterTheTown();
            // a screen whose view is missing is closed with a callback that opens another; the screens opened after it still open
            bool closed = false;
            string thrown = null;
            // Exceptions logged by the engine are caught here, so a failure inside the missing
            // screen's open or close shows up in thrown.
            Application.logMessageReceived += (text, stack, type) => { if (type == LogType.Exception) thrown = text; };
            UIManager.instance.OpenUI("NoSuchPanel");
            EngineHost.RunFrames(5);
            // The close callback opens a second missing screen, and the two frames after it let
            // the callback run.
            UIManager.instance.CloseUI("NoSuchPanel", () => { closed = true; UIManager.instance.OpenUI("NoOtherPanel"); });
            EngineHost.RunFrames(2);
            Assert.True(closed);
            Assert.Null(thrown);
            Click("GameView", "Anchor_TopRight/btn_settings");
            Opens("Setting");
            // Setting isOn from code fires the toggle's value-changed listeners, as a click would,
            // and that is what the assertion below sees pause the background music.
            View("Setting").Find("bg/music_toggle").GetComponent<Toggle>().isOn = true;
            Assert.True(LuaFramework.Util.IsBgMusicPaused());
            Click("Setting", "bg/close_btn");
            Closes("Setting");
        });

        [Fact]
        public void PublicAreaIsEditedAndTheHudComesBack() => InNewProgram(() =>
        {
            EnterTheTown();
            Click("GameView", "Anchor_BottomLeft/btn_public");
            // The HUD stops taking input right after the public button's click.
            Assert.False(HudWorks);
            Opens("p_publicEditPanel");
            Assert.True(MapManager.InPublicEdit);
            var row = View("p_publicEditPanel").Find("list").GetChild(1);
            Assert.Equal("Town square", row.Find("name").GetComponent<Text>().text);

            Click("p_publicEditPanel", "close");
            Closes("p_publicEditPanel");
            Assert.False(MapManager.InPublicEdit);
            Assert.True(HudWorks);
        });

        [Fact]
        public void PublicPanelOpensAndClosesOnceEveryAreaIsDone() => InNewProgram(() =>
        {
            string data = CopyOfTheData();
            string newbie = Path.Combine(data, "Resources/xml/newbies_data.xml");
            // Area 1's entry, which holds trigger 101 as unlocked, is swapped for one already done
            // at milestone 100. string.Replace leaves the file as it was if the markup differs, so
            // the text has to match exactly.
            File.WriteAllText(newbie, File.ReadAllText(newbie).Replace("<public_datas id=\"1\"><unlockedTriggers>101</unlockedTriggers></public_datas>",
                "<public_datas id=\"1\" milestone=\"100\" done=\"true\" />"));
            // Set before EnterTheTown so that the program started there reads the edited copy.
            EngineHost.DataPath = data;
            EnterTheTown();
            Click("GameView", "Anchor_BottomLeft/btn_public");
            Opens("p_publicEditPanel");
            Click("p_publicEditPanel", "close");
            Closes("p_publicEditPanel");
            Assert.True(HudWorks);
        });

        [Fact]
        public void ATapOnTheSquaresTriggerPutsItsBuildingUpAndTheSavedProfileHoldsIt() => InNewProgram(() =>
        {
            EnterTheTown();
            Click("GameView", "Anchor_BottomLeft/btn_public");
            Opens("p_publicEditPanel");
            Transform bubble = AppFacade.Instance.BuildingManager.GetPublicTrigger(101).transform;
            // The bubble of trigger 101 is tapped once it shows and the camera has settled.
            TapOnceTheCameraStops(bubble, () => bubble.gameObject.activeInHierarchy);

            Assert.True(Run(() => Player.MapLogic.GetPublicAreaMilestone(1) == 100, 300));
            Assert.NotNull(AppFacade.Instance.BuildingManager.GetNormalBuilding(501000003));
            EngineHost.SetPaused(true);
            PBPublicAreaData square = PlayerDataManager.GetPlayerProfile().public_datas[0];
            // The saved area ends in the state the previous test writes by hand: done, milestone
            // 100, and no unlocked trigger left.
            Assert.True(square.done && square.milestone == 100 && square.unlockedTriggers.Count == 0);
        });

        /// <summary>A copy of the program's data where blueprint area 1 has an item, a bubble on grid 21 of the map.</summary>
        static void UseDataWithABluePrintItem()
        {
            string data = CopyOfTheData();
            // Edit takes paths relative to the copy's root, so the paths below mirror the
            // program's data folder.
            void Edit(string file, string text, string with) => File.WriteAllText(Path.Combine(data, file),
                File.ReadAllText(Path.Combine(data, file)).Replace(text, with));
            // Grid 21 gets a blueprint layer, which holds the bubble tapped in the test below.
            Edit("StreamingAssets/MapData/MapTest.map", "<grids grid_idx=\"21\" available=\"true\" />", "<grids grid_idx=\"21\" "
                + "available=\"true\"><layers id=\"1\" layer=\"ML_FirstDecorate\" type=\"MBT_BluePrint\" asset_path=\"Map/public_trigger\" /></grids>");
            // The self-closing config entry with focusId 5 is opened up to hold item 1.
            Edit("Resources/xml/sheets/PBBluePrintAreaConfig.xml", "focusId=\"5\" />", "focusId=\"5\"><itemIds>1</itemIds></PBBluePrintAreaConfig>");
            // The item sheet is written whole, with item 1 as its only row; its areaName is what
            // the description later shows.
            File.WriteAllText(Path.Combine(data, "Resources/xml/sheets/PBBluePrintItemConfig.xml"), "<ArrayOfPBBluePrintItemConfig>"
                + "<PBBluePrintItemConfig id=\"1\" iconName=\"well\" areaName=\"The well\" areaDescription=\"Water\" /></ArrayOfPBBluePrintItemConfig>");
            EngineHost.DataPath = data;
        }

        [Fact]
        public void NewBluePrintIsShownWithTheTasksAndItsItemIsChosenEachTime() => InNewProgram(() =>
        {
            UseDataWithABluePrintItem();
            EnterTheTown();
            // a blueprint area the player's profile holds as new
            Player.EventLogic.AddPlayerEvent(new PBPlayerEventData { evt_type = EPlayerEventType.PE_NewBluePrint, int_param1 = 1 });
            Player.MapLogic.AddNewBluePrintData(1);
            Transform bubble = AppFacade.Instance.BuildingManager.GetBluePrint(1).transform;
            // Two openings, so the second checks that the item is chosen again after the panel has
            // been closed and the program has run on.
            for (int opening = 0; opening < 2; opening++)
            {
                Click("GameView", "Anchor_BottomLeft/btn_task");
                Opens("p_bluePrintPanel");
                Assert.Equal("The east side", View("p_bluePrintPanel").Find("curtain/name").GetComponent<Text>().text);
                Click("p_bluePrintPanel", "curtain/open");
                // once the curtain has come down and gone up again (the close button shows) and the camera is on the area
                TapOnceTheCameraStops(bubble, () => View("p_bluePrintPanel").Find("close").gameObject.activeSelf
                    && View("p_bluePrintPanel").Find("curtain").localPosition.y == 1200f);

                // Tapping the area's bubble brings up the description of its item, item 1 from the
                // edited sheet.
                Transform description = View("p_bluePrintPanel").Find("description");
                Assert.True(description.gameObject.activeSelf, "opening " + opening);
                Assert.Equal("The well", description.Find("name").GetComponent<Text>().text);
                Click("p_bluePrintPanel", "close");
                Closes("p_bluePrintPanel");
                Assert.True(HudWorks);
                // the player comes back later: the task panel, hidden while the blueprint was looked at, has been removed
                // by then, and the task button loads it again while the blueprint panel opens
                EngineHost.RunSeconds(11);
            }
        });
    }
}
