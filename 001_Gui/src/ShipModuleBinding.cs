// A module built onto one of a ship's fixing spots (by the spot's object point hash).
public class ShipModuleBinding : IProtocolRead
{
    public ushort ObjectPointHash { get; private set; }
    public ModuleCard Module { get; private set; }

    public void Read(BgoProtocolReader r)
    {
        ObjectPointHash = r.ReadUInt16();
        Module = (ModuleCard)Game.Catalogue.FetchCard(r.ReadGUID(), CardView.Module);
    }
}
