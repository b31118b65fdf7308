/// <summary>
/// A Ship built from an object id; it adds nothing of its own.
/// </summary>
public class FighterShip : Ship
{
    public FighterShip(uint objectID) : base(objectID)
    {
    }
}
