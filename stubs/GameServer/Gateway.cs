// Stand-in for the game's socket gateway. Frames are a 4-byte big-endian length and then the message; the client sends
// (int id, uint sequence number, payload) and the gateway sends (int id, int version, payload), numbers big-endian as
// BelreDex.BitMemStream writes them. On connecting, the gateway accepts the client's version with
// SC_VERIFY_VERSION_CORRECT; a ping comes back as SC_SYSTEM_PING with the client's payload; any other request id is
// answered under its server-to-client id (id + MSG_S2C_Mask) with the payload it carried, and kept.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using BelreDex;
using JALDATIX;

namespace GameServer
{
    public class Gateway : IDisposable
    {
        public const int Version = 1;

        readonly TcpListener m_Listener;
        readonly List<TcpClient> m_Clients = new List<TcpClient>();
        /// <summary>Every message received (id and payload), in order.</summary>
        public readonly List<KeyValuePair<int, byte[]>> Received = new List<KeyValuePair<int, byte[]>>();
        public int Port => ((IPEndPoint)m_Listener.LocalEndpoint).Port;

        public Gateway(IPAddress address, int port)
        {
            m_Listener = new TcpListener(address, port);
            m_Listener.Start();
            new Thread(Accept) { IsBackground = true, Name = "GameServer gateway" }.Start();
        }

        public void Dispose()
        {
            m_Listener.Stop();
            lock (m_Clients) foreach (var c in m_Clients) c.Close();
        }

        void Accept()
        {
            while (true)
            {
                TcpClient client;
                try { client = m_Listener.AcceptTcpClient(); }
                catch (Exception) { return; }
                lock (m_Clients) m_Clients.Add(client);
                new Thread(() => Session(client)) { IsBackground = true, Name = "GameServer session" }.Start();
            }
        }

        void Session(TcpClient client)
        {
            try
            {
                var stream = client.GetStream();
                Send(stream, (int)GameMsg.SC_VERIFY_VERSION_CORRECT, new byte[0]);
                while (true)
                {
                    byte[] frame = ReadFrame(stream);
                    if (frame == null) break;
                    int id = ReadInt(frame, 0);
                    byte[] payload = new byte[frame.Length - 8];
                    Array.Copy(frame, 8, payload, 0, payload.Length);
                    lock (Received) Received.Add(new KeyValuePair<int, byte[]>(id, payload));
                    if (id == (int)GameMsg.CS_SYSTEM_PING) Send(stream, (int)GameMsg.SC_SYSTEM_PING, payload);
                    else Send(stream, id + (int)EMessageId.MSG_S2C_Mask, payload);
                }
            }
            catch (IOException) { }
            catch (ObjectDisposedException) { }
            finally
            {
                lock (m_Clients) m_Clients.Remove(client);
                client.Close();
            }
        }

        static byte[] ReadFrame(NetworkStream stream)
        {
            byte[] len = ReadExactly(stream, 4);
            return len == null ? null : ReadExactly(stream, ReadInt(len, 0));
        }

        static byte[] ReadExactly(NetworkStream stream, int count)
        {
            var buf = new byte[count];
            for (int got = 0; got < count;)
            {
                int n = stream.Read(buf, got, count - got);
                if (n <= 0) return null;
                got += n;
            }
            return buf;
        }

        static int ReadInt(byte[] data, int offset) => IPAddress.NetworkToHostOrder(BitConverter.ToInt32(data, offset));

        static void Send(NetworkStream stream, int id, byte[] payload)
        {
            var ms = new MemoryStream();
            foreach (int v in new[] { 8 + payload.Length, id, Version })
                ms.Write(BitConverter.GetBytes(IPAddress.HostToNetworkOrder(v)), 0, 4);
            ms.Write(payload, 0, payload.Length);
            lock (stream) stream.Write(ms.GetBuffer(), 0, (int)ms.Length);
        }
    }
}
