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

        /// <summary>The host names of the editor's sign-in (the provider's page and token endpoint, the level server's sign-in).</summary>
        internal static readonly string[] SignInHosts = { "accounts.google.com", "www.googleapis.com", "levels.example" };

        /// <summary>Waits until no other test run holds the redirect address.</summary>
        internal static void WaitForLoopback()
        {
            for (int i = 0; i < 100 && !LoopbackFree(); i++) Thread.Sleep(100);
        }

        static bool LoopbackFree()
        {
            var listener = new HttpListener();
            listener.Prefixes.Add(Loopback);
            try { listener.Start(); return true; }
            catch (HttpListenerException) { return false; }
            finally { listener.Close(); }
        }

        // EditorOpLeftPanel.OnLoginGoogle: the provider grants the local account, the level server's sign-in gives its
        // token, which the client keeps; the attempt frees its listener
        [Fact]
        public void SignInGivesTheLocalAccountsToken()
        {
            EngineHost.Reset();
            EngineHost.PersistentDataPath = Path.Combine(Path.GetTempPath(), "signin-" + Guid.NewGuid().ToString("N"));
            WaitForLoopback();
            using (var server = new GameServer.Server { HttpPort = 0, SocketPort = 0 })
            {
                server.Start();
                foreach (var name in SignInHosts) EngineHost.Hosts[name] = "http://127.0.0.1:" + server.HttpPort;
                var login = MonoBehaviourSingle<LoginManager>.GetInstance();
                login.StartLoginGoogle();

                Assert.True(EngineHost.RunUntil(() => { Thread.Sleep(5); return login.M3LoginToken != null; }, 1000));
                Assert.Equal(GameServer.Server.LocalUserId, login.M3LoginToken.user.id);
                Assert.Equal(GameServer.Server.LocalUserId, PlayerPrefs.GetInt("token"));
                Assert.Equal(32, PlayerPrefs.GetString("token2").Length);
                Assert.True(LoopbackFree());
            }
            foreach (var name in SignInHosts) EngineHost.Hosts.Remove(name);
        }
    }
}
