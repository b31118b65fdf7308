using System;

public class StarterCard : Card
{
    public StarterCard(UInt32 cardGUID) : base(cardGUID)
    {
    }

    // The client reads nothing of this card yet: loading it only marks it known.
    public override void Read(BgoProtocolReader r)
    {
    }
}
