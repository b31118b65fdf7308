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

    private bool inCombat;

    // A change is told to the views as PlayerInThreat.
    public bool InCombat
    {
        get { return inCombat; }
        private set
        {
            if (inCombat != value)
            {
                inCombat = value;
                FacadeFactory.GetInstance().SendMessage(Message.PlayerInThreat, value);
            }
        }
    }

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
