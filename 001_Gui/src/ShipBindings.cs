using System.Collections.Generic;

// What a ship wears: its paint (null for none), its stickers and its modules. Counts as loaded
// once the cards behind them are.
public class ShipBindings : IProtocolRead
{
    private readonly Flag areLoaded = new Flag();

    public ShipSystemPaintCard paintSystem;

    public List<StickerBinding> StickerBindings { get; private set; }
    public List<ShipModuleBinding> ModuleBindings { get; private set; }

    public Flag AreLoaded
    {
        get { return areLoaded; }
    }

    public void Read(BgoProtocolReader r)
    {
        uint paintGuid = r.ReadGUID();
        paintSystem = paintGuid == 0 ? null : (ShipSystemPaintCard)Game.Catalogue.FetchCard(paintGuid, CardView.ShipPaint);
        StickerBindings = r.ReadDescList<StickerBinding>();
        ModuleBindings = r.ReadDescList<ShipModuleBinding>();

        if (paintSystem != null)
        {
            areLoaded.Depend(paintSystem);
        }
        foreach (ShipModuleBinding module in ModuleBindings)
        {
            areLoaded.Depend(module.Module);
        }
        areLoaded.Set();
    }
}
