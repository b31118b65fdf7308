/*
 * Holds one page of tournament ranking rows; every value is set once in the constructor and is
 * read-only to callers through private setters.
 */
using System;
using System.Collections.Generic;

// A page of a tournament leaderboard in one bracket.
public class RankingTournamentData
{
    public RankingTournamentData(TournamentRankingGroup group, TournamentRankingType type, ushort bracketId, List<RankDescription> ranks, uint rankAmount, DateTime lastRefresh)
    {
        Group = group;
        Type = type;
        BracketId = bracketId;
        Ranks = ranks;
        RankAmount = rankAmount;
        LastRefresh = lastRefresh;
    }

    public TournamentRankingGroup Group { get; private set; }

    public TournamentRankingType Type { get; private set; }

    public ushort BracketId { get; private set; }

    /// <summary>
    /// The caller's list itself, not a copy, so later changes to that list show in this page.
    /// </summary>
    public List<RankDescription> Ranks { get; private set; }

    public uint RankAmount { get; private set; }

    public DateTime LastRefresh { get; private set; }
}
