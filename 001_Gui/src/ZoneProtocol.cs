// Zone (tournament sector) requests: admission, the scoreboard and the FTL override, which the
// emergency-jump dialog offers when the server refuses a jump. Replies: the scoreboard, the list of
// zones the zones browser offers and the FTL override offer.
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
        ZoneList = 6,
        // A jump refused for a requirement the FTL override lifts: the requirement and the
        // override's price in cubits.
        FtlOverrideOffer = 7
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

    // The whole list each time: count, then per zone its card GUID, ZoneDataType byte and Int64 Unix
    // seconds (an active zone's end, 0 when it never ends; an upcoming zone's start).
    private static void ReadZoneList(BgoProtocolReader br)
    {
        FacadeFactory.GetInstance().SendMessage(Message.ClearZoneData);
        int count = br.ReadLength();
        for (int i = 0; i < count; i++)
        {
            ZoneCard zoneCard = (ZoneCard)Game.Catalogue.FetchCard(br.ReadGUID(), CardView.Zone);
            ZoneDataType type = (ZoneDataType)br.ReadByte();
            long time = br.ReadInt64();
            ZoneData zone = type == ZoneDataType.Active ? (ZoneData)new ZoneActive(zoneCard, time) : new ZoneUpcoming(zoneCard, time);
            FacadeFactory.GetInstance().SendMessage(Message.AddZoneData, zone);
        }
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
            case Reply.ZoneList:
                ReadZoneList(br);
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
