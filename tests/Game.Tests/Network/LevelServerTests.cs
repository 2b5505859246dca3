/*
 * Drives the level-server messages over HTTP against a local GameServer: create a level id, save
 * the level under one folder and then another, and list the completed levels. Every request goes
 * through the HttpMessageClient singleton and is answered only as engine frames run, so each step
 * pumps frames until its callback fires.
 */
using System;
using System.Threading;
using IxneLix.Common.Config;
using IxneLix.Common.Match3;
using IxneLix.Match3;
using UnityEngine;
using Xunit;

namespace Game.Tests.Network
{
    public class LevelServerTests
    {
        /// <summary>
        /// Call sends one request, then pumps up to 500 frames with 5 ms sleeps until the callback
        /// sets the answer. If no answer arrives, the test fails here instead of returning null.
        /// </summary>
        static T Call<TSend, T>(HttpMessageClient client, EMessageId id, TSend request) where TSend : class where T : class
        {
            T answer = null;
            client.RequestForCalling<TSend, T>(id, request, (header, response) => answer = response);
            for (int i = 0; i < 500 && answer == null; i++)
            {
                EngineHost.Frame();
                Thread.Sleep(5);
            }
            Assert.NotNull(answer);
            return answer;
        }

        // the requests EditorLevelDataMgr.CreateLevelRemote/SyncCurrenLevel and EditorOpLeftPanel.OnPullLevelFiles make
        [Fact]
        public void LevelServerCreatesSavesAndListsLevels()
        {
            EngineHost.Reset();
            using (var server = new GameServer.Server { HttpPort = 0, SocketPort = 0 })
            {
                server.Start();
                // HttpPort 0 lets the server pick a free port. Mapping the host name to that port
                // routes the client's requests to it, and the mapping is removed after the server
                // is disposed.
                EngineHost.Hosts["dev.game-server.example"] = "127.0.0.1:" + server.HttpPort;
                var client = MonoBehaviourSingleton<HttpMessageClient>.GetInstance();
                // signed in, as LoginManager leaves it
                client.SetLoginToken(new M3LoginToken { user = new M3LoginToken.User { id = 7 }, timestamp = 1, device_token = "token" });

                var created = Call<PBM3LevelIdCreateRequest, PBM3LevelIdCreateResponse>(client, EMessageId.MSG_M3LevelIdCreate_Request, new PBM3LevelIdCreateRequest());
                string id = created.level_info.level_id;
                Assert.False(string.IsNullOrEmpty(id));

                var save = new PBM3LevelSaveRequest
                {
                    level_data = new PBLevelSetting { level_id = id, level_name = "garden" },
                    level_info = new PBLevelSummary { level_id = id, alias_name = "garden" },
                    parent_id = "f1",
                };
                Assert.Equal(id, Call<PBM3LevelSaveRequest, PBM3LevelSaveResponse>(client, EMessageId.MSG_M3LevelSave_Request, save).level_id);
                save.parent_id = "f2";
                // Saving the same level with parent f2 moves it out of f1, so f1 comes back as the
                // old parent and the listing below shows the level only under f2.
                Assert.Equal("f1", Call<PBM3LevelSaveRequest, PBM3LevelSaveResponse>(client, EMessageId.MSG_M3LevelSave_Request, save).old_parent_id);

                var tree = Call<PBM3LevelListRequest, PBM3LevelListResponse>(client, EMessageId.MSG_M3LevelList_Request, new PBM3LevelListRequest { isCompleted = true }).list_tree;
                var folder = Assert.Single(tree.sub_lists);
                Assert.Equal("f2", folder.list_id);
                var level = Assert.Single(folder.levels);
                Assert.Equal("garden", level.alias_name);
                // levelSetting carries the saved level as protobuf bytes, and decoding them shows
                // the name made the round trip.
                Assert.Equal("garden", ProtoBuf.Serializer.Deserialize<PBLevelSetting>(new System.IO.MemoryStream(level.levelSetting)).level_name);
            }
            EngineHost.Hosts.Remove("dev.game-server.example");
        }
    }
}
