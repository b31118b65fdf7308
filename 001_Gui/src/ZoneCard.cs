using System;
using System.Collections.Generic;

/// <summary>
/// A zone players enter from the zone browser: its level range, rewards and the plugins it runs.
/// </summary>
public class ZoneCard : Card
{
    public byte MinLevel;
    public byte MaxLevel;
    public bool HasRewards;
    public ZoneInfoType ZoneInfoType;
    private List<string> plugins = new List<string>();

    public ZoneCard(UInt32 cardGUID) : base(cardGUID)
    {
    }

    public bool HasPlugin(string plugin)
    {
        return plugins.Contains(plugin);
    }

    // Wire order: MinLevel, MaxLevel, HasRewards, ZoneInfoType, plugin names.
    public override void Read(BgoProtocolReader r)
    {
        MinLevel = r.ReadByte();
        MaxLevel = r.ReadByte();
        HasRewards = r.ReadBoolean();
        ZoneInfoType = (ZoneInfoType)r.ReadByte();
        plugins = new List<string>(r.ReadStringArray());
    }
}
