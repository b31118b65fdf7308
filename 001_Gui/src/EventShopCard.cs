/*
 * Card for an event shop: reads Cylon and Colonial names and descriptions, two error strings and a
 * list of resource GUIDs. Each GUID is fetched as a GUI card that IsLoaded depends on. ShopName
 * and ShopDescription pick the text for the local player's faction.
 */
using System.Collections.Generic;

public class EventShopCard : Card
{
	public EventShopCard(uint cardGUID) : base(cardGUID) {
	}

	public string ShopNameCylon { get; private set; }

	public string ShopNameColonial { get; private set; }

	public string ShopDescriptionCylon { get; private set; }

	public string ShopDescriptionColonial { get; private set; }

	public string ShopErrorMissingResources { get; private set; }

	public string ShopErrorCannotBuy { get; private set; }

    public string ShopName
    {
        get
        {
			// Any faction other than Colonial gets the Cylon text.
			return Game.Me.Faction == Faction.Colonial ? ShopNameColonial : ShopNameCylon;
        }
    }

    public string ShopDescription
    {
        get
        {
			return Game.Me.Faction == Faction.Colonial ? ShopDescriptionColonial : ShopDescriptionCylon;
        }
    }

    public List<uint> EventResources { get; private set; }

	public override void Read(BgoProtocolReader r)
	{
		// These reads must follow the stream's field order exactly, because each string is taken
		// positionally.
		ShopNameCylon = r.ReadString();
		ShopNameColonial = r.ReadString();
		ShopDescriptionCylon = r.ReadString();
		ShopDescriptionColonial = r.ReadString();
		ShopErrorMissingResources = r.ReadString();
		ShopErrorCannotBuy = r.ReadString();

		EventResources = r.ReadUInt32List();
		foreach (var resource in EventResources)
		{
			var card = Game.Catalogue.FetchCard(resource, CardView.GUI);
			IsLoaded.Depend(card);
		}

		IsLoaded.Set();
	}
}
