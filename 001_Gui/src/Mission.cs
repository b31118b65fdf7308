using System.Collections.Generic;

// A mission in the player's mission book: its cards, the sector it is bound to (if any), its
// state and the counters that track its objectives.
public class Mission : IServerItem, IProtocolRead
{
    public enum State : byte
    {
        InProgress = 0,
        Completed = 1,
        Submitting = 2,
    }

    public readonly Flag IsLoaded = new Flag();

    public MissionCard missionCard;

    public GUICard guiCard;

    public SectorCard sectorCard;

    public List<MissionCountable> countables = new List<MissionCountable>();

    public ushort ServerID { get; private set; }

    public State Status { get; set; }

    public string Name
    {
        get { return guiCard.Name; }
    }

    public string SectorName
    {
        get { return sectorCard != null ? sectorCard.GUICard.Name : string.Empty; }
    }

    // Wire order: server id, mission card GUID, sector card GUID (0 when the mission is not bound
    // to a sector), state, counters.
    public void Read(BgoProtocolReader r)
    {
        ServerID = r.ReadUInt16();
        uint guid = r.ReadGUID();
        missionCard = (MissionCard)Game.Catalogue.FetchCard(guid, CardView.Mission);
        guiCard = (GUICard)Game.Catalogue.FetchCard(guid, CardView.GUI);
        uint sectorGuid = r.ReadGUID();
        sectorCard = sectorGuid != 0 ? (SectorCard)Game.Catalogue.FetchCard(sectorGuid, CardView.Sector) : null;
        Status = (State)r.ReadByte();
        countables = r.ReadDescList<MissionCountable>();

        var cards = new List<ILoadable> { missionCard, guiCard };
        if (sectorCard != null)
        {
            cards.Add(sectorCard);
        }
        foreach (MissionCountable countable in countables)
        {
            cards.Add(countable.Counter);
        }
        IsLoaded.Depend(cards.ToArray());
        IsLoaded.Set();
    }
}
