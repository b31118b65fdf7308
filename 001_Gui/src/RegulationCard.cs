using System;

/// <summary>
/// The rules of a sector: who counts as an enemy for brackets and whether the map is open.
/// </summary>
public class RegulationCard : Card
{
    public TargetBracketMode TargetBracketMode;
    public bool SectorMapEnabled = true;

    public RegulationCard(UInt32 cardGUID) : base(cardGUID)
    {
    }

    // Wire order: TargetBracketMode, SectorMapEnabled.
    public override void Read(BgoProtocolReader r)
    {
        TargetBracketMode = (TargetBracketMode)r.ReadByte();
        SectorMapEnabled = r.ReadBoolean();
    }
}
