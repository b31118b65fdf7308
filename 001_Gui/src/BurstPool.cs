// The bullet bursts of a sector, and the emitters and meshes pooled for them.
public class BurstPool
{
    public int BurstCount { get; private set; }

    public int PoolCount { get; private set; }

    public int MeshCount { get; private set; }
}
