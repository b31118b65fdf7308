// A cargo point in space: a parcel to pick up, loot, or a faction's drop-off point; the player
// interacts with it from within its range.
public class CargoObject : SpaceObject
{
    // Sent to the server as one byte with the interaction request.
    public enum Interaction : byte
    {
        None = 0,
        Pickup = 1,
        Dropoff = 2,
        Loot = 3,
    }

    public CargoObject(uint objectID) : base(objectID)
    {
    }

    public Interaction Action { get; private set; }

    public float Range { get; private set; }

    // Field order after the base fields: position, rotation, interaction, range.
    public override void Read(BgoProtocolReader r)
    {
        base.Read(r);
        Position = r.ReadVector3();
        Rotation = r.ReadQuaternion();
        Action = (Interaction)r.ReadByte();
        Range = r.ReadSingle();
        // CargoMediator makes the cargo counter when the first cargo point is seen.
        FacadeFactory.GetInstance().SendMessage(Message.CargoObjectSighted, this);
    }
}
