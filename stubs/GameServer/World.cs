// Stands in for the game server: the small world it keeps in memory - a player for each session,
// one faction's starting sector, station room and ship, that faction's start bonus, and the cards
// these reference.
// Card layouts follow the client cards' Read: GUICard, RewardCard, RoomCard, WorldCard, ShipCard,
// ShopItemCard, CameraCard.
using System;
using System.Collections.Generic;
using static GameServer.Messages;

namespace GameServer
{
    public class World
    {
        // Experience at which each level starts, from level 1 up.
        private static readonly uint[] LevelExperience = { 0, 100, 300, 700, 1500, 3000 };

        private readonly Dictionary<Faction, Station> stations = new Dictionary<Faction, Station>();
        private readonly Dictionary<Faction, uint> starterBonuses = new Dictionary<Faction, uint>();
        private readonly Dictionary<uint, int> bonusExperience = new Dictionary<uint, int>();
        private readonly Dictionary<long, Action<MessageWriter>> cards = new Dictionary<long, Action<MessageWriter>>();
        private readonly Dictionary<string, Player> players = new Dictionary<string, Player>();

        public World()
        {
            Station colonial = new Station(Faction.Colonial, 10, 3001, 4001);
            stations[colonial.Faction] = colonial;
            AddGuiCard(colonial.SectorId, "sector", "Home Sector", "The colonial fleet's starting sector.");
            AddGuiCard(colonial.RoomCard, "room", "Hangar Deck", "The station's hangar deck.");
            AddCard(colonial.RoomCard, CardView.Room, w =>
            {
                w.Write("colonial_station_music");
                w.Write((ushort)0);
            });
            AddWorldCard(colonial.RoomCard, "colonial_station_room", 50f);

            AddShip(colonial.StarterShip, Faction.Colonial, "Viper Mk II", "A light fighter, the first ship of every colonial pilot.", "viper_mk2", 1200f);
            AddStarterBonus(Faction.Colonial, 2001, 150, "Colonial start bonus", "150 experience to start with.%br%A berth on the home sector's station.");
            AddZone(5001, "Proving Grounds", "An open zone for pilots of every level.");
        }

        // The session's player, made at its first login: Recruit (1001), then Recruit2 (1002)...
        public Player PlayerOf(string session)
        {
            Player player;
            if (!players.TryGetValue(session, out player))
            {
                int number = players.Count + 1;
                player = new Player((uint)(1000 + number), number == 1 ? "Recruit" : "Recruit" + number);
                players[session] = player;
            }
            return player;
        }

        // Full durability of each ship card, the value a new ship starts with.
        public Dictionary<uint, float> ShipDurability { get; } = new Dictionary<uint, float>();

        // Card GUIDs of the zones, all running and never ending.
        public List<uint> Zones { get; } = new List<uint>();

        public Station StationOf(Faction faction)
        {
            Station station;
            stations.TryGetValue(faction, out station);
            return station;
        }

        // 0 where the world offers that faction no start bonus.
        public uint StarterBonus(Faction faction)
        {
            uint guid;
            starterBonuses.TryGetValue(faction, out guid);
            return guid;
        }

        public int BonusExperience(uint rewardGuid)
        {
            int experience;
            bonusExperience.TryGetValue(rewardGuid, out experience);
            return experience;
        }

        // Writes the card's fields and returns true, or false when the world has no such card.
        public bool WriteCard(uint guid, CardView view, MessageWriter w)
        {
            Action<MessageWriter> write;
            if (!cards.TryGetValue(Key(guid, view), out write))
            {
                return false;
            }
            write(w);
            return true;
        }

        public static byte LevelOf(uint experience)
        {
            int level = 1;
            while (level < LevelExperience.Length && experience >= LevelExperience[level])
            {
                level++;
            }
            return (byte)level;
        }

        public static uint LevelStart(byte level)
        {
            return LevelExperience[level - 1];
        }

        // The top level's end is its start: nothing more to earn.
        public static uint LevelEnd(byte level)
        {
            return LevelExperience[Math.Min(level, LevelExperience.Length - 1)];
        }

        // A ship's cards as HangarShip fetches them: GUI, Ship, World, Price and Camera under its GUID.
        // The ship stats (ObjectStats) go as an empty list; no slots, no upgrade, nothing to pay.
        private void AddShip(uint guid, Faction faction, string name, string description, string prefab, float durability)
        {
            ShipDurability[guid] = durability;
            AddGuiCard(guid, "ship", name, description);
            AddCard(guid, CardView.Ship, w =>
            {
                w.Write((ushort)1);
                w.Write((ushort)0);
                w.Write((ushort)0);
                w.Write((byte)1);
                w.Write((byte)1);
                w.Write((byte)faction);
                w.Write(durability);
                w.Write(false);
                w.Write(false);
                w.Write((byte)1);
                w.Write(0u);
                w.Write(guid);
                w.Write((ushort)1);
                w.Write(ShipRoleFighter);
                w.Write((byte)ShipRoleFighter);
                w.Write(prefab);
                w.Write((ushort)0);
                w.Write((ushort)0);
                w.Write((ushort)0);
            });
            AddWorldCard(guid, prefab, 10f);
            AddCard(guid, CardView.Price, w =>
            {
                w.Write(ShopCategoryShip);
                w.Write((byte)0);
                w.Write((byte)faction);
                w.Write(false);
                w.Write((ushort)0);
                w.Write((ushort)0);
                w.Write((ushort)0);
                w.Write((ushort)0);
            });
            AddCard(guid, CardView.Camera, w =>
            {
                w.Write(5f);
                w.Write(50f);
                w.Write(15f);
                w.Write(1f);
                w.Write(3f);
            });
        }

        private void AddWorldCard(uint guid, string prefab, float radius)
        {
            AddCard(guid, CardView.World, w =>
            {
                w.Write(prefab);
                w.Write(1);
                w.Write((ushort)0);
                w.Write(radius);
                w.Write(-1);
                w.Write(string.Empty);
                w.Write(false);
                w.Write(false);
                w.Write(false);
            });
        }

        // A zone the zones browser lists, and its cards (ZoneCard's Read: no level cap below the top
        // level, no rewards, no zone info, no plugins).
        private void AddZone(uint guid, string name, string description)
        {
            Zones.Add(guid);
            AddGuiCard(guid, "zone", name, description);
            AddCard(guid, CardView.Zone, w =>
            {
                w.Write((byte)LevelExperience.Length);
                w.Write(0u);
                w.Write((byte)0);
                w.Write((ushort)0);
            });
        }

        private void AddStarterBonus(Faction faction, uint guid, int experience, string name, string description)
        {
            starterBonuses[faction] = guid;
            bonusExperience[guid] = experience;
            AddGuiCard(guid, "reward", name, description);
            AddCard(guid, CardView.Reward, w =>
            {
                w.Write(experience);
                w.Write(string.Empty);
                w.Write(0u);
                w.Write(0u);
                w.Write((ushort)0);
            });
        }

        private void AddGuiCard(uint guid, string key, string name, string description)
        {
            AddCard(guid, CardView.GUI, w =>
            {
                w.Write(key);
                w.Write(name);
                w.Write(description);
                w.Write(name);
                w.Write((byte)0);
                w.Write((ushort)0);
                w.Write(string.Empty);
                w.Write(string.Empty);
                w.Write(string.Empty);
                w.Write(string.Empty);
            });
        }

        private void AddCard(uint guid, CardView view, Action<MessageWriter> write)
        {
            cards[Key(guid, view)] = write;
        }

        private static long Key(uint guid, CardView view)
        {
            return ((long)view << 32) | guid;
        }
    }
}
