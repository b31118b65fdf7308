// Stands in for the game server: listens on 127.0.0.1 only, on the port given as "--port N" (or
// in GAMESERVER_PORT), else on the port the client's login level uses when +gameServer names no
// port. Port 0 takes a free port; the console shows which.
using System;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace GameServer
{
    public static class Program
    {
        private const int DefaultPort = 27050;

        public static int Main(string[] args)
        {
            int port;
            if (!TryReadPort(args, out port))
            {
                Console.Error.WriteLine("usage: GameServer [--port N]   (or GAMESERVER_PORT=N; default " + DefaultPort + ")");
                return 2;
            }
            World world = new World();
            TcpListener listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
            Console.WriteLine("game server stand-in listening on " + listener.LocalEndpoint);
            for (int number = 1; ; number++)
            {
                Connection connection = new Connection(listener.AcceptTcpClient(), world, number);
                Thread thread = new Thread(connection.Run);
                thread.IsBackground = true;
                thread.Start();
            }
        }

        private static bool TryReadPort(string[] args, out int port)
        {
            string text = Environment.GetEnvironmentVariable("GAMESERVER_PORT");
            for (int i = 0; i < args.Length; i++)
            {
                if (args[i] != "--port" || i + 1 == args.Length)
                {
                    port = 0;
                    return false;
                }
                text = args[++i];
            }
            if (string.IsNullOrEmpty(text))
            {
                port = DefaultPort;
                return true;
            }
            return int.TryParse(text, out port) && port >= IPEndPoint.MinPort && port <= IPEndPoint.MaxPort;
        }
    }
}
