using System;
using System.Collections.Generic;

/// <summary>
/// A room of a station: the characters standing in it and its music.
/// </summary>
public class RoomCard : Card
{
    public List<RoomNPC> NPCs = new List<RoomNPC>();
    public string music = string.Empty;

    public RoomCard(UInt32 cardGUID) : base(cardGUID)
    {
    }

    // Wire order: music, NPCs.
    public override void Read(BgoProtocolReader r)
    {
        music = r.ReadString();
        NPCs = r.ReadDescList<RoomNPC>();
    }
}
