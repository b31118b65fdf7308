// Stands in for the game server: listens on 127.0.0.1 only, on the port given as "--port N" (or
// in GAMESERVER_PORT), else on the port the client's login level uses when +gameServer names no
// port. Port 0 takes a free port; the console shows which. The chat server's stand-in runs beside
// it, on its own port (ChatServer).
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
            int chatPort;
            if (!TryReadPort(args, "--port", "GAMESERVER_PORT", DefaultPort, out port)
                || !TryReadPort(args, "--chat-port", "CHATSERVER_PORT", ChatServer.DefaultPort, out chatPort))
            {
                Console.Error.WriteLine("usage: GameServer [--port N] [--chat-port N]   (or GAMESERVER_PORT=N, CHATSERVER_PORT=N; default "
                    + DefaultPort + ", " + ChatServer.DefaultPort + ")");
                return 2;
            }
            World world = new World();
            TcpListener listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
            Console.WriteLine("game server stand-in listening on " + listener.LocalEndpoint);
            ChatServer chat = new ChatServer(chatPort);
            chat.Start();
            Console.WriteLine("chat server stand-in listening on " + chat.LocalEndpoint);
            for (int number = 1; ; number++)
            {
                Connection connection = new Connection(listener.AcceptTcpClient(), world, number);
                Thread thread = new Thread(connection.Run);
                thread.IsBackground = true;
                thread.Start();
            }
        }

        private static bool TryReadPort(string[] args, string option, string variable, int defaultPort, out int port)
        {
            string text = Environment.GetEnvironmentVariable(variable);
            for (int i = 0; i < args.Length; i += 2)
            {
                if ((args[i] != "--port" && args[i] != "--chat-port") || i + 1 == args.Length)
                {
                    port = 0;
                    return false;
                }
                if (args[i] == option)
                {
                    text = args[i + 1];
                }
            }
            if (string.IsNullOrEmpty(text))
            {
                port = defaultPort;
                return true;
            }
            return int.TryParse(text, out port) && port >= IPEndPoint.MinPort && port <= IPEndPoint.MaxPort;
        }
    }
}
