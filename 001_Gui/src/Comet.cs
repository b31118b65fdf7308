// A comet crossing the sector; it moves along the course the server gives it.
public class Comet : SpaceObject
{
    public Comet(uint objectID) : base(objectID)
    {
        HideStats = true;
    }

    public override void Read(BgoProtocolReader r)
    {
        base.Read(r);
        Position = r.ReadVector3();
        Rotation = r.ReadQuaternion();
    }

    protected override IMovementController CreateMovementController()
    {
        return new ManeuverController(this, (MovementCard)Game.Catalogue.FetchCard(WorldCard.CardGUID, CardView.Movement));
    }
}
