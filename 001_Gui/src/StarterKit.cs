// A shop bundle of items sold together; its card lists the items and gives the kit's icon.
public class StarterKit : ShipItem
{
    public StarterKitCard Card;

    // Wire order: ShipItem's fields; the kit's contents come with its card.
    public override void Read(BgoProtocolReader r)
    {
        base.Read(r);
        Card = (StarterKitCard)Game.Catalogue.FetchCard(CardGUID, CardView.StarterKit);
        IsLoaded.Depend(Card);
    }
}
