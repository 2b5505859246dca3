/*
 * Checks the analytics path end to end: two records are appended to the current log file, then
 * engine frames roll that file, post it to a local server, and remove it after the server answers.
 * The engine host gets a fresh persistent data path in a unique temp folder. The log folder is
 * emptied before logging, so leftover files cannot satisfy or break the final assertions.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using IxneLix.Common.BI;
using LuaFramework;
using UnityEngine;
using Xunit;

namespace Game.Tests.Network
{
    public class AnalyticsTests
    {
        [Fact]
        public void RecordsAreAppendedThenRolledUploadedAndDeleted()
        {
            EngineHost.Reset();
            EngineHost.PersistentDataPath = Path.Combine(Path.GetTempPath(), "bi-" + Guid.NewGuid().ToString("N"));
            new GameObject("GameManager");
            AppFacade.Instance.AddManager<GameConfigManager>(ManagerName.GameConfig);
            BIHelper.Init();
            Directory.CreateDirectory(BIHelper.LogPath);
            foreach (var f in Directory.GetFiles(BIHelper.LogPath)) File.Delete(f);

            // the server where server_config's bi_srv url points
            var url = new Uri(BIHelper.BIUrl);
            // The server has to bind the exact host and port in the BI url, so start is retried on
            // listener or socket errors up to 100 times, 100 ms apart, to wait out a port that is
            // still held; the 101st failure is rethrown.
            var server = new GameServer.Server { Address = url.Host, HttpPort = url.Port, SocketPort = 0 };
            for (int i = 0; ; i++)
            {
                try { server.Start(); break; }
                catch (Exception e) when ((e is HttpListenerException || e is SocketException) && i < 100) { Thread.Sleep(100); }
            }
            using (server)
            {
                BIManager bi = BIManager.instance;
                bi.LogLogin("test");
                bi.LogLogout("test");
                string current = BIHelper.LogPath + ".log.i";
                Assert.Equal(2, File.ReadAllLines(current).Length);

                // the first frames roll the file and upload it; {"code":200} deletes it
                for (int i = 0; i < 500 && (server.Analytics.Count == 0 || Directory.GetFiles(BIHelper.LogPath).Length > 0); i++)
                {
                    EngineHost.Frame();
                    Thread.Sleep(5);
                }
                Assert.Single(server.Analytics);
                // The upload body is decoded as UTF-8, a leading byte order mark is trimmed and
                // empty entries are dropped, so a trailing newline cannot add a third line.
                string[] lines = Encoding.UTF8.GetString(server.Analytics[0].Value).Trim('\uFEFF').Split(new[] { '\n' }, StringSplitOptions.RemoveEmptyEntries);
                Assert.Equal(2, lines.Length);
                Assert.Contains("LoginChannel", lines[0]);
                Assert.Contains("LogoutChannel", lines[1]);
                Assert.Empty(Directory.GetFiles(BIHelper.LogPath));
            }
        }
    }
}
