/*
 * Holds one server snapshot of an object's flags, filled by Read; SpaceObject.UpdateState compares
 * it with the previous snapshot and keeps it as CurrentState.
 */
using System;

public class SpaceObjectState : IProtocolRead
{
    public SpaceObjectState()
    {
        // -1 is outside the 0–255 a byte read can yield, so the first read state always triggers a
        // cargo update.
        CargoVolume = -1;
    }

    public uint ObjectId { get; private set; }
    public uint Revision { get; private set; }

    public bool Marked { get; private set; }

    public bool Fortified { get; private set; }

    public float BaseSignature { get; private set; }

    public bool Cloaked { get; private set; }

    public bool ShortCircuited { get; private set; }

    public int CargoVolume { get; private set; }

    public void Read(BgoProtocolReader br)
    {
        // Calls follow wire order; reordering them misreads every later field.
        ObjectId = br.ReadUInt32();
        // UpdateState ignores states whose Revision is lower than the last applied one.
        Revision = br.ReadUInt32();
        Marked = br.ReadBoolean();
        Fortified = br.ReadBoolean();
        BaseSignature = br.ReadSingle();
        Cloaked = br.ReadBoolean();
        ShortCircuited = br.ReadBoolean();
        CargoVolume = br.ReadByte();
    }

    public override string ToString()
    {
        return String.Format("ObjectId: {0}, Revision: {1}, Marked: {2}, Fortified: {3}, BaseSignature: {4}, Cloaked: {5}, ShortCircuited: {6}, CargoVolume: {7}", 
            ObjectId, Revision, Marked, Fortified, BaseSignature, Cloaked, ShortCircuited, CargoVolume);
    }
}
