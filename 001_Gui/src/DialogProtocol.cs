// A conversation with an NPC: the server sends the NPC's remark and the player's possible answers,
// the client says which answer was picked. Registered by DialogMediator while a dialog runs.
public class DialogProtocol : BgoProtocol
{
    /// <summary>
    /// Each request code is written as the first ushort of its message.
    /// </summary>
    public enum Request : ushort
    {
        Say = 1,
        Advance = 2,
        Stop = 3
    }

    /// <summary>
    /// Reply codes arrive as msgType and carry on after the request codes, from 4 to 7.
    /// </summary>
    public enum Reply : ushort
    {
        NpcRemark = 4,
        PcRemarks = 5,
        Action = 6,
        Stopped = 7
    }

    public DialogProtocol() : base(ProtocolID.Dialog) { }

    /// <summary>
    /// The chosen answer goes out as one byte, so index has to be between 0 and 255.
    /// </summary>
    public void Say(int index)
    {
        BgoProtocolWriter bw = NewMessage();
        bw.Write((ushort)Request.Say);
        bw.Write((byte)index);
        SendMessage(bw);
    }

    public void Advance()
    {
        SendRequest(Request.Advance);
    }

    public void Stop()
    {
        SendRequest(Request.Stop);
    }

    /// <summary>
    /// Used by Advance and Stop, whose messages carry only the request code.
    /// </summary>
    private void SendRequest(Request request)
    {
        BgoProtocolWriter bw = NewMessage();
        bw.Write((ushort)request);
        SendMessage(bw);
    }

    public override void ParseMessage(ushort msgType, BgoProtocolReader br)
    {
        // An unknown code still casts to Reply, reaches default and is logged, and the rest of its
        // payload stays unread.
        Reply reply = (Reply)msgType;
        DebugAddMsg(reply);
        switch (reply)
        {
            case Reply.NpcRemark:
                FacadeFactory.GetInstance().SendMessage(Message.DialogReplyNpcRemark, br.ReadDesc<Remark>());
                break;
            case Reply.PcRemarks:
                FacadeFactory.GetInstance().SendMessage(Message.DialogReplyPcRemarks, br.ReadDescList<Remark>());
                break;
            case Reply.Action:
                // DialogMediator unboxes an int.
                FacadeFactory.GetInstance().SendMessage(Message.DialogReplyAction, (int)br.ReadByte());
                break;
            case Reply.Stopped:
                // Stopped has no payload, so nothing is read from br.
                FacadeFactory.GetInstance().SendMessage(Message.DialogReplyStopped);
                break;
            default:
                DebugUtility.LogError("Unknown MessageType in Dialog protocol: " + reply);
                break;
        }
    }
}
