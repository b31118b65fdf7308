using System.Collections.Generic;

/// <summary>
/// Keeps one card per GUID and view. A card asked for the first time is created unloaded, requested
/// from the server and returned at once; its IsLoaded flag is set when the reply has been read.
/// </summary>
public class Catalogue
{
    private Dictionary<long, Card> cache = new Dictionary<long, Card>();
    private CatalogueProtocol protocol;

    public Catalogue()
    {
        this.protocol = new CatalogueProtocol(this);
        Game.ProtocolManager.RegisterProtocol(this.protocol);
    }

    public Dictionary<long, Card> DebugCache
    {
        get { return this.cache; }
    }

    // The view sits in bits 32 to 47, the GUID in the low 32 bits (DebugCardInfo decodes it so).
    private static long Key(uint cardGUID, CardView cardView)
    {
        return ((long)(ushort)cardView << 32) | cardGUID;
    }

    public Card FetchCard(uint cardGUID, CardView cardView)
    {
        long key = Key(cardGUID, cardView);
        Card card;
        if (!this.cache.TryGetValue(key, out card))
        {
            card = CardFactory.CreateCard(cardGUID, cardView);
            this.cache.Add(key, card);
            this.protocol.RequestCard(cardGUID, cardView);
        }
        return card;
    }
}
