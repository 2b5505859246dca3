using System.IO;
using IxneLix.Common.Utility;
using LuaFramework;
using UnityEngine;
using Xunit;
using static Game.Tests.Start.ProgramTests;

namespace Game.Tests.Start
{
    /// <summary>Lua scripts calling the game through the wraps, in the program as it starts (see ProgramTests).</summary>
    public class LuaBridgeTests
    {
        /// <summary>Loads a script into the program's Lua, as a module of the game's scripts is required.</summary>
        static void Require(string name, string script)
        {
            string file = Path.Combine(Application.persistentDataPath, name + ".lua");
            File.WriteAllText(file, script);
            AppFacade.Instance.LuaManager.RequireFile(file);
        }

        [Fact]
        public void LuaShowsAPanelThatForwardsItsLifeCycleAndReadsPlayerData() => InNewProgram(() =>
        {
            StartToLogin();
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
                function PanelScript.CanPay(gold) return LuaFramework.PlayerDataProxy.JudgeGold(gold) end");

            Util.CallMethod("PanelScript", "Show", 1);
            Assert.True(Run(() => (string)Util.CallMethod("PanelScript", "Calls")[0] != "", 30));
            EngineHost.RunFrames(2);
            object[] shown = Util.CallMethod("PanelScript", "Calls");
            Assert.Equal(string.Format("Awake {0},OnEnable,Start", shown[1]), shown[0]);
            Assert.True(GameObject.Find("p_loadingPanel").activeInHierarchy);

            Util.CallMethod("PanelScript", "Show", 0);
            Assert.EndsWith(",Start,OnDisable", (string)Util.CallMethod("PanelScript", "Calls")[0]);

            Assert.Equal(true, Util.CallMethod("PanelScript", "CanPay", 100)[0]);
            Assert.Equal(false, Util.CallMethod("PanelScript", "CanPay", 101)[0]);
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
            Assert.Equal("Not enough coins.", texts.GetStrById("dlg_nocoin"));

            Assert.Equal(true, Util.CallMethod("LanguageScript", "Learn", "ChineseSimplified")[0]);
            Assert.Equal("金币不足。", texts.GetStrById("dlg_nocoin"));

            Assert.Equal(false, Util.CallMethod("LanguageScript", "Learn", "French")[0]);
            Assert.Equal("Not enough coins.", texts.GetStrById("dlg_nocoin"));
        });
    }
}
