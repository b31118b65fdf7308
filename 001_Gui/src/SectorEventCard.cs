using System;
using UnityEngine;

/// <summary>
/// A dynamic event in a sector: its name, icon, reach and per-faction description.
/// </summary>
public class SectorEventCard : Card
{
    public string Name = string.Empty;
    private string iconPath = string.Empty;
    public float Radius;
    public string DescriptionColonial = string.Empty;
    public string DescriptionCylon = string.Empty;

    public SectorEventCard(UInt32 cardGUID) : base(cardGUID)
    {
    }

    public Texture2D Icon
    {
        get { return ResourceLoader.Load<Texture2D>(iconPath); }
    }

    // Wire order: Name, icon path, Radius, DescriptionColonial, DescriptionCylon.
    public override void Read(BgoProtocolReader r)
    {
        Name = r.ReadString();
        iconPath = r.ReadString();
        Radius = r.ReadSingle();
        DescriptionColonial = r.ReadString();
        DescriptionCylon = r.ReadString();
    }
}
