/// <summary>
/// A Ship that adds nothing of its own; it only passes its object id on.
/// </summary>
public class AsteroidShip : Ship
{
    public AsteroidShip(uint objectID) : base(objectID)
    {
    }
}
