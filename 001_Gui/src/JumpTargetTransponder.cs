// A transponder a player dropped in space so others of his faction can jump to it.
public class JumpTargetTransponder : SpaceObject
{
    public JumpTargetTransponder(uint objectID) : base(objectID)
    {
        HideStats = true;
    }

    public uint OwnerPlayerId { get; private set; }

    public override void Read(BgoProtocolReader r)
    {
        base.Read(r);
        OwnerPlayerId = r.ReadUInt32();
        Position = r.ReadVector3();
        Rotation = r.ReadQuaternion();
    }
}
