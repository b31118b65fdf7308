// A beacon ships of its faction can jump to; the server keeps it as a ship that does not move.
public class JumpBeacon : Ship
{
    public JumpBeacon(uint objectID) : base(objectID)
    {
    }
}
