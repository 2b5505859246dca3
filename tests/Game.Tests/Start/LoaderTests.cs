/*
 * Checks how LoaderManager loads assets by path. One batch loads a text asset and frees its loader
 * once references drop to zero, and a batch for a missing path ends in error. The third test
 * checks the order in which waiting loads start when only one may run. Each test resets the engine
 * and gives it a fresh temporary persistent data directory before taking the manager singleton.
 */
using System.Collections.Generic;
using System.IO;
using IxneLix.Common.Load;
using IxneLix.Common.Utility;
using UnityEngine;
using Xunit;

namespace Game.Tests.Start
{
    public class LoaderTests
    {
        static LoaderManager NewManager()
        {
            EngineHost.Reset();
            EngineHost.PersistentDataPath = Path.Combine(Path.GetTempPath(), "loader-tests-" + System.Guid.NewGuid().ToString("N"));
            return MonoBehaviourSingle<LoaderManager>.GetInstance();
        }

        [Fact]
        public void BatchLoadsTextAssetAndLetsItsLoaderGoWhenNoLongerReferenced()
        {
            LoaderManager manager = NewManager();
            LoaderBatch done = null;
            // The completion callback adds a reference so the loader stays cached; RemoveReference
            // below brings the count back to 0.
            LoaderBatch batch = manager.LoadBatchAsset(new[] { "xml/ui_config" }, b => { done = b; b.AddReference(); },
                true, EResType.AssetType_TextAsset);

            Assert.True(EngineHost.RunUntil(() => done != null, 10));
            Assert.False(batch.isError);
            Loader loader = batch.GetAsset(0);
            Assert.Contains("<ConfUIInfo>", loader.text);
            Assert.Same(loader, manager.Load("xml/ui_config"));

            batch.RemoveReference();
            Assert.Equal(0, loader.refCount);
            // Once the count is 0 the manager no longer hands back the cached loader, so the same
            // path yields a new one.
            Assert.NotSame(loader, manager.Load("xml/ui_config"));
        }

        [Fact]
        public void MissingAssetEndsTheBatchWithAnError()
        {
            LoaderManager manager = NewManager();
            LoaderBatch done = null;
            manager.LoadBatchAsset(new[] { "xml/no_such_document" }, b => done = b);

            Assert.True(EngineHost.RunUntil(() => done != null, 10));
            Assert.True(done.isError);
            Assert.Null(done.GetAsset(0).MainObject);
        }

        [Fact]
        public void WaitingLoadersStartByResourceTypeThenLatestRequest()
        {
            LoaderManager manager = NewManager();
            // With maxCount 1 only one loader runs at a time: ui_config starts first, the UI type
            // goes ahead of the waiting text loads, and those start newest first (c, b, a).
            manager.maxCount = 1;
            var order = new List<string>();
            manager.Load("xml/ui_config", l => order.Add(l.url));
            manager.Load("UI/Login", l => order.Add(l.url), true, EResType.AssetType_UI);
            foreach (string path in new[] { "xml/a", "xml/b", "xml/c" })
                manager.Load(path, l => order.Add(l.url));

            Assert.True(EngineHost.RunUntil(() => order.Count == 5, 20));
            Assert.Equal(new[] { "xml/ui_config", "UI/Login", "xml/c", "xml/b", "xml/a" }, order);
        }
    }
}
