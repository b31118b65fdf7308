using System;
using System.Collections.Generic;

/// <summary>
/// Game-wide values: repair prices per durability point and the friend-invite bonuses.
/// </summary>
public class GlobalCard : Card
{
    public float TitaniumRepairCard;
    public float CubitsRepairCard;
    public RewardCard FriendBonus;
    // Keyed by the number of invited friends.
    public Dictionary<int, RewardCard> SpecialFriendBonus = new Dictionary<int, RewardCard>();

    public GlobalCard(UInt32 cardGUID) : base(cardGUID)
    {
    }

    // Wire order: TitaniumRepairCard, CubitsRepairCard, friend bonus GUID, then a length and per
    // special bonus its friend count (int) and reward GUID.
    public override void Read(BgoProtocolReader r)
    {
        TitaniumRepairCard = r.ReadSingle();
        CubitsRepairCard = r.ReadSingle();
        FriendBonus = (RewardCard)Game.Catalogue.FetchCard(r.ReadGUID(), CardView.Reward);
        IsLoaded.Depend(FriendBonus);
        SpecialFriendBonus = new Dictionary<int, RewardCard>();
        int count = r.ReadLength();
        for (int i = 0; i < count; i++)
        {
            int friends = r.ReadInt32();
            RewardCard bonus = (RewardCard)Game.Catalogue.FetchCard(r.ReadGUID(), CardView.Reward);
            SpecialFriendBonus[friends] = bonus;
            IsLoaded.Depend(bonus);
        }
    }
}
