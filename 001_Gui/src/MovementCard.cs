using System;

public class MovementCard : Card
{
    public MovementCard(UInt32 cardGUID) : base(cardGUID)
    {
    }

    // The client reads nothing of this card yet: loading it only marks it known.
    public override void Read(BgoProtocolReader r)
    {
    }
}
