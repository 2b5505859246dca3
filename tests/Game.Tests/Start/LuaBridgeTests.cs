/*
 * Drives Lua scripts against the running game through the wraps and checks the C# effects. The
 * areas covered are panels and their life cycle, clicks, timers, languages, quests, building
 * edits, the camera lock, level goals, the socket session, SDK calls, screenshots with QR codes
 * and downloaded face images. Each test runs in a new program and brings it to the stage it needs
 * with StartProgram, StartToLogin or EnterTheTown. It then registers a module with Require and
 * calls it through Util.CallMethod. Lua numbers come back as doubles, so expected values read 1.0
 * or are cast through double.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using BelreDex;
using IxneLix.Common.ClientEvents;
using IxneLix.Common.Config;
using IxneLix.Common.Game;
using IxneLix.Common.Utility;
using IxneLix.Match3;
using JALDATIX;
using LuaFramework;
using LuaInterface;
using UnityEngine;
using Xunit;
using static Game.Tests.Start.ProgramTests;
using Util = LuaFramework.Util;

namespace Game.Tests.Start
{
    /// <summary>Lua scripts calling the game through the wraps, in the program as it starts (see ProgramTests).</summary>
    public class LuaBridgeTests
    {
        /// <summary>
        /// Shortcut to the PlayerLogic singleton whose balance, tasks and buildings the tests read
        /// after Lua acts.
        /// </summary>
        static PlayerLogic Player => LogicSingleton<PlayerLogic>.GetInstance();

        [Fact]
        public void LuaShowsAPanelThatForwardsItsLifeCycleAndReadsPlayerData() => InNewProgram(() =>
        {
            StartToLogin();
            // The Lua table p_loadingPanel receives the panel's life-cycle calls and records each
            // one in calls. The panel object is found later under that same name.
            Require("PanelScript", @"
                calls = {}
                p_loadingPanel = {}
                function p_loadingPanel.Awake(id) table.insert(calls, 'Awake ' .. id) end
                function p_loadingPanel.OnEnable() table.insert(calls, 'OnEnable') end
                function p_loadingPanel.Start() table.insert(calls, 'Start') end
                function p_loadingPanel.OnDisable() table.insert(calls, 'OnDisable') end
                PanelScript = {}
                function PanelScript.Show(show)
                    LuaFramework.LuaHelper.GetPanelManager():ShowPanel('p_loading', show, function(id) shown = id end)
                end
                function PanelScript.Calls() return table.concat(calls, ','), shown end
                function PanelScript.CanPay(gold) return LuaFramework.PlayerDataProxy.JudgeGold(gold) end
                function PanelScript.Pay(gold) return LuaFramework.PlayerDataProxy.JudgeGold(gold, true) end");

            Util.CallMethod("PanelScript", "Show", 1);
            // Waits for the first life-cycle call, then two more frames let Start follow Awake and
            // OnEnable.
            Assert.True(Run(() => (string)Util.CallMethod("PanelScript", "Calls")[0] != "", 30));
            EngineHost.RunFrames(2);
            object[] shown = Util.CallMethod("PanelScript", "Calls");
            // The Awake entry carries the same panel id that ShowPanel's callback stored in shown,
            // so the two must match.
            Assert.Equal(string.Format("Awake {0},OnEnable,Start", shown[1]), shown[0]);
            Assert.True(GameObject.Find("p_loadingPanel").activeInHierarchy);

            Util.CallMethod("PanelScript", "Show", 0);
            // Hiding with 0 appends only OnDisable after the earlier calls.
            Assert.EndsWith(",Start,OnDisable", (string)Util.CallMethod("PanelScript", "Calls")[0]);

            // The balance starts at 100 coins: JudgeGold(100) passes and 101 fails, and with true
            // as second argument it also spends, so paying 30 leaves 70.
            Assert.Equal(true, Util.CallMethod("PanelScript", "CanPay", 100)[0]);
            Assert.Equal(false, Util.CallMethod("PanelScript", "CanPay", 101)[0]);
            Assert.Equal(true, Util.CallMethod("PanelScript", "Pay", 30)[0]);
            Assert.Equal(70, Player.BalanceLogic.GetMoney(ECurrencyXType.Currency_Coin));
        });

        [Fact]
        public void LuaHandlesAClickOnItsPanel() => InNewProgram(() =>
        {
            StartToLogin();
            Require("ClickScript", @"
                ClickScript = {}
                function ClickScript.Open()
                    LuaFramework.LuaHelper.GetPanelManager():ShowPanel('p_taskPanel', 1, function(id)
                        local close = LuaFramework.PanelManager.GetPanelComponent(id, 3, 'Panel/close')
                        LuaFramework.PanelManager.ButtonAddClick(id, close, function() clicked = true end)
                    end)
                end
                function ClickScript.Clicked() return clicked end");
            Util.CallMethod("ClickScript", "Open");
            // The task panel loads over frames, so the test waits for its object before pressing
            // the close button.
            Assert.True(Run(() => GameObject.Find("p_taskPanel") != null, 60));

            // Invoking onClick runs the button's listeners as a click would, which must reach the
            // Lua function added through ButtonAddClick.
            GameObject.Find("p_taskPanel").transform.Find("Panel/close").GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
            Assert.Equal(true, Util.CallMethod("ClickScript", "Clicked")[0]);
        });

        [Fact]
        public void LuaTimerFiresAndACancelledOneDoesNot() => InNewProgram(() =>
        {
            StartProgram();
            Require("TimerScript", @"
                fired = {}
                TimerScript = {}
                function TimerScript.Start()
                    local net = LuaFramework.LuaHelper.GetNetManager()
                    local first = net:Vp_TimerIn(0.5, function() table.insert(fired, 'first') end)
                    net:Vp_TimerIn(0.5, function() table.insert(fired, 'second') end)
                    net:Vp_TimerCalcel(first)
                end
                function TimerScript.Fired() return table.concat(fired, ',') end");

            Util.CallMethod("TimerScript", "Start");
            // Both timers are due at 0.5 s: at 0.4 s nothing has fired, and at 0.6 s only the
            // second has, because the first was cancelled through Vp_TimerCalcel.
            EngineHost.RunSeconds(0.4f);
            Assert.Equal("", Util.CallMethod("TimerScript", "Fired")[0]);
            EngineHost.RunSeconds(0.2f);
            Assert.Equal("second", Util.CallMethod("TimerScript", "Fired")[0]);
        });
    
        [Fact]
        public void LuaSwitchesTheLanguageAndFallsBackToTheDefault() => InNewProgram(() =>
        {
            StartProgram();
            Require("LanguageScript", @"
                LanguageScript = {}
                function LanguageScript.Learn(language) return LuaFramework.LuaHelper.GetNetManager():SetCurrentLanguage(language) end");
            LocalizationAssistant texts = MonoBehaviourSingle<LocalizationAssistant>.GetInstance();
            // Before any switch the id dlg_nocoin resolves to the English text.
            Assert.Equal("Not enough coins.", texts.GetStrById("dlg_nocoin"));

            // SetCurrentLanguage returns true for a language that has texts, and lookups then give
            // the simplified Chinese text.
            Assert.Equal(true, Util.CallMethod("LanguageScript", "Learn", "ChineseSimplified")[0]);
            Assert.Equal("金币不足。", texts.GetStrById("dlg_nocoin"));

            // An unknown language returns false, and the texts go back to English rather than
            // staying on Chinese.
            Assert.Equal(false, Util.CallMethod("LanguageScript", "Learn", "French")[0]);
            Assert.Equal("Not enough coins.", texts.GetStrById("dlg_nocoin"));
        });

        [Fact]
        public void ProgramStartsInTheDevicesLanguage() => InNewProgram(() =>
        {
            // The device language is set before start, so the program picks simplified Chinese
            // with no Lua call.
            EngineHost.SystemLanguage = SystemLanguage.ChineseSimplified;
            StartProgram();
            Assert.Equal("金币不足。", MonoBehaviourSingle<LocalizationAssistant>.GetInstance().GetStrById("dlg_nocoin"));
        });

        [Fact]
        public void TaskButtonOpensTheQuestPanelThroughLua() => InNewProgram(() =>
        {
            EnterTheTown();
            // The task button's click goes through Lua to open p_taskPanel, whose first quest
            // element must describe the weeds quest.
            Click("GameView", "Anchor_BottomLeft/btn_task");

            Assert.True(Run(() => GameObject.Find("p_taskPanel") != null && GameObject.Find("p_taskPanel").activeInHierarchy, 60));
            var panel = GameObject.Find("p_taskPanel").GetComponent<TaskUIPanel>();
            Assert.Equal("Clear the weeds", panel.m_QuestElements[0].GetComponent<TaskScrollElement>().m_Description.text);
        });

        [Fact]
        public void QuestPanelListsTheQuestsOfAPlayerWithNoMilestoneYet() => InNewProgram(() =>
        {
            // Works on a copy of the data so the edit does not touch the shared files.
            string data = CopyOfTheData();
            string newbie = Path.Combine(data, "Resources/xml/newbies_data.xml");
            // In the copy the newbie task id changes from 1 to 1001, and the panel must still list
            // the same first quest.
            File.WriteAllText(newbie, File.ReadAllText(newbie).Replace("<newbie_task_id>1</newbie_task_id>", "<newbie_task_id>1001</newbie_task_id>"));
            EngineHost.DataPath = data;
            EnterTheTown();
            Click("GameView", "Anchor_BottomLeft/btn_task");

            Assert.True(Run(() => GameObject.Find("p_taskPanel") != null && GameObject.Find("p_taskPanel").activeInHierarchy, 60));
            var panel = GameObject.Find("p_taskPanel").GetComponent<TaskUIPanel>();
            Assert.Equal("Clear the weeds", panel.m_QuestElements[0].GetComponent<TaskScrollElement>().m_Description.text);
        });

        [Fact]
        public void LuaChoosesTheShopsLookInTheEditModeAndFinishesItsBuild() => InNewProgram(() =>
        {
            EnterTheTown();
            // Overriding p_editModeCtrl.InitAppearanceIcons records the index it receives, so
            // Choose can return it along with SetAppearance's results.
            Require("EditScript", @"
                function p_editModeCtrl.InitAppearanceIcons(icons, index) shown = index end
                EditScript = {}
                function EditScript.Choose(index)
                    local buildings = LuaFramework.LuaHelper.GetBuildingManager()
                    local isLock, money, name, first, enough = buildings:SetAppearance(index)
                    buildings:ConfirmAppearance()
                    return shown, isLock, money, name, first, enough
                end
                function EditScript.FinishBuild(taskId) LuaFramework.LuaHelper.GetNetManager():FinishBuild(taskId) end");
            // Opening sub-mission 1004 puts building 501000002 into edit mode over later frames,
            // so the test waits for a normal building of that id with enterEdit set.
            Assert.True(Player.TaskLogic.OpenTaskSubMission(1004));
            Assert.True(Run(() => AppFacade.Instance.BuildingManager.GetNormalBuilding(501000002).Any(b => b.enterEdit), 300));

            // Choosing appearance 2 gives the recorded index 1.0, then SetAppearance's five
            // results: locked, price 20, the name Blue shop, first true and enough false.
            Assert.Equal(new object[] { 1.0, true, 20.0, "Blue shop", true, false }, Util.CallMethod("EditScript", "Choose", 2));
            // ConfirmAppearance starts the build: the state turns to BS_Building with appearance 2
            // stored for the building.
            Assert.True(Run(() => Player.BuildingLogic.GetBuildingState(501000002) == EBuildingState.BS_Building, 300));
            Assert.Equal(2, Player.BuildingLogic.GetBuildingAppearenceId(501000002));

            // FinishBuild for task 1004 must complete the task's step and move the building to
            // BS_Done.
            Util.CallMethod("EditScript", "FinishBuild", 1004);
            Assert.True(Run(() => Player.TaskLogic.GetTaskRecord(1004).done_step == 1, 300));
            Assert.Equal(EBuildingState.BS_Done, Player.BuildingLogic.GetBuildingState(501000002));
        });

        [Fact]
        public void QuestsConversationOpensThroughLuaAndLuaFinishesIt() => InNewProgram(() =>
        {
            EnterTheTown();
            Require("TalkScript", @"
                TalkScript = {}
                function TalkScript.Finish(dialogId) LuaFramework.LuaHelper.GetNetManager():FinishConversation(dialogId) end");
            // Opening sub-mission 1007 leads to the conversation panel over later frames.
            Assert.True(Player.TaskLogic.OpenTaskSubMission(1007));

            Assert.True(Run(() => GameObject.Find("p_conversationPanel") != null && GameObject.Find("p_conversationPanel").activeInHierarchy, 100));
            // The open dialog node is read from the UI manager's last parameter, and its id is
            // handed to Lua's FinishConversation, which must advance the task's done_step.
            var dialog = (TaskLogic.DialogNode)LogicSingleton<UIPanelManager>.GetInstance().GetLastParam();
            Util.CallMethod("TalkScript", "Finish", dialog.GetDialogId());

            Assert.True(Run(() => Player.TaskLogic.GetTaskRecord(1007).done_step > 0, 100));
        });

        [Fact]
        public void LuaLocksAndUnlocksTheCamera() => InNewProgram(() =>
        {
            StartToLogin();
            Require("CameraScript", @"
                CameraScript = {}
                function CameraScript.Lock(state) LuaFramework.LuaHelper.GetNetManager():LockCamera(state) end");

            // The lock takes effect over frames, so each state is polled rather than read at once.
            Util.CallMethod("CameraScript", "Lock", true);
            Assert.True(Run(() => CameraController.IsLock, 30));
            Util.CallMethod("CameraScript", "Lock", false);
            Assert.True(Run(() => !CameraController.IsLock, 30));
        });

        [Fact]
        public void LuaReceivesTheLevelGoalsWhenALevelStarts() => InNewProgram(() =>
        {
            EnterTheTown();
            Require("GoalScript", @"
                GoalScript = {}
                function GoalScript.Listen()
                    LuaFramework.LuaHelper.GetNetManager():RegisterCsToLua('PBLevelGoal', function(id, goal) received = goal end)
                end
                function GoalScript.Received(expected) return received == expected end");
            // Lua registers for PBLevelGoal before the level starts, so the goal sent at level
            // start reaches its handler.
            Util.CallMethod("GoalScript", "Listen");

            Click("GameView", "Anchor_BottomRight/btn_match3");
            Assert.True(Run(() => IsOpened("LevelPreview"), 60));
            Click("LevelPreview", "bg/BtnStart");
            // The level starts only after the preview's start button, so the test waits until
            // LevelController exists and holds a level.
            Assert.True(Run(() => !LevelController.IsNull && LevelController.Inst.Level != null, 300));

            var goal = new MemoryStream();
            // The expected goal is the profile data's level_goal, serialised the same way, and
            // Received compares it with what Lua was given.
            ProtoBuf.Serializer.Serialize(goal, SingletonBase<GlobalProfileData>.GetInstance().GetData().level_goal);
            Assert.Equal(true, Util.CallMethod("GoalScript", "Received", new LuaByteBuffer(goal.ToArray()))[0]);
        });

        [Fact]
        public void LuaSignsInThroughTheSdkAndTheSocketSessionRuns() => InNewProgram(() =>
        {
            using (GameServer.Server server = StartServer(13002))
            {
                StartProgram();
                Require("SessionScript", @"
                    SessionScript = {}
                    function SessionScript.SignIn(verified, answered)
                        local net = LuaFramework.LuaHelper.GetNetManager()
                        net:Register(verified, function() SessionScript.verified = true end)
                        net:Register(answered, function(id, body) SessionScript.answer = body end)
                        net:SDKInit()
                        net:SDKLogin()
                    end
                    function SessionScript.Send(id, body) LuaFramework.LuaHelper.GetNetManager():SendFromLua(id, body) end
                    function SessionScript.Got(body) return SessionScript.verified, SessionScript.answer == body end
                    function SessionScript.SignOut() LuaFramework.LuaHelper.GetNetManager():SDKLogout() end");
                // Each wait sleeps 5 ms per frame for up to 900 frames to give the socket session
                // time.
                Func<Func<bool>, bool> runUntil = until => Run(() => { Thread.Sleep(5); return until(); }, 900);
                var move = new MemoryStream();
                ProtoBuf.Serializer.Serialize(move, new PBEntityMovingRequest { angle = 90f });
                var body = new LuaByteBuffer(move.ToArray());

                // Lua registers for the version-verified message and for the echo, whose id is the
                // request id plus the S2C mask, then signs in through the SDK.
                Util.CallMethod("SessionScript", "SignIn", (int)GameMsg.SC_VERIFY_VERSION_CORRECT, (int)JALDATIX.EMessageId.MSG_EntityMoving_Request + (int)JALDATIX.EMessageId.MSG_S2C_Mask);
                // Got's first value turns true once the gateway has verified the version, before
                // any message is sent.
                Assert.True(runUntil(() => true.Equals(Util.CallMethod("SessionScript", "Got", body)[0])));
                Util.CallMethod("SessionScript", "Send", (int)JALDATIX.EMessageId.MSG_EntityMoving_Request, body);
                // The echo must carry the same bytes that SendFromLua sent.
                Assert.True(runUntil(() => true.Equals(Util.CallMethod("SessionScript", "Got", body)[1])));
                Assert.True(runUntil(() => NetManager.GetInstance().PingValue > 0));

                string signedOut = null;
                // SDKLogout raises LogoutEvent with a string that must contain a state of 0.
                MonoBehaviourSingle<ClientEventManager>.GetInstance().RegisterEvent(NetManagertoLua.GameEventID.LogoutEvent, e => signedOut = e.GetParameter<string>(0));
                Util.CallMethod("SessionScript", "SignOut");
                Assert.Contains("\"state\":0", signedOut);
            }
        });

        [Fact]
        public void LuaAsksTheSdkToPayAndShareAndGetsItsAnswers() => InNewProgram(() =>
        {
            StartProgram();
            Require("SdkScript", @"
                answers = {}
                SdkScript = {}
                function SdkScript.Ask()
                    local net = LuaFramework.LuaHelper.GetNetManager()
                    net:SDKPay('{""product_id"":""gold_100""}', function(state) answers.pay = state end)
                    net:SDKShareImage('wechat', 'http://127.0.0.1/share.png', function(state) answers.share = state end)
                    net:SDKShareScreenShot('wechat', 0, 0, 8, 8, '', 1, 0, function(state) answers.screenshot = state end)
                    return answers.pay, answers.share, answers.screenshot
                end");

            // The SDK answers before Ask returns: the pay callback gets state 2 and both shares
            // get 1.
            Assert.Equal(new object[] { 2.0, 1.0, 1.0 }, Util.CallMethod("SdkScript", "Ask"));

            // a QR code of 80 x 80 goes down to a quarter of a 100 x 50 capture's height, in its bottom right corner (3)
            var qr = new Texture2D(80, 80);
            qr.SetPixels(Enumerable.Repeat(Color.red, 80 * 80).ToArray());
            string qrFile = Path.Combine(Application.persistentDataPath, "qr.png");
            File.WriteAllBytes(qrFile, qr.EncodeToPNG());
            Require("QrScript", @"
                QrScript = {}
                function QrScript.Ask(url) LuaFramework.LuaHelper.GetNetManager():SDKShareScreenShot('wechat', 0, 0, 100, 50, url, 2, 3, function(state) answers.qr = state end) end
                function QrScript.Answer() return answers.qr end");
            Util.CallMethod("QrScript", "Ask", "file://" + qrFile);
            // Waits until the QR share answers; the capture it checks is ScreenCapture.jpg in the
            // persistent data path.
            Assert.True(Run(() => Util.CallMethod("QrScript", "Answer")[0] != null, 60));
            var shot = new Texture2D(2, 2);
            shot.LoadImage(File.ReadAllBytes(Path.Combine(Application.persistentDataPath, "ScreenCapture.jpg")));
            // GetPixel counts from the bottom left, so red at (75, 0) and (99, 24) with clear at
            // (99, 30) and (70, 0) places the code in the bottom right corner of the 100 x 50
            // capture.
            Assert.Equal(new[] { Color.red, Color.red, Color.clear, Color.clear }, new[] { shot.GetPixel(75, 0), shot.GetPixel(99, 24), shot.GetPixel(99, 30), shot.GetPixel(70, 0) });
        });

        [Fact]
        public void FacesAskedTogetherLandOnTheirOwnImages() => InNewProgram(() =>
        {
            StartProgram();
            Require("FaceScript", @"
                FaceScript = {}
                function FaceScript.Show() LuaFramework.LuaHelper.GetPanelManager():ShowPanel('p_loading', 1, function(id) FaceScript.id = id end) end
                function FaceScript.Id() return FaceScript.id end
                function FaceScript.Ask(url, pid, id) LuaFramework.LuaHelper.GetNetManager():Modify_Face(url, pid, id) end");
            Util.CallMethod("FaceScript", "Show");
            Assert.True(Run(() => Util.CallMethod("FaceScript", "Id")[0] != null, 30));
            // The panel's LuaBehaviour is looked up by the id from ShowPanel's callback so images
            // can be added to it.
            LuaBehaviour panel = PanelCoreManager.GetLuaBehaviourByID((int)(double)Util.CallMethod("FaceScript", "Id")[0]);
            string Face(string name, Color color)
            {
                var face = new Texture2D(4, 4);
                face.SetPixels(Enumerable.Repeat(color, 16).ToArray());
                string file = Path.Combine(Application.persistentDataPath, name);
                File.WriteAllBytes(file, face.EncodeToPNG());
                return "file://" + file;
            }
            var first = new GameObject("first", typeof(RectTransform), typeof(UnityEngine.UI.Image)).GetComponent<UnityEngine.UI.Image>();
            var second = new GameObject("second", typeof(RectTransform), typeof(UnityEngine.UI.Image)).GetComponent<UnityEngine.UI.Image>();
            // Both requests are made before either download completes; each must land on the image
            // whose id AddImage returned, so red and blue do not swap or overwrite.
            Util.CallMethod("FaceScript", "Ask", Face("red.png", Color.red), panel.PanelId, panel.AddImage(first));
            Util.CallMethod("FaceScript", "Ask", Face("blue.png", Color.blue), panel.PanelId, panel.AddImage(second));

            Assert.True(Run(() => first.sprite != null && second.sprite != null, 60));
            Assert.Equal(Color.red, first.sprite.texture.GetPixel(0, 0));
            Assert.Equal(Color.blue, second.sprite.texture.GetPixel(0, 0));
        });

        [Fact]
        public void LuaGetsTheResourceManager() => InNewProgram(() =>
        {
            StartProgram();
            Require("ResourceScript", @"
                ResourceScript = {}
                function ResourceScript.Get() return LuaFramework.LuaHelper.GetResManager() end");

            // The resource manager reaches Lua as the C# ResourceManager object itself.
            Assert.IsType<ResourceManager>(Util.CallMethod("ResourceScript", "Get")[0]);
        });
    }
}
