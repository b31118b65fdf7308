/*
 * Immutable reward notice for one sector event: the event object id, the card guid used to load
 * the event card, a ranking and the reward items. ToString leaves the items out.
 */
using System;
using System.Collections.Generic;


public class SectorEventReward
{

    public SectorEventReward(uint eventObjectId, uint sectorEventGuid, SectorEventRanking ranking, List<ShipItem> rewardItems)
    {
        EventObjectId = eventObjectId;
        SectorEventGuid = sectorEventGuid;
        Ranking = ranking;
        Items = rewardItems;
    }

    public uint EventObjectId { get; private set; }
    public uint SectorEventGuid { get; private set; }
    public SectorEventRanking Ranking { get; private set; }
    public List<ShipItem> Items { get; private set; }

    public override string ToString()
    {
        return String.Format("EventObjectId: {0}, SectorEventGuid: {1}, Ranking: {2}",
                             EventObjectId, SectorEventGuid, Ranking);
    }
}
