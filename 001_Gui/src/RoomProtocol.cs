/*
 * Sends room actions (talking to an NPC, entering, quitting) to the server, and starts the dialog
 * in the current room level when the text arrives.
 */
using UnityEngine;

public class RoomProtocol : BgoProtocol {

    public RoomProtocol() : base(ProtocolID.Room) { } // Base constructor

    public enum Reply : ushort {
        Talk = 1,
        NpcMarks = 3
    }

    public enum Request : ushort {
        Talk = 0,
        NpcMarks = 2,
        EnterDoor = 4,
        Quit = 5,
        Enter = 6
    }

    public static RoomProtocol GetProtocol() {
        // A direct cast, so it throws InvalidCastException when the registered protocol has
        // another type, instead of returning null.
        return (RoomProtocol)Game.GetProtocolManager().GetProtocol(ProtocolID.Room);
    }

    public void Talk(string NPC) {
        BgoProtocolWriter bw = NewMessage();
        bw.Write((ushort)(Request.Talk));
        // The NPC string follows the ushort request id.
        bw.Write(NPC);
        SendMessage(bw);
    }

    public void Quit() {
        BgoProtocolWriter bw = NewMessage();

        bw.Write((ushort)(Request.Quit));

        SendMessage(bw);
    }

    public void Enter() {
        BgoProtocolWriter bw = NewMessage();

        bw.Write((ushort)Request.Enter);

        SendMessage(bw);
    }

    // Parse incomming messages
    public override void ParseMessage(ushort msgType, BgoProtocolReader br) {
        Reply rpl = (Reply)msgType;
        DebugAddMsg(rpl);

        switch (rpl) {
            case Reply.Talk:
                string content = br.ReadString();
                // With no room level loaded, the dialog text is read and dropped. With one, the
                // dialog starts and every open reward toast is hidden and removed.
                if (RoomLevel.GetLevel() != null) {
                    RoomLevel.GetLevel().ReceiveStartDialog(content);
                    foreach (GuiRewardToast guiRewardToast in Game.GUIManager.FindAll<GuiRewardToast>()) {
                        guiRewardToast.IsRendered = false;
                        Game.GUIManager.RemovePanel(guiRewardToast);
                    }
                }
                break;
            case Reply.NpcMarks:
                Debug.LogError("ToDo: remove here");
                break;
            default:
                DebugUtility.LogError("Unknown MessageType in Hub protocol: " + rpl);
                break;
        }

    }
}
