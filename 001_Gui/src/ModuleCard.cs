using System;

/// <summary>
/// A module fitted onto a ship's spot: the model each faction sees for it.
/// </summary>
public class ModuleCard : Card
{
    public string CylonPrefab = string.Empty;
    public string ColonialPrefab = string.Empty;

    public ModuleCard(UInt32 cardGUID) : base(cardGUID)
    {
    }

    // Wire order: CylonPrefab, ColonialPrefab.
    public override void Read(BgoProtocolReader r)
    {
        CylonPrefab = r.ReadString();
        ColonialPrefab = r.ReadString();
    }
}
