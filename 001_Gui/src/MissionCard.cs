using System;

/// <summary>
/// A mission: the action its counter names and what completing it rewards.
/// </summary>
public class MissionCard : Card
{
    // Suffix of the "bgo.text_actions." key; "undefined" when the mission names no action.
    public string Action = string.Empty;
    public RewardCard RewardCard;

    public MissionCard(UInt32 cardGUID) : base(cardGUID)
    {
    }

    // Wire order: Action, reward card GUID.
    public override void Read(BgoProtocolReader r)
    {
        Action = r.ReadString();
        RewardCard = (RewardCard)Game.Catalogue.FetchCard(r.ReadGUID(), CardView.Reward);
        IsLoaded.Depend(RewardCard);
    }
}
