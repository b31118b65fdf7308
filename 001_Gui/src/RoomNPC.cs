// A character standing in a room: the name of its object under the room's "NPCs" root and the
// card with its name and description.
public class RoomNPC : IProtocolRead
{
    public string NPC { get; private set; }

    public GUICard NPCGUICard { get; private set; }

    public void Read(BgoProtocolReader r)
    {
        NPC = r.ReadString();
        NPCGUICard = (GUICard)Game.Catalogue.FetchCard(r.ReadGUID(), CardView.GUI);
    }
}
