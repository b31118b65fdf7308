/// <summary>
/// Level profile for the StarterScene that keeps one reward-card GUID per faction from its
/// constructor and fetches the matching card from the catalogue only when a bonus property is read,
/// both properties sharing FetchBonus.
/// </summary>
public class StarterLevelProfile : LevelProfile
{
    private readonly uint colonialBonusGuid;
    private readonly uint cylonBonusGuid;

    public StarterLevelProfile(uint colonialBonusGuid, uint cylonBonusGuid) : base("StarterScene")
    {
        this.colonialBonusGuid = colonialBonusGuid;
        this.cylonBonusGuid = cylonBonusGuid;
    }

    // A guid of 0 means the server offers no bonus for that faction.
    public RewardCard ColonialBonus
    {
        get { return FetchBonus(colonialBonusGuid); }
    }

    public RewardCard CylonBonus
    {
        get { return FetchBonus(cylonBonusGuid); }
    }

    private static RewardCard FetchBonus(uint guid)
    {
        return guid == 0 ? null : (RewardCard)Game.Catalogue.FetchCard(guid, CardView.Reward);
    }
}
