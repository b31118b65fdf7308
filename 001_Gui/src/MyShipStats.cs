// The stats of the player's own ship, with what only the own ship is told: whether it is in combat.
public class MyShipStats : SpaceSubscribeInfo
{
    public MyShipStats(uint objectID) : base(objectID)
    {
    }

    public float MaxSpeed
    {
        get { return GetObfuscatedFloat(ObjectStat.Speed); }
    }

    public bool InCombat { get; private set; }

    public override void Read(BgoProtocolReader r)
    {
        base.Read(r);
        InCombat = r.ReadBoolean();
    }

    // Leaving a sector ends whatever state that sector put the ship in.
    public void ClearSectorModifiers()
    {
        InCombat = false;
    }
}
