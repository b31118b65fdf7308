/*
 * Holds the outcome of an FTL mission run for the result screen: wave progress, kills, mission
 * time, earned reward items and the achieved rank. All values are set by the constructor and
 * exposed only through read-only properties.
 */
using System.Collections.Generic;

public class FtlResultContainer
{
    public FtlResultContainer(uint wavesCompleted, uint maxWaves, uint enemysKilled, uint missionTime, List<ShipItem> rewards, FtlRanks medalIdent)
    {
        this.wavesCompleted = wavesCompleted;
        this.maxWaves = maxWaves;
        this.enemysKilled = enemysKilled;
        this.missionTime = missionTime;
        this.rewardList = rewards;
        this.rank = medalIdent;
    }

    public uint WavesCompleted
    {
        get { return wavesCompleted; }
    }

    public uint MaxWaves
    {
        get { return maxWaves; }
    }

    public uint EnemysKilled
    {
        get { return enemysKilled; }
    }

    /// <summary>
    /// The result screen casts this to int before passing it to Utils.FormatTime3.
    /// </summary>
    public uint MissionTime
    {
        get { return missionTime; }
    }

    public FtlRanks Rank
    {
        get { return rank; }
    }

    public List<ShipItem> RewardList
    {
        get { return rewardList; }
    }

    private uint wavesCompleted;
    private uint maxWaves;
    private uint enemysKilled;
    private uint missionTime;
    private FtlRanks rank;
    private List<ShipItem> rewardList;
}
