/// <summary>
/// Holds a faction and a tier together as two public fields, without logic.
/// </summary>
public class ShipExplosionArgs
{
    public Faction Faction;
    public int Tier;
}
