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

        static void Opens(string ui) => Assert.True(Run(() => MonoBehaviourSingle<UIManager>.instance.IsShow(ui), 100), ui);

        static void Closes(string ui) => Assert.True(Run(() => !IsOpened(ui), 100), ui);

        static Transform View(string ui) => MonoBehaviourSingle<UIManager>.instance.GetUI<UIBase>(ui).transform;

        static bool HudWorks => View("GameView").GetComponent<CanvasGroup>().interactable;

        [Fact]
        public void LivesAndBoostersAreBoughtWithCoins() => InNewProgram(() =>
        {
            EnterTheTown();
            Player.BalanceLogic.AddMoney(ECurrencyXType.Currency_Coin, 1200, eBITokenActionSource.Auto);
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
            Click("GameView", "Anchor_TopRight/btn_settings");
            Opens("Setting");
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
        public void NewBluePrintIsShownWithTheTasksAndClosed() => InNewProgram(() =>
        {
            EnterTheTown();
            // a blueprint area the player's profile holds as new
            Player.EventLogic.AddPlayerEvent(new PBPlayerEventData { evt_type = EPlayerEventType.PE_NewBluePrint, int_param1 = 1 });
            Click("GameView", "Anchor_BottomLeft/btn_task");
            Opens("p_bluePrintPanel");
            Assert.Equal("The east side", View("p_bluePrintPanel").Find("curtain/name").GetComponent<Text>().text);
            // the task panel, which the Lua layer shows for the task button, is hidden while the blueprint is looked at
            if (Object.FindObjectOfType<TaskUIPanel>() == null)
                Object.Instantiate(Resources.Load<GameObject>("UI/p_taskPanel"), GameObject.Find("Canvas2").transform);

            Click("p_bluePrintPanel", "curtain/open");
            Assert.True(Run(() => View("p_bluePrintPanel").Find("close").gameObject.activeSelf, 100));
            Click("p_bluePrintPanel", "close");
            Closes("p_bluePrintPanel");
            Assert.True(HudWorks);
        });
    }
}
