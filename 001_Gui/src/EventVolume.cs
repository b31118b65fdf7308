// A sector volume that belongs to a faction; the sector editor places and recolours it.
public class EventVolume : SpaceObject
{
    public EventVolume(uint objectID) : base(objectID)
    {
        HideStats = true;
    }

    public void ChangeFaction(Faction newFaction)
    {
        faction = newFaction;
    }

    public override void Read(BgoProtocolReader r)
    {
        base.Read(r);
        Position = r.ReadVector3();
    }
}
