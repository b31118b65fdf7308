// Stands in for the game server: a player of its world, as far as the start needs him.
using static GameServer.Messages;

namespace GameServer
{
    public class Player
    {
        public const ushort HangarShipId = 1;

        public Player(uint id, string name)
        {
            Id = id;
            Name = name;
            Faction = Faction.Neutral;
        }

        public uint Id { get; private set; }

        public string Name { get; private set; }

        // Neutral until the player picks a side on the starter screen.
        public Faction Faction { get; set; }

        public uint Experience { get; set; }

        public uint SpentExperience { get; private set; }

        // The card of the one ship in the player's hangar, 0 while he has none; its id there is
        // HangarShipId.
        public uint Ship { get; set; }

        // The settings and key bindings as the client last saved them (its UserSettings and
        // InputBinder layouts), handed back at the next login; null until saved.
        public byte[] Settings { get; set; }

        public byte[] Keys { get; set; }

        public byte Level
        {
            get { return World.LevelOf(Experience); }
        }
    }
}
