// Receives the leaderboards the ranking protocol reads and hands them to the windows that show
// them.
public class LeaderboardDataProvider : IDataProvider
{
    public const string NAME = "TournamentDataProvider";

    public void ReceiveRankingCounter(RankingCounterData data)
    {
        FacadeFactory.GetInstance().SendMessage(Message.RankingCounterUpdate, data);
    }

    // The local player's own row, for a counter board as well as a tournament board.
    public void ReceiveRankingCounterPlayer(RankDescription ownRank)
    {
        FacadeFactory.GetInstance().SendMessage(Message.RankingCounterPlayerUpdate, ownRank);
    }

    public void ReceiveRankingTournament(RankingTournamentData data)
    {
        FacadeFactory.GetInstance().SendMessage(Message.RankingTournamentUpdate, data);
    }
}
