using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Runtime.CompilerServices;
using System.Threading;
using IxneLix.Common.BI;
using IxneLix.Common.ClientEvents;
using IxneLix.Common.Config;
using IxneLix.Common.Game;
using IxneLix.Common.Game.Display;
using IxneLix.Common.Utility;
using IxneLix.Match3;
using LuaFramework;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests.Start
{
    /// <summary>
    /// The program as the Player starts it. The game keeps its managers and singletons in statics (AppFacade, Facade,
    /// GetInstance()) that outlive EngineHost.Reset(), so each test runs in an application domain of its own: a new
    /// program, with a new player's data.
    /// </summary>
    public class ProgramTests
    {
        class Program : MarshalByRefObject
        {
            public string Run(CrossAppDomainDelegate test)
            {
                try { test(); return null; }
                catch (Exception e) { return e.ToString(); }
                finally
                {
                    // the program ends while its domain lives: Lua closed (its objects' collectors call into the
                    // domain) and the objects destroyed
                    if (AppFacade.Instance.LuaManager != null) AppFacade.Instance.LuaManager.Close();
                    EngineHost.Reset();
                }
            }
        }

        internal static void InNewProgram(CrossAppDomainDelegate test, [CallerMemberName] string name = null)
        {
            AppDomain domain = AppDomain.CreateDomain(name, null, AppDomain.CurrentDomain.SetupInformation);
            try
            {
                var program = (Program)domain.CreateInstanceAndUnwrap(typeof(Program).Assembly.FullName, typeof(Program).FullName);
                string failure = program.Run(test);
                Assert.True(failure == null, failure);
            }
            finally { AppDomain.Unload(domain); }
        }

        /// <summary>Starts the program as the Player does, with a new player's data, and runs it until GameManager has
        /// its managers, Lua and configs up.</summary>
        internal static void StartProgram()
        {
            string data = Path.Combine(Path.GetTempPath(), "program-tests", AppDomain.CurrentDomain.FriendlyName);
            if (Directory.Exists(data)) Directory.Delete(data, true);
            EngineHost.PersistentDataPath = data;
            Player.Start();
            Assert.True(Run(() => GameManager.initialize, 30));
        }

        /// <summary>Starts the program and runs it to the Login screen. With the server up the frames keep to real
        /// time, as the engine's do, so that the login's 15 s wait is the network's too.</summary>
        internal static void StartToLogin(bool realTime = false)
        {
            StartProgram();
            Assert.True(Run(() => IsOpened("Login"), 900, realTime));
        }

        /// <summary>Starts the program and enters the town by the Login screen's Enter.</summary>
        internal static void EnterTheTown()
        {
            StartToLogin();
            Click("Login", "Enter_btn");
            Assert.True(Run(() => IsOpened("GameView") && !IsOpened("Login"), 60));
        }

        /// <summary>Loads a script into the program's Lua, as a module of the game's scripts is required.</summary>
        internal static void Require(string name, string script)
        {
            string file = Path.Combine(Application.persistentDataPath, name + ".lua");
            File.WriteAllText(file, script);
            AppFacade.Instance.LuaManager.RequireFile(file);
        }

        internal static bool Run(Func<bool> until, int maxFrames, bool realTime = false)
        {
            return EngineHost.RunUntil(() => { if (realTime) Thread.Sleep(33); return until(); }, maxFrames);
        }

        internal static bool IsOpened(string ui)
        {
            return MonoBehaviourSingle<UIManager>.instance != null && MonoBehaviourSingle<UIManager>.instance.IsUIOpened(ui);
        }

        /// <summary>A pointer click on the middle of a screen's object once the screen and the object are up (the screens'
        /// canvas is an overlay: its world space is the screen's).</summary>
        internal static void Click(string ui, string button)
        {
            UIBase screen = MonoBehaviourSingle<UIManager>.instance.GetUI<UIBase>(ui);
            var rect = (RectTransform)screen.transform.Find(button);
            Assert.True(Run(() => screen.State == eUIState.Opened && rect.gameObject.activeInHierarchy, 60));
            Press(rect.TransformPoint(rect.rect.center), rect.TransformPoint(rect.rect.center));
        }

        /// <summary>Runs until the thing waited for is ready and the camera has stopped.</summary>
        internal static bool RunUntilTheCameraStops(Func<bool> ready)
        {
            Camera camera = Camera.main;
            Vector3 last = Vector3.zero;
            return Run(() => { bool still = ready() && camera.transform.position == last; last = camera.transform.position; return still; }, 300);
        }

        /// <summary>A new folder holding a copy of the program's data, or of one of its folders at the same place.</summary>
        internal static string CopyOfTheData(string folder = "")
        {
            string data = Path.Combine(Path.GetTempPath(), "program-tests", Guid.NewGuid().ToString("N"));
            foreach (string file in Directory.GetFiles(Path.Combine(EngineHost.DataPath, folder), "*", SearchOption.AllDirectories))
            {
                string copy = data + file.Substring(EngineHost.DataPath.Length);
                Directory.CreateDirectory(Path.GetDirectoryName(copy));
                File.Copy(file, copy);
            }
            return data;
        }

        /// <summary>The mouse's left button pressed at a point of the screen and released at another, a frame each.</summary>
        internal static void Press(Vector2 at, Vector2 releasedAt)
        {
            Assert.True(new Rect(0, 0, Screen.width, Screen.height).Contains(at), at + " is off the screen");
            EngineHost.SetMousePosition(at);
            EngineHost.SetMouseButton(0, true);
            EngineHost.Frame();
            EngineHost.SetMousePosition(releasedAt);
            EngineHost.Frame();
            EngineHost.SetMouseButton(0, false);
            EngineHost.Frame();
        }

        /// <summary>The server stand-in where server_config points the game (127.0.0.1:13001), once that port is free; its
        /// socket gateway on a free port, or where service_conf's login_addr points the SDK's sign-in (13002).</summary>
        internal static GameServer.Server StartServer(int socketPort = 0)
        {
            var server = new GameServer.Server { SocketPort = socketPort };
            for (int i = 0; ; i++)
            {
                try { server.Start(); return server; }
                catch (Exception e) when ((e is HttpListenerException || e is SocketException) && i < 100) { Thread.Sleep(100); }
            }
        }

        static int Money(ECurrencyXType type)
        {
            return LogicSingleton<PlayerLogic>.GetInstance().BalanceLogic.GetMoney(type);
        }

        [Fact]
        public void StartsToLoginWithTheServer() => InNewProgram(() =>
        {
            using (GameServer.Server server = StartServer())
            {
                StartToLogin(true);

                Assert.True(GameManager.initialize);
                Assert.NotNull(server.Login.Find((uint)BIHelper.UserId));
                Assert.Equal("MetaGame", SceneManager.GetActiveScene().name);
            }
        });

        [Fact]
        public void StartsToLoginWithTheLocalProfileWhenTheServerIsDown() => InNewProgram(() =>
        {
            StartToLogin();

            Assert.True(GameManager.initialize);
            Assert.Equal(0, BIHelper.UserId);
            Assert.Equal(100, Money(ECurrencyXType.Currency_Coin));
        });

        [Fact]
        public void LoginEntersTheTown() => InNewProgram(() =>
        {
            StartToLogin();
            int entered = 0;
            MonoBehaviourSingle<ClientEventManager>.GetInstance().RegisterEvent(NetManagertoLua.GameEventID.E_Map_EnterGame, e => entered++);

            Click("Login", "Enter_btn");

            Assert.True(Run(() => IsOpened("GameView") && !IsOpened("Login"), 60));
            Assert.Equal(1, entered);
        });

        [Fact]
        public void EachHudButtonTakesItsClick() => InNewProgram(() =>
        {
            EnterTheTown();
            Transform hud = MonoBehaviourSingle<UIManager>.instance.GetUI<UIBase>("GameView").transform;
            // its groups stand in the screen's corners
            Assert.Equal(new Vector3(0f, Screen.height, 0f), hud.Find("Anchor_TopLeft").position);
            Assert.Equal(new Vector3(Screen.width, 0f, 0f), hud.Find("Anchor_BottomRight").position);
            var clicked = new List<string>();
            // the task button (last) hands the HUD over to the task panel
            string[] buttons = { "Anchor_TopLeft/image_power/add", "Anchor_TopRight/btn_settings", "Anchor_BottomLeft/btn_task" };
            foreach (string button in buttons)
            {
                hud.Find(button).GetComponent<Button>().onClick.AddListener(() => clicked.Add(button));
                Click("GameView", button);
            }

            Assert.Equal(buttons, clicked);
        });

        [Fact]
        public void LevelIsEnteredAndLeftWithHeartsAndBoostersAdjusted() => InNewProgram(() =>
        {
            EnterTheTown();
            PlayerItemLogic items = LogicSingleton<PlayerLogic>.GetInstance().ItemLogic;
            items.AddBooster(11, 1);

            Click("GameView", "Anchor_BottomRight/btn_match3");
            Assert.True(Run(() => IsOpened("LevelPreview"), 60));
            Click("LevelPreview", "bg/BtnProps1");
            Click("LevelPreview", "bg/BtnStart");
            Assert.True(Run(() => SceneManager.GetActiveScene().name == DisplayResolution.GameViewUtils.GameSceneName
                && !IsOpened("LevelLoading") && !LevelController.IsNull && LevelController.Inst.Level != null, 300));
            Assert.Equal(1, SingletonBase<GlobalProfileData>.GetInstance().CurLevelIndex);
            Assert.Same(AppFacade.Instance.gameConfigManager.GetXmlByName<PBLevelSetting>("levels/normal_001"),
                SingletonBase<GlobalProfileData>.GetInstance().GetData());
            Assert.Equal(4, Money(ECurrencyXType.Currency_Heart));
            Assert.Equal(0u, items.GetBoosterQuantity(11));

            AppFacade.Instance.GameManager.ExitLevel("");

            Assert.True(Run(() => SceneManager.GetActiveScene().name == "MetaGame" && IsOpened("GameView") && !IsOpened("LevelLoading"), 300));
            Assert.Equal(5, Money(ECurrencyXType.Currency_Heart));
            Assert.Equal(1u, items.GetBoosterQuantity(11));
        });

        [Fact]
        public void ASwapByPointerMovesTheChipsAndCountsDownTheMoves() => InNewProgram(() =>
        {
            EnterTheTown();
            Click("GameView", "Anchor_BottomRight/btn_match3");
            Assert.True(Run(() => IsOpened("LevelPreview"), 60));
            Click("LevelPreview", "bg/BtnStart");
            // the cells filled at the start ask the waiting board for one more match check, which turns input off for a frame
            Assert.True(Run(() => !LevelController.IsNull && LevelController.Inst.Level != null && FSMManager.Inst.IsWaitState()
                && !FSMManager.Inst.NeedCheckWaitToExecuteMatch
                && FSMManager.Inst.InputStateMachine.GetCurrentStateType() == InputStateMachine.eStateType.WaitUserInput, 600));
            SwapTips.Result tip = LevelController.Inst.SwapTips.GetSwapTipsResult(2);
            DisplayChip moved = DisplayContent.Inst.GetChipObj(tip.OriginCell.FirstChip);
            Vector3 target = LevelDisplayController.Inst.GetPos(tip.SwapTargetCell);

            Press(Camera.main.WorldToScreenPoint(moved.transform.position), Camera.main.WorldToScreenPoint(target));

            Assert.True(Run(() => moved == null || Vector3.Distance(moved.transform.position, target) < 0.2f, 100));
            Assert.True(Run(() => LevelController.Inst.Level.LevelGoal.LeftSteps == 14, 300));
        });

        [Fact]
        public void ATapOnAHouseScalesIt() => InNewProgram(() =>
        {
            EnterTheTown();
            // the house goes up when its quest is started (as the task panel starts it), and the user drags the town to it
            Assert.True(LogicSingleton<PlayerLogic>.GetInstance().TaskLogic.OpenTaskSubMission(1003));
            Assert.True(Run(() => LogicSingleton<PlayerLogic>.GetInstance().TaskLogic.GetTaskRecord(1003).done_step > 0, 600));
            Transform house = AppFacade.Instance.BuildingManager.GetNormalBuilding(501000001)[0].transform;
            Camera camera = Camera.main;
            Assert.True(RunUntilTheCameraStops(() => true));
            camera.transform.position = new Vector3(house.position.x, house.position.y, camera.transform.position.z);

            Vector2 at = camera.WorldToScreenPoint(house.position + Vector3.up * 0.5f);
            Press(at, at);

            Assert.True(Run(() => house.localScale.x > 1.05f, 10));
        });

        [Fact]
        public void ChangedProfileIsUploaded() => InNewProgram(() =>
        {
            using (GameServer.Server server = StartServer())
            {
                StartToLogin(true);
                GameServer.LoginService.Account account = server.Login.Find((uint)BIHelper.UserId);
                Assert.Null(account.profile);

                LogicSingleton<PlayerLogic>.GetInstance().BalanceLogic.AddMoney(ECurrencyXType.Currency_Coin, 5, eBITokenActionSource.StartLevel);
                AppFacade.Instance.GameManager.NeedUploadPlayerData = true;

                Assert.True(Run(() => account.profile != null, 300, true));
                Assert.Equal(105, account.profile.balance.gold_coin);
            }
        });
    
        [Fact]
        public void DebugPanelOpensWithEscapeAndAddsGold() => InNewProgram(() =>
        {
            StartToLogin();
            GoldFinger debug = UnityEngine.Object.FindObjectOfType<GoldFinger>();
            Assert.False(debug.canvas.activeSelf);

            EngineHost.SetKey(KeyCode.Escape, true);
            EngineHost.Frame();
            EngineHost.SetKey(KeyCode.Escape, false);
            Assert.True(debug.canvas.activeSelf);
            debug.drop.value = 1;
            debug.itemNum.text = "50";
            debug.addItem.onClick.Invoke();

            Assert.Equal(150, Money(ECurrencyXType.Currency_Coin));
        });
    }
}
