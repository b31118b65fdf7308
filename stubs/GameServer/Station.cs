// Stands in for the game server: a faction's starting station - the sector it stands in and the
// card of the room a player enters there.
using static GameServer.Messages;

namespace GameServer
{
    public class Station
    {
        public Station(Faction faction, uint sectorId, uint roomCard)
        {
            Faction = faction;
            SectorId = sectorId;
            RoomCard = roomCard;
        }

        public Faction Faction { get; private set; }

        public uint SectorId { get; private set; }

        public uint RoomCard { get; private set; }
    }
}
