/// <summary>
/// A Ship subtype that adds nothing beyond passing the id on.
/// </summary>
public class MiningShip : Ship
{
    public MiningShip(uint objectID) : base(objectID)
    {
    }
}
