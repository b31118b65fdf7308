using System;

/// <summary>
/// A dynamic event in a sector: its name, icon, reach and per-faction description.
/// </summary>
public class SectorEventCard : Card
{
    public string Name = string.Empty;
    public string Icon = string.Empty;
    public float Radius;
    public string DescriptionColonial = string.Empty;
    public string DescriptionCylon = string.Empty;

    public SectorEventCard(UInt32 cardGUID) : base(cardGUID)
    {
    }

    // Wire order: Name, Icon, Radius, DescriptionColonial, DescriptionCylon.
    public override void Read(BgoProtocolReader r)
    {
        Name = r.ReadString();
        Icon = r.ReadString();
        Radius = r.ReadSingle();
        DescriptionColonial = r.ReadString();
        DescriptionCylon = r.ReadString();
    }
}
