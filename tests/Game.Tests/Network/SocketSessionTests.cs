/*
 * Runs a game server in-process on free ports and connects the client's NetManager to its socket
 * gateway. It then checks that a sent message comes back to the handler registered for its
 * server-to-client id, and that pings start and give a round-trip time. The test steps frames and
 * calls UpdateNetwork after each one itself.
 */
using System;
using System.Threading;
using BelreDex;
using JALDATIX;
using UnityEngine;
using Xunit;

namespace Game.Tests.Network
{
    public class SocketSessionTests
    {
        // GameManager.Update drives the session once a frame.
        static void RunUntil(Func<bool> done)
        {
            // Up to 300 passes with a 10 ms sleep each, so a condition gets roughly three seconds
            // of frames before the final assertion fails.
            for (int i = 0; i < 300 && !done(); i++)
            {
                EngineHost.Frame(1f);
                NetManager.GetInstance().UpdateNetwork(Time.deltaTime);
                Thread.Sleep(10);
            }
            Assert.True(done());
        }

        [Fact]
        public void SessionIsVerifiedPingsAndHandsMessagesToTheirHandlers()
        {
            EngineHost.Reset();
            using (var server = new GameServer.Server { HttpPort = 0, SocketPort = 0 })
            {
                server.Start();
                NetManager net = NetManager.GetInstance();
                PBEntityMovingRequest answer = null;
                // The handler is keyed by the request id plus the S2C mask, which is the id the
                // echoed answer arrives under.
                net.Register<PBEntityMovingRequest>((int)EMessageId.MSG_EntityMoving_Request + (int)EMessageId.MSG_S2C_Mask, (id, pb) => answer = pb);

                Assert.True(net.ConnectGameServerGateway("127.0.0.1", server.SocketPort));
                net.Send((int)EMessageId.MSG_EntityMoving_Request, new PBEntityMovingRequest { angle = 90f });
                RunUntil(() => answer != null);
                Assert.Equal(90f, answer.angle);

                // pings go out only once the gateway has accepted the version, and the echo gives the ping time
                RunUntil(() => net.PingValue > 0);
                Assert.Contains(server.Gateway.Received, m => m.Key == (int)GameMsg.CS_SYSTEM_PING);
                net.DisconnectServer();
            }
        }
    }
}
