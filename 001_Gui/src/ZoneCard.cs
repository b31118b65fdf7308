using System;
using System.Collections.Generic;

/// <summary>
/// A zone players enter from the zone browser: its level cap, rewards and the plugins it runs.
/// </summary>
public class ZoneCard : Card
{
    public byte MaxLevel;
    // Null for a zone without rewards.
    public RewardCard Rewards;
    public ZoneInfoType ZoneInfoType;
    private List<ZonePlugin> plugins = new List<ZonePlugin>();

    public ZoneCard(UInt32 cardGUID) : base(cardGUID)
    {
    }

    public bool HasRewards
    {
        get { return Rewards != null; }
    }

    public bool HasPlugin(ZonePlugin plugin)
    {
        return plugins.Contains(plugin);
    }

    // Wire order: MaxLevel, reward card GUID (0 = none), ZoneInfoType, plugins (length + bytes).
    public override void Read(BgoProtocolReader r)
    {
        MaxLevel = r.ReadByte();
        uint rewardGuid = r.ReadGUID();
        Rewards = rewardGuid == 0 ? null : (RewardCard)Game.Catalogue.FetchCard(rewardGuid, CardView.Reward);
        ZoneInfoType = (ZoneInfoType)r.ReadByte();
        plugins = new List<ZonePlugin>();
        int count = r.ReadLength();
        for (int i = 0; i < count; i++)
        {
            plugins.Add((ZonePlugin)r.ReadByte());
        }
    }
}
