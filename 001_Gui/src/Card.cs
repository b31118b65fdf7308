/*
 * Abstract base for catalogue cards: Load runs the subclass's Read on the protocol reader, then
 * sets the IsLoaded flag created in the constructor.
 */
using System;


public abstract class Card : ILoadable, IProtocolRead
{
	private UInt32 cardGUID;
	private Flag isLoaded;

	public Flag IsLoaded => isLoaded;

	/// <summary>
	/// Unique GUID for this card.
	/// </summary>
	public UInt32 CardGUID
	{
		get { return cardGUID; }
		set { cardGUID = value; }
	}

	public Card(UInt32 cardGUID) {
		this.cardGUID = cardGUID;
		isLoaded = new Flag();
	}

	public void Load(BgoProtocolReader r) {
		Read(r);
		IsLoaded.Set();
	}
	public abstract void Read(BgoProtocolReader r);
}
