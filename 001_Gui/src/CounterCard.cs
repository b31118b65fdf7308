/*
 * Card whose only data is a Name string read from the protocol.
 */
using System;

public class CounterCard : Card
{
	public string Name = null;

	public CounterCard(UInt32 cardGUID) : base(cardGUID) {
	}

	public override void Read(BgoProtocolReader r)
	{
		this.Name = r.ReadString();
	}
}
