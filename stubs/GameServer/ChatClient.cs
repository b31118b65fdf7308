// Stands in for the chat server: one client's connection, as the client's ChatProtocol speaks it.
// Requests are lines ("kind%fields", ending in '\n'): the login (bu), the room list (bx), joining a
// room (bz) and a line said in a room (a), which may be a whisper ("/w name text"). Answers end in
// '#', in the layouts the client's ChatProtocolParser classes read. Text stays as the client escaped
// it; the receiving client unescapes it.
using System;
using System.IO;
using System.Net.Sockets;
using System.Text;

namespace GameServer
{
    public class ChatClient
    {
        // The chat version the client's login names (ChatProtocol.SendLoginRequest).
        private const string Version = "2.3.0";

        private readonly TcpClient client;
        private readonly ChatServer server;
        private readonly string name;

        private NetworkStream stream;
        private string project;
        private string language;
        private string clan;
        private string faction;
        private string side;

        public ChatClient(TcpClient client, ChatServer server, int number)
        {
            this.client = client;
            this.server = server;
            name = "chat [" + number + "]";
        }

        // Null until logged in.
        public string Name { get; private set; }

        public void Run()
        {
            Log("client connected from " + client.Client.RemoteEndPoint);
            string reason = "client closed the connection";
            try
            {
                stream = client.GetStream();
                StreamReader reader = new StreamReader(stream, Encoding.UTF8);
                string line;
                while ((line = reader.ReadLine()) != null)
                {
                    lock (server)
                    {
                        Handle(line);
                    }
                }
            }
            catch (Exception e)
            {
                reason = e.Message;
            }
            lock (server)
            {
                server.Leave(this);
            }
            client.Close();
            Log("client disconnected: " + reason);
        }

        private void Handle(string line)
        {
            int cut = line.IndexOf('%');
            string kind = cut < 0 ? line : line.Substring(0, cut);
            string fields = cut < 0 ? string.Empty : line.Substring(cut + 1);
            if (Name == null && kind != "bu")
            {
                Log("refused \"" + kind + "\" before the login");
                return;
            }
            switch (kind)
            {
                case "bu":
                    // "-1%name@id@session@project@language@clan@version@0@faction@1"
                    Login(fields.Substring(fields.IndexOf('%') + 1).Split('@'));
                    break;
                case "bx":
                    SendRooms();
                    break;
                case "bz":
                    // "-1%roomId@"
                    Join(fields.Substring(fields.IndexOf('%') + 1).TrimEnd('@'));
                    break;
                case "a":
                    // "roomId%text@"
                    string[] said = fields.Split('%', 2);
                    Say(said[0], said.Length > 1 ? said[1].TrimEnd('@') : string.Empty);
                    break;
                default:
                    Log("no answer for \"" + kind + "\"");
                    break;
            }
        }

        private void Login(string[] login)
        {
            uint id;
            if (login.Length != 10 || login[0].Length == 0 || !uint.TryParse(login[1], out id))
            {
                Send("ex#", "login refused: no player name and id");
                return;
            }
            if (login[6] != Version)
            {
                Send("bw#", "login refused: chat version " + login[6]);
                return;
            }
            Name = login[0];
            project = login[3];
            language = login[4];
            clan = login[5];
            faction = login[8];
            side = faction == "1" ? "Colonial" : "Cylon";
            server.Clients.Add(this);
            Send("bv%" + id + "#", Name + " logged in (id " + id + ", project " + project + ", " + language + ", " + side + ")");
        }

        // The side's system rooms and the open rooms, which the player is in from now on, then the
        // side's fleet rooms, which he joins.
        private void SendRooms()
        {
            StringBuilder open = new StringBuilder("fz%");
            foreach (ChatServer.Room room in new[]
            {
                server.RoomNamed("System-" + side + "-" + project, false), server.RoomNamed("System-" + side + "-" + language, true),
                server.RoomNamed("Open Channel-" + project, false), server.RoomNamed("Open Channel-" + language, true)
            })
            {
                room.Members.Add(this);
                open.Append("-1|" + room.Id + "|" + room.Name + "|0}0|" + (room.Global ? 1 : 0) + "}");
            }
            Send(open + "#", "system and open rooms");
            ChatServer.Room local = server.RoomNamed("Fleet-" + side + "-" + project, false);
            ChatServer.Room global = server.RoomNamed("Fleet-" + side + "-" + language, true);
            Send("by%" + FleetRoom(local) + "}" + FleetRoom(global) + "#", "fleet rooms " + local.Id + ", " + global.Id);
        }

        private string FleetRoom(ChatServer.Room room)
        {
            return room.Id + "|" + room.Name + "|0|" + faction + "|0|0|" + (room.Global ? 1 : 0);
        }

        private void Join(string roomId)
        {
            int id;
            ChatServer.Room room = int.TryParse(roomId, out id) ? server.RoomWithId(id) : null;
            if (room == null)
            {
                Log("no room " + roomId + " to join");
                return;
            }
            room.Members.Add(this);
            Log(Name + " joined " + room.Name + " (" + room.Id + ")");
        }

        private void Say(string roomId, string text)
        {
            int id;
            ChatServer.Room room = int.TryParse(roomId, out id) ? server.RoomWithId(id) : null;
            if (room == null || !room.Members.Contains(this))
            {
                Send("ce#", Name + " is not in room " + roomId + ", declined");
                return;
            }
            if (text.StartsWith("/w "))
            {
                Whisper(text.Substring(3));
                return;
            }
            // Every member sees the line, the sender too: that is how his own line reaches his chat.
            string line = "a%" + room.Id + "%" + Name + "@" + text + (clan == "noclan" ? string.Empty : "@" + clan) + "#";
            foreach (ChatClient member in room.Members)
            {
                member.Send(line, null);
            }
            Log(Name + " in " + room.Name + ": " + text + " (to " + room.Members.Count + ")");
        }

        // "name text": to every client logged in under that name.
        private void Whisper(string whisper)
        {
            int cut = whisper.IndexOf(' ');
            string receiver = cut < 0 ? whisper : whisper.Substring(0, cut);
            string text = cut < 0 ? string.Empty : whisper.Substring(cut + 1);
            if (string.Equals(receiver, Name, StringComparison.OrdinalIgnoreCase))
            {
                Send("cu#", Name + " whispered to himself, refused");
                return;
            }
            ChatClient found = null;
            foreach (ChatClient other in server.Clients)
            {
                if (string.Equals(receiver, other.Name, StringComparison.OrdinalIgnoreCase))
                {
                    other.Send("cv%" + Name + "@" + text + "#", null);
                    found = other;
                }
            }
            if (found == null)
            {
                Send("ct#", "no player " + receiver + " to whisper to");
                return;
            }
            Send("cw%" + found.Name + "@" + text + "#", Name + " whispered to " + found.Name + ": " + text);
        }

        // Sends one answer; what, when given, goes to the console.
        private void Send(string message, string what)
        {
            byte[] bytes = Encoding.UTF8.GetBytes(message);
            try
            {
                stream.Write(bytes, 0, bytes.Length);
            }
            catch (Exception e) when (e is IOException || e is ObjectDisposedException)
            {
                // A client that has gone is dropped when its own reader ends.
            }
            if (what != null)
            {
                Log(what);
            }
        }

        private void Log(string text)
        {
            Console.WriteLine(DateTime.Now.ToString("HH:mm:ss") + " " + name + ": " + text);
        }
    }
}
