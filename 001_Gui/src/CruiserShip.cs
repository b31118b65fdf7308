/// <summary>
/// A ship type that adds nothing to Ship except its constructor.
/// </summary>
public class CruiserShip : Ship
{
    public CruiserShip(uint objectID) : base(objectID)
    {
    }
}
