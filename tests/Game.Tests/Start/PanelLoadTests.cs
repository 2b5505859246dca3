/*
 * Loads UI panels through the resource manager's singleton and runs engine frames until the
 * asynchronous callback arrives. It checks that a panel loaded twice comes back as two separate
 * objects, and that a panel with no view still calls back, with null.
 */
using System.Collections.Generic;
using System.IO;
using IxneLix.Common.Resource;
using IxneLix.Common.Utility;
using UnityEngine;
using Xunit;

namespace Game.Tests.Start
{
    public class PanelLoadTests
    {
        /// <summary>
        /// Each test gets a reset engine and a persistent data folder of its own, named by a new
        /// GUID, before taking the manager's instance.
        /// </summary>
        static UIResMgr NewResMgr()
        {
            EngineHost.Reset();
            EngineHost.PersistentDataPath = Path.Combine(Path.GetTempPath(), "panel-load-tests-" + System.Guid.NewGuid().ToString("N"));
            return MonoBehaviourSingle<UIResMgr>.GetInstance();
        }

        [Fact]
        public void PanelLoadedAgainGetsItsOwnCopy()
        {
            UIResMgr res = NewResMgr();
            var got = new List<GameObject>();
            res.LoadPanel("Login", (name, go) => got.Add(go));
            Assert.True(EngineHost.RunUntil(() => got.Count == 1, 10));
            res.LoadPanel("Login", (name, go) => got.Add(go));
            Assert.True(EngineHost.RunUntil(() => got.Count == 2, 10));

            Assert.NotNull(got[0]);
            Assert.NotNull(got[1]);
            Assert.NotSame(got[0], got[1]);
            Assert.Equal("Login", got[1].name);
            Assert.False(got[1].activeSelf);
            Assert.NotNull(got[1].transform.Find("Enter_btn"));
        }

        [Fact]
        public void PanelWithoutViewCallsBackWithNothing()
        {
            UIResMgr res = NewResMgr();
            var got = new List<GameObject>();
            res.LoadPanel("NoSuchPanel", (name, go) => got.Add(go));

            Assert.True(EngineHost.RunUntil(() => got.Count == 1, 10));
            Assert.Null(got[0]);
        }
    }
}
