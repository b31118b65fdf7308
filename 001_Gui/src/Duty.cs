/*
 * A duty entry read from the server protocol. Read takes a 16-bit ID and a card GUID, fetches the
 * duty and GUI cards for that GUID, and makes IsLoaded depend on both cards. The counter and
 * status properties read the player's counters and duty book through Card, so they need the card
 * loaded first.
 */
using System;

public class Duty : IServerItem, IProtocolRead
{
	private ushort serverID;

	public Flag IsLoaded;

	public DutyCard Card;

	public GUICard GUICard;

	public ushort ServerID
	{
		get
		{
			return this.serverID;
		}
	}

	public int NextCounterValue
	{
		get
		{
			// Takes the larger of the next card's CounterValue (or this card's when there is no
			// next card) and the player's current counter; for example, 50 and 70 give 70.
			if (this.Card.NextCard != null)
			{
				return Math.Max(this.Card.NextCard.CounterValue, this.CounterValue);
			}
			return Math.Max(this.Card.CounterValue, this.CounterValue);
		}
	}

	public int CounterValue
	{
		get
		{
			return (int)Game.Me.Counter((CounterStore)this.Card.CounterCard.CardGUID);
		}
	}

	public DutyState Status
	{
		get
		{
			// Selection is checked before level, so a selected duty reports Active even at level
			// 0.
			if (this.ServerID == Game.Me.DutyBook.SelectedId)
			{
				return DutyState.Active;
			}
			if (this.Card.Level == 0)
			{
				return DutyState.Researching;
			}
			return DutyState.Available;
		}
	}

	public Duty()
	{
		this.IsLoaded = new Flag();
	}

	public void Read(BgoProtocolReader r)
	{
		this.serverID = r.ReadUInt16();
		uint guid = r.ReadGUID();
		this.Card = (DutyCard)Game.Catalogue.FetchCard(guid, CardView.Duty);
		this.GUICard = (GUICard)Game.Catalogue.FetchCard(guid, CardView.GUI);
		this.IsLoaded.Depend(new ILoadable[]
		{
			this.Card,
			this.GUICard
		});
		this.IsLoaded.Set();
	}
}
