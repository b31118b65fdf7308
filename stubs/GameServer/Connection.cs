// Stands in for the game server: one client's connection. It reads the client's frames (a frame may
// hold several messages of its protocol one after another), answers the requests of the start and
// the first levels from the world, and logs each step.
using System;
using System.Buffers.Binary;
using System.IO;
using System.Net.Sockets;
using static GameServer.Messages;

namespace GameServer
{
    public class Connection
    {
        private readonly TcpClient client;
        private readonly World world;
        private readonly string name;

        private NetworkStream stream;
        private Player player;
        private Location ordered;

        public Connection(TcpClient client, World world, int number)
        {
            this.client = client;
            this.world = world;
            name = "[" + number + "]";
        }

        public void Run()
        {
            Log("client connected from " + client.Client.RemoteEndPoint);
            string reason = "client closed the connection";
            try
            {
                stream = client.GetStream();
                byte[] frame;
                while ((frame = ReadFrame()) != null)
                {
                    lock (world)
                    {
                        if (!Handle(frame))
                        {
                            reason = "connection closed by the server";
                            break;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // One client's failure ends its connection, not the server.
                reason = e.Message;
            }
            client.Close();
            Log("client disconnected: " + reason);
        }

        // False when the connection is to be closed.
        private bool Handle(byte[] frame)
        {
            if (frame.Length < 3)
            {
                Log("frame of " + frame.Length + " bytes is too short, dropped");
                return true;
            }
            Protocol protocol = (Protocol)frame[0];
            MessageReader r = new MessageReader(frame, 1, frame.Length - 1);
            try
            {
                return HandleMessages(protocol, r);
            }
            catch (EndOfStreamException)
            {
                Log(protocol + " frame ended inside a message, rest dropped");
                return true;
            }
        }

        private bool HandleMessages(Protocol protocol, MessageReader r)
        {
            while (!r.AtEnd)
            {
                ushort type = r.ReadUInt16();
                if (player == null && (protocol != Protocol.Login || type != (ushort)LoginRequest.Session))
                {
                    Log("refused " + protocol + " message " + type + " before the session");
                    return false;
                }
                bool? handled = Handle(protocol, type, r);
                if (handled == false)
                {
                    return false;
                }
                if (handled == null)
                {
                    // The fields of an unknown message have no known length: the rest of the frame goes.
                    Log("no answer for " + protocol + " message " + type + " (not part of the start)");
                    break;
                }
            }
            return true;
        }

        // True when handled, false to close the connection, null for a message this server does not know.
        private bool? Handle(Protocol protocol, ushort type, MessageReader r)
        {
            switch (protocol)
            {
                case Protocol.Login when type == (ushort)LoginRequest.Session:
                    return Login(r.ReadString());
                case Protocol.Scene:
                    return Scene((SceneRequest)type);
                case Protocol.Player when type == (ushort)PlayerRequest.SelectFaction:
                    return SelectFaction((Faction)r.ReadByte());
                case Protocol.Catalogue when type == (ushort)CatalogueRequest.Card:
                    int count = r.ReadUInt16();
                    for (int i = 0; i < count; i++)
                    {
                        SendCard(r.ReadUInt32(), (CardView)r.ReadUInt16());
                    }
                    return true;
                case Protocol.Room when type == (ushort)RoomRequest.Enter:
                    Station station = world.StationOf(player.Faction);
                    Log(player.Name + (station == null ? " has no station to enter" : " entered the station room in sector " + station.SectorId));
                    return true;
                case Protocol.Setting when type == (ushort)SettingRequest.SaveSettings:
                    player.Settings = r.ReadRest();
                    Log("settings saved (" + player.Settings.Length + " bytes)");
                    return true;
                case Protocol.Setting when type == (ushort)SettingRequest.SaveKeys:
                    player.Keys = r.ReadRest();
                    Log("key bindings saved (" + player.Keys.Length + " bytes)");
                    return true;
                case Protocol.Shop when type == (ushort)ShopRequest.Items:
                    // The world's shop sells its ships and nothing else: per ship the item kind, a
                    // shop server id and the ship card's GUID.
                    MessageWriter items = new MessageWriter(Protocol.Shop, (ushort)ShopReply.Items);
                    items.Write((ushort)world.ShipDurability.Count);
                    ushort shopId = 1;
                    foreach (uint ship in world.ShipDurability.Keys)
                    {
                        items.Write(ItemKindShip);
                        items.Write(shopId++);
                        items.Write(ship);
                    }
                    Send(items, "shop items: " + world.ShipDurability.Count + " ships");
                    return true;
                case Protocol.Wof when type == (ushort)WofRequest.WofVisibleMaps || type == (ushort)WofRequest.MapInfo:
                    // The world has no bonus maps: an empty list.
                    MessageWriter maps = new MessageWriter(Protocol.Wof, (ushort)(type == (ushort)WofRequest.MapInfo ? WofReply.MapInfo : WofReply.WofVisibleMaps));
                    maps.Write((ushort)0);
                    Send(maps, (WofReply)maps.Type + ": no bonus maps");
                    return true;
                default:
                    return null;
            }
        }

        private bool Login(string session)
        {
            Log("session \"" + session + "\"");
            if (session.Length == 0)
            {
                Log("no session given, refused");
                return false;
            }
            player = world.PlayerOf(session);
            Log("logged in as " + player.Name + " (id " + player.Id + ", faction " + player.Faction + ")");

            Send(new MessageWriter(Protocol.Player, (ushort)PlayerReply.Reset), "Reset");
            MessageWriter id = new MessageWriter(Protocol.Player, (ushort)PlayerReply.ID);
            id.Write(player.Id);
            Send(id, "ID " + player.Id);
            MessageWriter name = new MessageWriter(Protocol.Player, (ushort)PlayerReply.Name);
            name.Write(player.Name);
            Send(name, "Name " + player.Name);
            // A new player has no side yet: the starter screen asks for one.
            if (player.Faction != Faction.Neutral)
            {
                SendFaction();
            }
            SendExperience();
            SendShip();
            SendSaved(SettingReply.Settings, player.Settings);
            SendSaved(SettingReply.Keys, player.Keys);
            SendZones();
            OrderScene(Transition.Login);
            return true;
        }

        private bool? Scene(SceneRequest request)
        {
            switch (request)
            {
                case SceneRequest.SceneLoaded:
                    Log("scene loaded: " + ordered);
                    return true;
                case SceneRequest.StopDisconnect:
                    Log("logout cancelled");
                    return true;
                case SceneRequest.Disconnect:
                case SceneRequest.QuitLogin:
                    Send(new MessageWriter(Protocol.Scene, (ushort)SceneReply.Disconnect), "Disconnect, as asked (" + request + ")");
                    return false;
                default:
                    return null;
            }
        }

        private bool SelectFaction(Faction faction)
        {
            Log("select faction " + faction);
            if (player.Faction != Faction.Neutral)
            {
                Log(player.Name + " already serves the " + player.Faction + " side, choice ignored");
                return true;
            }
            if (world.StationOf(faction) == null)
            {
                Log("the world has no starting station for " + faction + ", refused");
                return false;
            }
            player.Faction = faction;
            player.Experience += (uint)world.BonusExperience(world.StarterBonus(faction));
            player.Ship = world.StationOf(faction).StarterShip;
            SendFaction();
            SendExperience();
            SendShip();
            OrderScene(Transition.None);
            return true;
        }

        private void SendFaction()
        {
            MessageWriter w = new MessageWriter(Protocol.Player, (ushort)PlayerReply.Faction);
            w.Write((byte)player.Faction);
            Send(w, "Faction " + player.Faction);
        }

        private void SendExperience()
        {
            byte level = player.Level;
            MessageWriter experience = new MessageWriter(Protocol.Player, (ushort)PlayerReply.Experience);
            experience.Write(player.Experience);
            Send(experience, "Experience " + player.Experience);
            MessageWriter spent = new MessageWriter(Protocol.Player, (ushort)PlayerReply.SpentExperience);
            spent.Write(player.SpentExperience);
            Send(spent, "SpentExperience " + player.SpentExperience);
            MessageWriter range = new MessageWriter(Protocol.Player, (ushort)PlayerReply.NormalExperience);
            range.Write(World.LevelStart(level));
            range.Write(World.LevelEnd(level));
            Send(range, "NormalExperience " + World.LevelStart(level) + ".." + World.LevelEnd(level));
            MessageWriter w = new MessageWriter(Protocol.Player, (ushort)PlayerReply.Level);
            w.Write(level);
            Send(w, "Level " + level);
        }

        // The hangar's one ship at full durability, made the active one.
        private void SendShip()
        {
            if (player.Ship == 0)
            {
                return;
            }
            MessageWriter add = new MessageWriter(Protocol.Player, (ushort)PlayerReply.AddShip);
            add.Write(Player.HangarShipId);
            add.Write(player.Ship);
            Send(add, "AddShip " + Player.HangarShipId + " card " + player.Ship);
            float durability = world.ShipDurability[player.Ship];
            MessageWriter info = new MessageWriter(Protocol.Player, (ushort)PlayerReply.ShipInfo);
            info.Write(Player.HangarShipId);
            info.Write(durability);
            Send(info, "ShipInfo " + Player.HangarShipId + " durability " + durability);
            MessageWriter active = new MessageWriter(Protocol.Player, (ushort)PlayerReply.ActiveShip);
            active.Write(Player.HangarShipId);
            Send(active, "ActiveShip " + Player.HangarShipId);
        }

        // The whole zone list: card GUID, type and end time (0, never ending) of each.
        private void SendZones()
        {
            MessageWriter w = new MessageWriter(Protocol.Zone, (ushort)ZoneReply.ZoneList);
            w.Write((ushort)world.Zones.Count);
            foreach (uint zone in world.Zones)
            {
                w.Write(zone);
                w.Write((byte)ZoneDataType.Active);
                w.Write(0L);
            }
            Send(w, "ZoneList (" + world.Zones.Count + " zones)");
        }

        private void SendSaved(SettingReply reply, byte[] saved)
        {
            if (saved != null)
            {
                MessageWriter w = new MessageWriter(Protocol.Setting, (ushort)reply);
                w.Write(saved);
                Send(w, reply + " as saved (" + saved.Length + " bytes)");
            }
        }

        // A new player goes to the starter screen, one with a side to his faction's station room. The
        // cards the next level reads as soon as it starts go out first, so they are loaded by then.
        private void OrderScene(Transition transition)
        {
            MessageWriter w = new MessageWriter(Protocol.Scene, (ushort)SceneReply.LoadNextScene);
            w.Write((byte)transition);
            if (player.Faction == Faction.Neutral)
            {
                uint colonial = world.StarterBonus(Faction.Colonial);
                uint cylon = world.StarterBonus(Faction.Cylon);
                foreach (uint bonus in new[] { colonial, cylon })
                {
                    if (bonus != 0)
                    {
                        SendCard(bonus, CardView.GUI);
                        SendCard(bonus, CardView.Reward);
                    }
                }
                ordered = Location.Starter;
                w.Write((byte)ordered);
                w.Write(colonial);
                w.Write(cylon);
                Send(w, "LoadNextScene Starter (bonuses " + colonial + ", " + cylon + ")");
                return;
            }
            Station station = world.StationOf(player.Faction);
            SendCard(station.RoomCard, CardView.World);
            SendCard(station.RoomCard, CardView.Room);
            ordered = Location.Room;
            w.Write((byte)ordered);
            w.Write(station.SectorId);
            w.Write(station.RoomCard);
            Send(w, "LoadNextScene Room (sector " + station.SectorId + ", room card " + station.RoomCard + ")");
        }

        private void SendCard(uint guid, CardView view)
        {
            MessageWriter w = new MessageWriter(Protocol.Catalogue, (ushort)CatalogueReply.Card);
            w.Write(guid);
            w.Write((ushort)view);
            if (!world.WriteCard(guid, view, w))
            {
                Log("no card " + guid + " in view " + view + " in the world, not answered");
                return;
            }
            Send(w, "card " + guid + " " + view);
        }

        private void Send(MessageWriter w, string what)
        {
            byte[] frame = w.GetFrame();
            stream.Write(frame, 0, frame.Length);
            Log("sent " + w.Protocol + "." + what);
        }

        private byte[] ReadFrame()
        {
            byte[] header = new byte[4];
            if (!ReadFully(header))
            {
                return null;
            }
            byte[] frame = new byte[BinaryPrimitives.ReadUInt32LittleEndian(header)];
            return ReadFully(frame) ? frame : null;
        }

        private bool ReadFully(byte[] buffer)
        {
            int offset = 0;
            while (offset < buffer.Length)
            {
                int read = stream.Read(buffer, offset, buffer.Length - offset);
                if (read == 0)
                {
                    return false;
                }
                offset += read;
            }
            return true;
        }

        private void Log(string text)
        {
            Console.WriteLine(DateTime.Now.ToString("HH:mm:ss") + " " + name + ": " + text);
        }
    }
}
