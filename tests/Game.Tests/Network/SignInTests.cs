using System;
using System.IO;
using System.Net;
using System.Threading;
using IxneLix.Common.Utility;
using IxneLix.Login;
using UnityEngine;
using Xunit;

namespace Game.Tests.Network
{
    public class SignInTests
    {
        const string Loopback = "http://localhost:25667/"; // LoginManager's redirect address

        static bool LoopbackFree()
        {
            var listener = new HttpListener();
            listener.Prefixes.Add(Loopback);
            try { listener.Start(); return true; }
            catch (HttpListenerException) { return false; }
            finally { listener.Close(); }
        }

        // EditorOpLeftPanel.OnLoginGoogle: the provider refuses, the attempt ends signed out and frees its listener
        [Fact]
        public void RefusedSignInEndsWithoutToken()
        {
            EngineHost.Reset();
            EngineHost.PersistentDataPath = Path.Combine(Path.GetTempPath(), "signin-" + Guid.NewGuid().ToString("N"));
            for (int i = 0; i < 100 && !LoopbackFree(); i++) Thread.Sleep(100); // another test run may hold the port
            string[] names = { "accounts.google.com", "www.googleapis.com", "levels.example" };
            using (var server = new GameServer.Server { HttpPort = 0, SocketPort = 0 })
            {
                server.Start();
                foreach (var name in names) EngineHost.Hosts[name] = "http://127.0.0.1:" + server.HttpPort;
                var login = MonoBehaviourSingle<LoginManager>.GetInstance();
                login.StartLoginGoogle();

                Assert.True(EngineHost.RunUntil(() => { Thread.Sleep(5); return server.SignInsRefused == 3; }, 1000));
                EngineHost.RunFrames(2);
                Assert.Null(login.M3LoginToken);
                Assert.False(PlayerPrefs.HasKey("token"));
                Assert.True(LoopbackFree());
            }
            foreach (var name in names) EngineHost.Hosts.Remove(name);
        }
    }
}
