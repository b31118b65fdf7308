// An area a faction captures by holding it.
public class CaptureTrigger : SpaceObject
{
    public CaptureTrigger(uint objectID) : base(objectID)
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
