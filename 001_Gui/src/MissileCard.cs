/*
 * Missile card data: whether it is a nuke, and an explosion view read as one byte and cast to the
 * enum.
 */
using System;

public class MissileCard : Card
{
    public bool IsNuke;
    public MissileExplosionArgs.MissileExplosionView ExplosionView;

    public MissileCard(UInt32 cardGUID) : base(cardGUID)
    {
    }

    // Wire order: IsNuke, ExplosionView.
    public override void Read(BgoProtocolReader r)
    {
        IsNuke = r.ReadBoolean();
        ExplosionView = (MissileExplosionArgs.MissileExplosionView)r.ReadByte();
    }
}
