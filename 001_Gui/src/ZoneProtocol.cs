// Zone (tournament sector) requests: admission, the scoreboard and the FTL override.
public class ZoneProtocol : BgoProtocol
{
    public enum Request : ushort
    {
        HasPaidAdmission = 1,
        SubscribeScoreboard = 2,
        UnsubscribeScoreboard = 3,
        UseFtlOverride = 4
    }

    public enum Reply : ushort
    {
        Scoreboard = 5
    }

    public ZoneProtocol() : base(ProtocolID.Zone) { }

    public static ZoneProtocol GetProtocol()
    {
        return Game.GetProtocolManager().GetProtocol(ProtocolID.Zone) as ZoneProtocol;
    }

    public void HasPaidAdmission(uint zoneGuid)
    {
        BgoProtocolWriter bw = NewMessage();
        bw.Write((ushort)Request.HasPaidAdmission);
        bw.Write(zoneGuid);
        SendMessage(bw);
    }

    public void SubscribeScoreboard()
    {
        SendRequest(Request.SubscribeScoreboard);
    }

    public void UnsubscribeScoreboard()
    {
        SendRequest(Request.UnsubscribeScoreboard);
    }

    public void UseFtlOverride()
    {
        SendRequest(Request.UseFtlOverride);
    }

    private void SendRequest(Request request)
    {
        BgoProtocolWriter bw = NewMessage();
        bw.Write((ushort)request);
        SendMessage(bw);
    }

    public override void ParseMessage(ushort msgType, BgoProtocolReader br)
    {
        Reply reply = (Reply)msgType;
        DebugAddMsg(reply);
        switch (reply)
        {
            case Reply.Scoreboard:
                FacadeFactory.GetInstance().SendMessage(Message.TournamentRankingList, br.ReadDescList<TournamentRankingData>());
                break;
            default:
                DebugUtility.LogError("Unknown MessageType in Zone protocol: " + reply);
                break;
        }
    }
}
