using System;

/// <summary>
/// Who an object belongs to, as far as docking and its level go.
/// </summary>
public class OwnerCard : Card
{
    public byte Level;
    public bool IsDockable;
    public float DockRange;

    public OwnerCard(UInt32 cardGUID) : base(cardGUID)
    {
    }

    // Wire order: Level, IsDockable, DockRange.
    public override void Read(BgoProtocolReader r)
    {
        Level = r.ReadByte();
        IsDockable = r.ReadBoolean();
        DockRange = r.ReadSingle();
    }
}
