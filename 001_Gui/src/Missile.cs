/// <summary>
/// A missile in space with its stats hidden. Its card is fetched by the object's own GUID and gates
/// loading. After the base fields, Read takes the target id, a tier byte and the effect radius, and
/// adds the missile to the level's incoming list when it targets the player's ship. It moves by a
/// maneuver controller using the movement card that shares the world card's GUID.
/// </summary>
public class Missile : SpaceObject
{
    private MissileCard missileCard;
    private uint targetId;

    public Missile(uint objectID) : base(objectID)
    {
        HideStats = true;
    }

    public MissileCard MissileCard
    {
        get { return missileCard; }
    }

    public int Tier { get; private set; }

    public float EffectRadius { get; private set; }

    public override void Read(BgoProtocolReader r)
    {
        base.Read(r);
        missileCard = (MissileCard)Game.Catalogue.FetchCard(objectGUID, CardView.Missile);
        AreCardsLoaded.Depend(missileCard);
        targetId = r.ReadUInt32();
        Tier = r.ReadByte();
        EffectRadius = r.ReadSingle();

        // A missile flying at my ship shows in the incoming missile warning.
        PlayerShip myShip = SpaceLevel.GetLevel().GetPlayerShip();
        if (myShip != null && myShip.ObjectID == targetId)
        {
            SpaceLevel.GetLevel().IncomingMissiles.Add(this);
        }
    }

    protected override IMovementController CreateMovementController()
    {
        return new ManeuverController(this, (MovementCard)Game.Catalogue.FetchCard(WorldCard.CardGUID, CardView.Movement));
    }
}
