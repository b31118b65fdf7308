// Zone (tournament sector) requests: admission, the scoreboard and the FTL override, which the
// emergency-jump dialog offers when the server refuses a jump.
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
        Scoreboard = 5,
        // A jump refused for a requirement the FTL override lifts: the requirement and the
        // override's price in cubits.
        FtlOverrideOffer = 6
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
            case Reply.FtlOverrideOffer:
            {
                string requirement = br.ReadString();
                int cubitsPrice = br.ReadInt32();
                Hold hold = Game.Me.Hold;
                CicRecallBoxUi box = UguiTools.CreateChild<CicRecallBoxUi>("CicRecallBoxUgui", UguiTools.GetCanvas(BsgoCanvas.Windows).transform);
                box.InjectData(requirement, (int)hold.Cubits, cubitsPrice, (int)hold.GetCountByGUID((uint)ResourceType.FtlOverride));
                break;
            }
            default:
                DebugUtility.LogError("Unknown MessageType in Zone protocol: " + reply);
                break;
        }
    }
}
