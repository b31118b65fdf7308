using UnityEngine;

public class Mine : SpaceObject
{
    public Mine(uint objectID) : base(objectID)
    {
    }

    public override void Read(BgoProtocolReader r)
    {
        base.Read(r);
        Position = r.ReadVector3();
        Rotation = r.ReadQuaternion();
    }

    // A mine that hit something goes off where it lay, as wide as the mine's own radius.
    public static void MineExplosion(Mine mine)
    {
        if (FXManager.Instance == null)
        {
            return;
        }
        MissileExplosionArgs args = new MissileExplosionArgs();
        args.ExplosionView = MissileExplosionArgs.MissileExplosionView.Standard;
        args.ExplosionTier = 1;
        args.ExplosionRange = mine.WorldCard != null ? mine.WorldCard.Radius : 0f;
        FXManager.Instance.PutEffect(new ExplosionEffectState(mine.Position, mine.Rotation, args));
    }
}
