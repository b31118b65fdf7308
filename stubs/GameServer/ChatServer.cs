// Stands in for the chat server the client's ChatProtocol talks to: listens on 127.0.0.1 only, on the
// port given as "--chat-port N" (or in CHATSERVER_PORT), else on the port ChatProtocol uses when its
// address names none. It keeps the players logged in and the rooms they are in. The rooms of a chat
// project (a game server) and side are local; those of a language and side, across projects, are
// global. Port 0 takes a free port; the console shows which.
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace GameServer
{
    public class ChatServer
    {
        public const int DefaultPort = 9338;

        private readonly TcpListener listener;
        private readonly Dictionary<string, Room> rooms = new Dictionary<string, Room>();
        private int nextRoomId = 100;

        public ChatServer(int port)
        {
            listener = new TcpListener(IPAddress.Loopback, port);
        }

        public EndPoint LocalEndpoint
        {
            get { return listener.LocalEndpoint; }
        }

        // The players logged in; each client's messages are handled under a lock on the server.
        public List<ChatClient> Clients { get; } = new List<ChatClient>();

        public void Start()
        {
            listener.Start();
            Thread thread = new Thread(Accept);
            thread.IsBackground = true;
            thread.Start();
        }

        private void Accept()
        {
            for (int number = 1; ; number++)
            {
                ChatClient client = new ChatClient(listener.AcceptTcpClient(), this, number);
                Thread thread = new Thread(client.Run);
                thread.IsBackground = true;
                thread.Start();
            }
        }

        // The room of that name, made when first asked for.
        public Room RoomNamed(string name, bool global)
        {
            Room room;
            if (!rooms.TryGetValue(name, out room))
            {
                room = new Room(nextRoomId++, name, global);
                rooms[name] = room;
            }
            return room;
        }

        public Room RoomWithId(int id)
        {
            foreach (Room room in rooms.Values)
            {
                if (room.Id == id)
                {
                    return room;
                }
            }
            return null;
        }

        public void Leave(ChatClient client)
        {
            Clients.Remove(client);
            foreach (Room room in rooms.Values)
            {
                room.Members.Remove(client);
            }
        }

        public class Room
        {
            public Room(int id, string name, bool global)
            {
                Id = id;
                Name = name;
                Global = global;
            }

            public int Id { get; private set; }

            public string Name { get; private set; }

            public bool Global { get; private set; }

            public HashSet<ChatClient> Members { get; } = new HashSet<ChatClient>();
        }
    }
}
