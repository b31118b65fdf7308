using UnityEngine;

public class BurstPoolDebug : MonoBehaviour {

    public BurstPool BurstPool;
    /// <summary>
    /// Copies pool counters into public fields so they show in the inspector. The values stay fixed
    /// while BurstPool is null.
    /// </summary>
    public int BurstCount; //Bursts currently on this pool
    public int PoolCount; //Emitters on the pool
    public int MeshCount;

    void Update()
    {
        if (this.BurstPool != null)
        {
            BurstCount = BurstPool.BurstCount;
            PoolCount = BurstPool.PoolCount;
            MeshCount = BurstPool.MeshCount;
        }
    }
}
