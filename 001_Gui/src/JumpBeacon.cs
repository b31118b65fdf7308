// A fixed beacon ships of its faction can jump to.
public class JumpBeacon : SpaceObject
{
    public JumpBeacon(uint objectID) : base(objectID)
    {
        HideStats = true;
    }

    public override void Read(BgoProtocolReader r)
    {
        base.Read(r);
        Position = r.ReadVector3();
        Rotation = r.ReadQuaternion();
    }
}
