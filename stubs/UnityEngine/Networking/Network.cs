// Stand-in for the Unity engine: the legacy Network class, as far as the game reads it (the player's own address).
using System.Linq;
using System.Net;
using System.Net.Sockets;

namespace UnityEngine
{
    public static class Network
    {
        public static NetworkPlayer player => new NetworkPlayer();
    }

    public struct NetworkPlayer
    {
        /// <summary>This machine's first IPv4 address that is not loopback, else 127.0.0.1.</summary>
        public string ipAddress
        {
            get
            {
                try
                {
                    var a = Dns.GetHostAddresses(Dns.GetHostName()).FirstOrDefault(x => x.AddressFamily == AddressFamily.InterNetwork && !IPAddress.IsLoopback(x));
                    if (a != null) return a.ToString();
                }
                catch (SocketException) { }
                return "127.0.0.1";
            }
        }
    }
}
