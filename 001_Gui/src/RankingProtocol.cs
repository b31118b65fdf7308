/*
 * Sends leaderboard queries to the server and turns its replies into ranking data for the
 * leaderboard data provider. Each request method builds one message: a ushort request id, then
 * fields in a fixed order that must match what the server reads. ParseMessage switches on the
 * reply id and reads the fields in the order the server wrote them. It then hands a built object
 * to the provider registered as "TournamentDataProvider". Request and reply ids pair up by value,
 * each reply being its request plus one, for example RequestRankingCounter 7 and
 * ReplyRankingCounter 8.
 */
using UnityEngine;

public class RankingProtocol : BgoProtocol {

    public RankingProtocol():base(ProtocolID.Ranking) { }

    public enum Reply : ushort {
        /// <summary>
        /// Members marked obsolete still keep their wire values; referencing them from code
        /// produces a compiler warning.
        /// </summary>
        [System.Obsolete("Old highscore system")]
        ReplyRankingTab = 4,
        [System.Obsolete("Old highscore system")]
        ReplyPlayerRank = 6,

        ReplyRankingCounter = 8,
        ReplyRankingCounterPlayer = 10,

        ReplyRankingTournament = 12,
        ReplyRankingTournamentPlayer = 14
    }

    public enum Request : ushort {
        [System.Obsolete("Old highscore system")]
        RequestRankingTab = 3,
        [System.Obsolete("Old highscore system")]
        RequestPlayerRank = 5,

        RequestRankingCounter = 7, 
        RequestRankingCounterPlayer = 9,

        RequestRankingTournament = 11,
        RequestRankingTournamentPlayer = 13
    }

    /// <summary>
    /// Uses as, so the result is null rather than an exception when the manager's entry for
    /// ProtocolID.Ranking is not a RankingProtocol.
    /// </summary>
    public static RankingProtocol GetProtocol() {
        return Game.GetProtocolManager().GetProtocol(ProtocolID.Ranking) as RankingProtocol;
    }

    /// <summary>
    /// Wire layout after the request id: group and ranking type as ushort, page as uint, then
    /// sortBy as a single byte.
    /// </summary>
    public void RequestRankingCounter(RankingGroup group, RankingType rankingType, uint page, byte sortBy) {
        BgoProtocolWriter bw = NewMessage();

        bw.Write((ushort)Request.RequestRankingCounter);

        bw.Write((ushort)group);
        bw.Write((ushort)rankingType);

        bw.Write(page);
        bw.Write(sortBy);

        SendMessage(bw);
    }

    /// <summary>
    /// Same layout as RequestRankingCounter without the page field; the reply fills in the local
    /// player's own entry rather than a page of entries.
    /// </summary>
    public void RequestRankingCounterPlayer(RankingGroup group, RankingType rankingType, byte sortBy) {
        BgoProtocolWriter bw = NewMessage();

        bw.Write((ushort)Request.RequestRankingCounterPlayer);
        
        bw.Write((ushort)group);
        bw.Write((ushort)rankingType);

        bw.Write(sortBy);

        SendMessage(bw);
    }

    /// <summary>
    /// Tournament variant: the bracket id sits between the tournament type and the page, giving
    /// ushort, ushort, ushort, uint, byte after the request id.
    /// </summary>
    public void RequestRankingTournament(TournamentRankingGroup group, TournamentRankingType tournamentIdx, ushort bracketId, uint page, byte sortBy) {
        BgoProtocolWriter bw = NewMessage();

        bw.Write((ushort)Request.RequestRankingTournament);

        bw.Write((ushort)group);
        bw.Write((ushort)tournamentIdx);
        bw.Write(bracketId);
        bw.Write(page);
        bw.Write(sortBy);

        SendMessage(bw);
    }

    /// <summary>
    /// Same as RequestRankingTournament with the page field left out.
    /// </summary>
    public void RequestRankingTournamentPlayer(TournamentRankingGroup group, TournamentRankingType tournamentIdx, ushort bracketId, byte sortBy) {
        BgoProtocolWriter bw = NewMessage();

        bw.Write((ushort)Request.RequestRankingTournamentPlayer);

        bw.Write((ushort)group);
        bw.Write((ushort)tournamentIdx);
        bw.Write(bracketId);
        bw.Write(sortBy);

        SendMessage(bw);
    }

    public override void ParseMessage(ushort msgType, BgoProtocolReader br) {
        // The raw id is cast without a range check; an id matching no case falls through the
        // switch and its payload is left unread.
        Reply rpl = (Reply)msgType;
        DebugAddMsg(rpl);

        switch (rpl) {
            case Reply.ReplyRankingCounter:
                RankingGroup rankingGroup = (RankingGroup)br.ReadUInt16();
                RankingType rankingType = (RankingType)br.ReadUInt16();
                // The entry list sits between the type fields and the trailing count, so these
                // reads must stay in this order or every later field is misread.
                var descriptions = br.ReadDescList<RankDescription>();
                uint rankAmount = br.ReadUInt32();
                var lastRefresh = br.ReadDateTime();

                RankingCounterData rankingData = new RankingCounterData(rankingGroup, rankingType, descriptions, rankAmount, lastRefresh);
                // The provider is cast directly, so an object of another type registered under
                // that name throws InvalidCastException here.
                LeaderboardDataProvider tournamentData = (LeaderboardDataProvider)FacadeFactory.GetInstance().FetchDataProvider("TournamentDataProvider");
                tournamentData.ReceiveRankingCounter(rankingData);
                break;
            case Reply.ReplyRankingCounterPlayer:
                // The player reply carries only rank, position and three scores; name, id and
                // faction are filled in from the local player object Game.Me.
                uint rank = br.ReadUInt32();
                uint rankPosition = br.ReadUInt32();
                double score1 = br.ReadDouble();
                double score2 = br.ReadDouble();
                double score3 = br.ReadDouble();

                RankDescription description = new RankDescription();
                description.name = Game.Me.Name;
                description.playerId = Game.Me.ServerID;
                description.rank = rank;
                description.position = rankPosition;
                description.score1 = score1;
                description.score2 = score2;
                description.score3 = score3;
                description.faction = Game.Me.Faction;

                LeaderboardDataProvider tournamentData2 = (LeaderboardDataProvider)FacadeFactory.GetInstance().FetchDataProvider("TournamentDataProvider");
                tournamentData2.ReceiveRankingCounterPlayer(description);
                break;
            // Tournament player replies are decoded exactly like counter player replies and go to
            // the same ReceiveRankingCounterPlayer handler.
            case Reply.ReplyRankingTournamentPlayer:
                uint rank2 = br.ReadUInt32();
                uint rankPosition2 = br.ReadUInt32();
                double score12 = br.ReadDouble();
                double score22 = br.ReadDouble();
                double score32 = br.ReadDouble();
                
                RankDescription description2 = new RankDescription();
                description2.name = Game.Me.Name;
                description2.playerId = Game.Me.ServerID;
                description2.rank = rank2;
                description2.position = rankPosition2;
                description2.score1 = score12;
                description2.score2 = score22;
                description2.score3 = score32;
                description2.faction = Game.Me.Faction;

                LeaderboardDataProvider tournamentData3 = (LeaderboardDataProvider)FacadeFactory.GetInstance().FetchDataProvider("TournamentDataProvider");
                tournamentData3.ReceiveRankingCounterPlayer(description2);
                break;
            case Reply.ReplyRankingTournament:
                TournamentRankingGroup group = (TournamentRankingGroup)br.ReadUInt16();
                TournamentRankingType idx = (TournamentRankingType)br.ReadUInt16();
                // The bracket id is read between the type and the list, matching where
                // RequestRankingTournament writes it.
                ushort bracketId = br.ReadUInt16();
                var descriptions2 = br.ReadDescList<RankDescription>();
                uint rankAmount2 = br.ReadUInt32();
                var lastRefresh2 = br.ReadDateTime();

                RankingTournamentData rankingData2 = new RankingTournamentData(group, 
                                                                            idx, 
                                                                            bracketId, 
                                                                            descriptions2, 
                                                                            rankAmount2,
                                                                            lastRefresh2);
                LeaderboardDataProvider tournamentData4 = (LeaderboardDataProvider)FacadeFactory.GetInstance().FetchDataProvider("TournamentDataProvider");
                tournamentData4.ReceiveRankingTournament(rankingData2);
                break;
        }
    }
}
