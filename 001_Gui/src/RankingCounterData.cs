using System;
using System.Collections.Generic;

// A page of a counter leaderboard: which board, its rows, how many players it ranks and when the
// server last computed it.
public class RankingCounterData
{
    public RankingCounterData(RankingGroup group, RankingType type, List<RankDescription> ranks, uint rankAmount, DateTime lastRefresh)
    {
        Group = group;
        Type = type;
        Ranks = ranks;
        RankAmount = rankAmount;
        LastRefresh = lastRefresh;
    }

    public RankingGroup Group { get; private set; }

    public RankingType Type { get; private set; }

    public List<RankDescription> Ranks { get; private set; }

    public uint RankAmount { get; private set; }

    public DateTime LastRefresh { get; private set; }
}
