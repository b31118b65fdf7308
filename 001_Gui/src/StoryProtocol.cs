// Story missions and the tutorial: the server highlights controls, sets objectives and shows story
// messages and cutscenes; the client reports what the player did with them.
public class StoryProtocol : BgoProtocol
{
    /// <summary>
    /// Client-to-server message ids; each message starts with the id as a ushort, and
    /// TriggerControl is the only request that carries more, a control byte.
    /// </summary>
    public enum Request : ushort
    {
        TriggerControl = 1,
        CutsceneFinished = 2,
        MessageBoxOk = 3,
        PlayerIsLookingAtTrigger = 4,
        Skip = 5,
        Abandon = 6,
        Continue = 7,
        Decline = 8
    }

    /// <summary>
    /// Server-to-client ids, numbered on from the requests; ParseMessage casts any incoming type to
    /// this enum, so a value outside 9 to 15 reaches the default branch and is only logged.
    /// </summary>
    public enum Reply : ushort
    {
        HighlightControl = 9,
        MissionObjective = 10,
        MissionLogClose = 11,
        LookAtTrigger = 12,
        PictureMessage = 13,
        PlayCutscene = 14,
        // The offer to continue the mission for its price, answered by Continue or Decline.
        ContinueOffer = 15
    }

    // Weapon and ability slots are sent as their Action value (GUISmallPaperdoll casts it).
    public enum ControlType : byte
    {
        Turn = 1,
        Strafe = 2,
        Roll = 3,
        Camera = 4,
        SystemMap = 5,
        /// <summary>
        /// These two take the Action enum's values cast to byte, so if one of those values fell in
        /// 1 to 5, two names here would stand for the same wire value.
        /// </summary>
        TargetEnemy = (byte)Action.NearestEnemy,
        TargetAlly = (byte)Action.NearestFriendly
    }

    public StoryProtocol() : base(ProtocolID.Story) { }

    /// <summary>
    /// The as cast gives null if the manager holds something under the Story id that is not a
    /// StoryProtocol.
    /// </summary>
    public static StoryProtocol GetProtocol()
    {
        return Game.GetProtocolManager().GetProtocol(ProtocolID.Story) as StoryProtocol;
    }

    /// <summary>
    /// Writes the request id, then the control as a single byte.
    /// </summary>
    public void TriggerControl(ControlType control)
    {
        BgoProtocolWriter bw = NewMessage();
        bw.Write((ushort)Request.TriggerControl);
        bw.Write((byte)control);
        SendMessage(bw);
    }

    public void CutsceneFinished()
    {
        SendRequest(Request.CutsceneFinished);
    }

    public void MessageBoxOk()
    {
        SendRequest(Request.MessageBoxOk);
    }

    public void PlayerIsLookingAtTrigger()
    {
        SendRequest(Request.PlayerIsLookingAtTrigger);
    }

    public void Skip()
    {
        SendRequest(Request.Skip);
    }

    public void Abandon()
    {
        SendRequest(Request.Abandon);
    }

    public void Continue()
    {
        SendRequest(Request.Continue);
    }

    public void Decline()
    {
        SendRequest(Request.Decline);
    }

    /// <summary>
    /// Shared by every request without a payload: the message is just the ushort request id.
    /// </summary>
    private void SendRequest(Request request)
    {
        BgoProtocolWriter bw = NewMessage();
        bw.Write((ushort)request);
        SendMessage(bw);
    }

    /// <summary>
    /// Each case reads its fields in the order the server writes them; PictureMessage, for one,
    /// reads the OK flag, the text, the advice and then the GUI card GUID, and reordering these
    /// reads would misread the rest.
    /// </summary>
    public override void ParseMessage(ushort msgType, BgoProtocolReader br)
    {
        Reply reply = (Reply)msgType;
        DebugAddMsg(reply);
        switch (reply)
        {
            case Reply.HighlightControl:
                // C# evaluates arguments left to right, so the control byte is read before the
                // on/off flag, matching the wire order.
                HighlightControl((ControlType)br.ReadByte(), br.ReadBoolean());
                break;
            case Reply.MissionObjective:
                FacadeFactory.GetInstance().SendMessage(Message.StoryMissionLogAddObjective, br.ReadString());
                break;
            case Reply.MissionLogClose:
                FacadeFactory.GetInstance().SendMessage(Message.StoryMissionLogDestroyWindow);
                break;
            case Reply.LookAtTrigger:
                // The object id is looked up in the current level's registry and the checker is
                // created without being stored here.
                new StoryLookAtChecker(SpaceLevel.GetLevel().GetObjectRegistry().Get(br.ReadUInt32()));
                break;
            case Reply.PictureMessage:
            {
                bool showOk = br.ReadBoolean();
                string text = br.ReadString();
                string advice = br.ReadString();
                GUICard card = (GUICard)Game.Catalogue.FetchCard(br.ReadGUID(), CardView.GUI);
                Game.GUIManager.Find<MessageBoxManager>().ShowPictureNotify(showOk, text, advice, card);
                break;
            }
            case Reply.PlayCutscene:
            {
                CutsceneId cutscene = (CutsceneId)br.ReadUInt16();
                SpaceObject target = SpaceLevel.GetLevel().GetObjectRegistry().Get(br.ReadUInt32());
                // The middle argument is passed as null; only the cutscene id and the target
                // looked up from the registry go with the request.
                FacadeFactory.GetInstance().SendMessage(Message.CutscenePlayRequest, new CutscenePlayRequestData(cutscene, null, target));
                break;
            }
            case Reply.ContinueOffer:
                // The offer goes through the level's PlayerDied handling, with the price read as a
                // Price description.
                SpaceLevel.GetLevel().PlayerDied(br.ReadDesc<Price>());
                break;
            default:
                DebugUtility.LogError("Unknown MessageType in Story protocol: " + reply);
                break;
        }
    }

    // Blinks the control in the HUD; while on, the ship controls report its use back.
    private void HighlightControl(ControlType control, bool on)
    {
        SpaceLevel level = SpaceLevel.GetLevel();
        // Each receiver is null-checked on its own, so a missing level, ship controls, paperdoll
        // or dradis only skips that one step and the others still change.
        if (level != null && level.ShipControls != null)
        {
            level.ShipControls.HighlightControl = on;
        }
        GUISmallPaperdoll paperdoll = Game.GUIManager.Find<GUISmallPaperdoll>();
        if (paperdoll != null)
        {
            paperdoll.SetBlink(control, on);
        }
        DradisHud dradis = Game.GUIManager.Find<DradisHud>();
        if (dradis != null)
        {
            dradis.SetBlink(control, on);
        }
    }
}
