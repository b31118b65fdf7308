/*
 * Reads slot limits and counts from the protocol, then answers how many places are left for the
 * local player's faction or for one ship type. Each free count is max minus used, clamped at zero.
 */
using System.Collections.Generic;

// How many players a sector takes: in all, per faction and per ship type, and how many are in.
public class SectorCaps : IProtocolRead
{
    private readonly Dictionary<GUICard, int> maxSlotsForShip = new Dictionary<GUICard, int>();
    private readonly Dictionary<GUICard, int> usedSlotsForShip = new Dictionary<GUICard, int>();
    private int colonialMaxSlots;
    private int cylonMaxSlots;
    private int colonialUsedSlots;
    private int cylonUsedSlots;

    public int MaxTotalSlots { get; private set; }

    // Keyed by the ship's GUI card, whose Key names the ship.
    public Dictionary<GUICard, int> MaxSlotsForShip
    {
        get { return maxSlotsForShip; }
    }

    public int GetMaxSlotsForMyFaction()
    {
        // Any faction other than Colonial gets the Cylon figures.
        return Game.Me.Faction == Faction.Colonial ? colonialMaxSlots : cylonMaxSlots;
    }

    public int GetFreeSlotsForMyFaction()
    {
        int used = Game.Me.Faction == Faction.Colonial ? colonialUsedSlots : cylonUsedSlots;
        // E.g. max 50 and used 53 gives 0, not -3.
        return System.Math.Max(0, GetMaxSlotsForMyFaction() - used);
    }

    public int GetFreeSlotsForShip(GUICard ship)
    {
        int max;
        int used;
        // A ship missing from either dictionary counts as 0 there, so an unknown ship has 0 free
        // slots.
        maxSlotsForShip.TryGetValue(ship, out max);
        usedSlotsForShip.TryGetValue(ship, out used);
        return System.Math.Max(0, max - used);
    }

    public void Read(BgoProtocolReader r)
    {
        MaxTotalSlots = r.ReadInt32();
        colonialMaxSlots = r.ReadInt32();
        colonialUsedSlots = r.ReadInt32();
        cylonMaxSlots = r.ReadInt32();
        cylonUsedSlots = r.ReadInt32();
        // Ship entries are not cleared first; a later Read overwrites repeated cards through the
        // indexer and keeps the rest.
        int ships = r.ReadLength();
        for (int i = 0; i < ships; i++)
        {
            GUICard ship = (GUICard)Game.Catalogue.FetchCard(r.ReadGUID(), CardView.GUI);
            maxSlotsForShip[ship] = r.ReadInt32();
            usedSlotsForShip[ship] = r.ReadInt32();
        }
    }
}
