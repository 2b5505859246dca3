/*
 * Exercises the shared runtime: the config manager read by document name and by sheet row id,
 * client events handled at once or after a delay, a screen opened and closed through its yields,
 * and a Lua function written to a file, required and called from C#. All but the event test start
 * the program in a new application domain through InNewProgram.
 */
using System.Collections.Generic;
using System.IO;
using IxneLix.Common.ClientEvents;
using IxneLix.Common.Config;
using IxneLix.Common.Game;
using IxneLix.Common.Utility;
using LuaFramework;
using UnityEngine;
using Xunit;
using static Game.Tests.Start.ProgramTests;
using Util = LuaFramework.Util;

namespace Game.Tests.Start
{
    /// <summary>The shared runtime as the started program reaches it: configs, events, screens, Lua.</summary>
    public class RuntimeTests
    {
        [Fact]
        public void ConfigDocumentIsReadByNameAndASheetRowById() => InNewProgram(() =>
        {
            StartProgram();
            GameConfigManager configs = AppFacade.Instance.gameConfigManager;

            Assert.Equal("http://127.0.0.1:13001/login", configs.GetXmlByName<PBServerConfig>("server_config").login_srv.url);
            Assert.Equal("Ann", configs.GetISheetById<PBCharacter>(2).name);
            // Unknown ids and names come back as null rather than throwing.
            Assert.Null(configs.GetISheetById<PBCharacter>(99));
            Assert.Null(configs.GetXmlByName<PBServerConfig>("no_such_config"));
        });

        [Fact]
        public void EventPushedNowAndOnePushedWithADelayReachTheirHandlersOnTheirFrames()
        {
            // Runs in the test's own domain, with no started program: only a reset engine and the
            // event manager.
            EngineHost.Reset();
            ClientEventManager events = MonoBehaviourSingle<ClientEventManager>.GetInstance();
            var got = new List<string>();
            events.RegisterEvent(9001, e => got.Add(e.GetParameter<string>(0) + "@" + Time.frameCount));
            EngineHost.Frame();
            // pushed is read after one frame has run, so both expected frame numbers below are
            // counted from it.
            int pushed = Time.frameCount;

            events.PushEvent(9001, true, 0f, "now");
            events.PushEvent(9001, false, 0.5f, "later");

            // The event pushed with true and no delay is handled inside PushEvent, on the same
            // frame, before any further frame runs.
            Assert.Equal(new[] { "now@" + pushed }, got);
            EngineHost.RunFrames(14);
            Assert.Single(got);
            EngineHost.RunFrames(2);
            Assert.Equal(2, got.Count);
            // The 0.5 s delay has to land 15 or 16 frames after the push: 14 frames are not
            // enough, 16 are, and either of the last two is accepted.
            Assert.Contains(got[1], new[] { "later@" + (pushed + 15), "later@" + (pushed + 16) });
        }

        [Fact]
        public void ScreenIsOpenedFromItsViewAndClosed() => InNewProgram(() =>
        {
            StartProgram();
            UIManager ui = MonoBehaviourSingle<UIManager>.GetInstance();

            UIManager.OpenYield opening = ui.OpenUI("Login");
            Assert.True(Run(() => !opening.keepWaiting, 10));
            UILogin login = ui.GetUI<UILogin>("Login");
            Assert.Equal(eUIState.Opened, login.State);
            Assert.True(login.gameObject.activeInHierarchy);
            // An opened screen is parented under the canvas object named after its Canvas value.
            Assert.Equal("Canvas" + login.Canvas, login.transform.parent.name);

            UIManager.CloseYield closing = ui.CloseUI("Login");
            Assert.True(Run(() => !closing.keepWaiting, 10));
            Assert.Equal(eUIState.Closed, login.State);
            Assert.False(login.gameObject.activeSelf);
            Assert.False(ui.IsUIOpened("Login"));
        });

        [Fact]
        public void LuaFunctionCalledFromCSharpReturnsItsResults() => InNewProgram(() =>
        {
            StartProgram();
            string file = Path.Combine(Application.persistentDataPath, "Sums.lua");
            File.WriteAllText(file, "Sums = {} function Sums.Add(a, b) return a + b, 'sum' end");
            AppFacade.Instance.LuaManager.RequireFile(file);

            // 2 + 3.5 comes back as the Lua number 5.5, a double, followed by the second return
            // value, so the results arrive as one array.
            object[] results = Util.CallMethod("Sums", "Add", 2, 3.5);

            Assert.Equal(new object[] { 5.5, "sum" }, results);
            Assert.Null(Util.CallMethod("Sums", "Missing"));
        });
    }
}
