// One objective of a mission: the counter it watches and how far it has come.
public class MissionCountable : IProtocolRead
{
    public CounterCard Counter { get; private set; }

    public int Count { get; private set; }

    public int NeedCount { get; private set; }

    public void Read(BgoProtocolReader r)
    {
        Counter = (CounterCard)Game.Catalogue.FetchCard(r.ReadGUID(), CardView.Counter);
        Count = r.ReadInt32();
        NeedCount = r.ReadInt32();
    }
}
