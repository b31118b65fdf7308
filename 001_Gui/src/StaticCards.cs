/// <summary>
/// Cards every session needs, asked for by view alone: their GUID is 0, except the ship lists,
/// whose GUID is the faction's number.
/// </summary>
public class StaticCards
{
    private static StaticCards instance;

    public static StaticCards Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new StaticCards();
            }
            return instance;
        }
    }

    public static GlobalCard GlobalCard
    {
        get { return (GlobalCard)Game.Catalogue.FetchCard(0, CardView.Global); }
    }

    public static GalaxyMapCard GalaxyMap
    {
        get { return (GalaxyMapCard)Game.Catalogue.FetchCard(0, CardView.GalaxyMap); }
    }

    public static AvatarCatalogueCard Avatar
    {
        get { return (AvatarCatalogueCard)Game.Catalogue.FetchCard(0, CardView.AvatarCatalogue); }
    }

    public StickerListCard Stickers
    {
        get { return (StickerListCard)Game.Catalogue.FetchCard(0, CardView.StickerList); }
    }

    public ShipListCard GetShipList(Faction faction)
    {
        return (ShipListCard)Game.Catalogue.FetchCard((uint)faction, CardView.ShipList);
    }

    // The player's own faction's ships.
    public ShipListCard ShipListCard
    {
        get { return GetShipList(Game.Me.Faction); }
    }
}
