// Stand-in for the game's servers: the command line of the server process.
using System;
using System.Threading;

namespace GameServer
{
    static class Program
    {
        const string Usage = "usage: GameServer.exe [--listen ADDRESS] [--http PORT] [--socket PORT] [--files DIR]";

        static int Main(string[] args)
        {
            var server = new Server();
            for (int i = 0; i < args.Length; i++)
            {
                string value = i + 1 < args.Length ? args[i + 1] : null;
                switch (args[i])
                {
                    case "--listen": server.Address = value; i++; break;
                    case "--http": server.HttpPort = int.Parse(value); i++; break;
                    case "--socket": server.SocketPort = int.Parse(value); i++; break;
                    case "--files": server.FilesRoot = value; i++; break;
                    default: Console.Error.WriteLine(Usage); return 2;
                }
            }
            server.Start();
            Console.WriteLine("http://{0}:{1}/  login: /login  analytics: /bi  level server: /  files: {2}", server.Address, server.HttpPort, server.FilesRoot ?? "(none)");
            Console.WriteLine("socket gateway: {0}:{1}", server.Address, server.SocketPort);
            var stop = new ManualResetEvent(false);
            Console.CancelKeyPress += (s, e) => { e.Cancel = true; stop.Set(); };
            stop.WaitOne();
            server.Dispose();
            return 0;
        }
    }
}
