/*
 * Sends the game's four requests, each as a ushort request id. A draw also carries its target
 * count. Each reply is turned into one facade message: init and draw replies are parsed by their
 * own classes, visible maps arrive as a length-prefixed list of Int32 ids, and map info arrives as
 * length-prefixed pairs of Int32 id and card GUID. Reply ids 5 to 8 match requests 1 to 4 in
 * order.
 */
using System.Collections.Generic;

// The dradis contact game (wheel of fortune): its prices, draws and bonus maps.
public class WofProtocol : BgoProtocol
{
    public enum Request : ushort
    {
        WofInit = 1,
        WofDraw = 2,
        WofVisibleMaps = 3,
        MapInfo = 4
    }

    public enum Reply : ushort
    {
        WofInit = 5,
        WofDraw = 6,
        WofVisibleMaps = 7,
        MapInfo = 8
    }

    public enum JackpotType : byte
    {
        Item,
        Map
    }

    public WofProtocol() : base(ProtocolID.Wof) { }

    public static WofProtocol GetProtocol()
    {
        return Game.GetProtocolManager().GetProtocol(ProtocolID.Wof) as WofProtocol;
    }

    public void RequestWofInit()
    {
        SendRequest(Request.WofInit);
    }

    public void RequestWofDraw(int targetCount)
    {
        BgoProtocolWriter bw = NewMessage();
        bw.Write((ushort)Request.WofDraw);
        // The target count follows the request id as a single byte.
        bw.Write((byte)targetCount);
        SendMessage(bw);
    }

    public void RequestWofVisibleMaps()
    {
        SendRequest(Request.WofVisibleMaps);
    }

    public void RequestMapInfo()
    {
        SendRequest(Request.MapInfo);
    }

    /// <summary>
    /// Used by the requests that carry nothing but their id.
    /// </summary>
    private void SendRequest(Request request)
    {
        BgoProtocolWriter bw = NewMessage();
        bw.Write((ushort)request);
        SendMessage(bw);
    }

    public override void ParseMessage(ushort msgType, BgoProtocolReader br)
    {
        // The type is cast without a check. Unknown values reach the default branch, are logged,
        // and no further bytes are read.
        Reply reply = (Reply)msgType;
        DebugAddMsg(reply);
        switch (reply)
        {
            case Reply.WofInit:
                FacadeFactory.GetInstance().SendMessage(Message.GetDradisGameDetails, new WofInitReply(br));
                break;
            case Reply.WofDraw:
                FacadeFactory.GetInstance().SendMessage(Message.ShowRewad, new WofDrawReply(br));
                break;
            case Reply.WofVisibleMaps:
            {
                int count = br.ReadLength();
                List<int> maps = new List<int>(count);
                for (int i = 0; i < count; i++)
                {
                    maps.Add(br.ReadInt32());
                }
                FacadeFactory.GetInstance().SendMessage(Message.WofVisibleMaps, maps);
                break;
            }
            case Reply.MapInfo:
            {
                int count = br.ReadLength();
                Dictionary<int, GUICard> maps = new Dictionary<int, GUICard>(count);
                for (int i = 0; i < count; i++)
                {
                    // Indexer assignment lets a repeated id replace the earlier card, where Add
                    // would throw.
                    maps[br.ReadInt32()] = ReadGuiCard(br);
                }
                FacadeFactory.GetInstance().SendMessage(Message.WofMapInformation, maps);
                break;
            }
            default:
                DebugUtility.LogError("Unknown MessageType in Wof protocol: " + reply);
                break;
        }
    }

    public static GUICard ReadGuiCard(BgoProtocolReader br)
    {
        return (GUICard)Game.Catalogue.FetchCard(br.ReadGUID(), CardView.GUI);
    }

    // Jackpot type, its card and how many items or maps it pays.
    public static WofJackpotContainer ReadJackpot(BgoProtocolReader br)
    {
        JackpotType type = (JackpotType)br.ReadByte();
        // Arguments are evaluated left to right, so the card GUID is read before the Int32 count,
        // matching the wire order.
        return new WofJackpotContainer(type, ReadGuiCard(br), br.ReadInt32());
    }
}
