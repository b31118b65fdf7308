// A ship as the shop lists it; its ship card comes under the item's GUID.
public class ItemShip : ShipItem
{
    public ShipCard Card;

    // Wire order: ShipItem's fields; the rest comes with the ship card.
    public override void Read(BgoProtocolReader r)
    {
        base.Read(r);
        Card = (ShipCard)Game.Catalogue.FetchCard(CardGUID, CardView.Ship);
        IsLoaded.Depend(Card);
    }
}
