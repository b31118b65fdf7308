/// <summary>
/// Parameters for one explosion effect: its look, tier and range.
/// </summary>
public class MissileExplosionArgs
{
    public enum MissileExplosionView
    {
        Standard,
        Nuclear
    }

    public MissileExplosionView ExplosionView;
    public int ExplosionTier;
    public float ExplosionRange;
}
