using UnityEngine;

// A nebula cloud that drifts with the ship; modelName picks the mesh, matSuffix its material variant.
public class MovingNebulaDesc : Desc
{
    public string modelName = string.Empty;
    public string matSuffix = string.Empty;
    public Color color = Color.white;
    public Vector2 textureOffset = Vector2.zero;
    public Vector2 textureScale = Vector2.one;

    public MovingNebulaDesc() : base("MovingNebula")
    {
    }

    public override void Read(BgoProtocolReader r)
    {
        base.Read(r);
        modelName = r.ReadString();
        matSuffix = r.ReadString();
        color = r.ReadColor();
        textureOffset = new Vector2(r.ReadSingle(), r.ReadSingle());
        textureScale = new Vector2(r.ReadSingle(), r.ReadSingle());
    }
}
