// Stands in for the game server: a faction's starting station - the sector it stands in, the card
// of the room a player enters there and the ship a new pilot of that faction gets.
using static GameServer.Messages;

namespace GameServer
{
    public class Station
    {
        public Station(Faction faction, uint sectorId, uint roomCard, uint starterShip)
        {
            Faction = faction;
            SectorId = sectorId;
            RoomCard = roomCard;
            StarterShip = starterShip;
        }

        public Faction Faction { get; private set; }

        public uint SectorId { get; private set; }

        public uint RoomCard { get; private set; }

        public uint StarterShip { get; private set; }
    }
}
