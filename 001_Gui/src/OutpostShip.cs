/// <summary>
/// A CruiserShip with no added behaviour, built from an object ID.
/// </summary>
public class OutpostShip : CruiserShip
{
    public OutpostShip(uint objectID) : base(objectID)
    {
    }
}
