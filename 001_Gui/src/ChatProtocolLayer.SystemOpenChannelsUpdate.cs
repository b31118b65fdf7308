/*
 * Parses the "fz" room list into the system and open rooms, each local or global. TryParse
 * lowercases and splits the text, then lets ReadRoom consume six chunks per room until it fails.
 * It renames matching rooms to fixed keys and looks up each field by its key.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

class ChatSystemOpenChannelsUpdate : ChatProtocolParser
{
    public Room SystemLocal;
    public Room SystemGlobal;
    public Room OpenLocal;
    public Room OpenGlobal;

    public ChatSystemOpenChannelsUpdate()
    {
        type = ChatProtocolParserType.SystemOpenChannelsUpdate;
    }

    public class Room
    {
        public int id;
        public string name = string.Empty;
        public bool global;

        public override string ToString()
        {
            return string.Format("{0}, id:{1}, global:{2}", name, id, global);
        }
    }

    static readonly string impliedFormat = "fz%-1|2359|System-Colonial|0}0|1}-1|2599|Open Channel|0}0}1}#";

    public override bool TryParse(string textMessage)
    {
        textMessage = textMessage.ToLower();
        // '#' is not a separator, so the final chunk is "#" and is removed below, which leaves the
        // sample with twelve chunks, or two rooms of six.
        var result = new List<string>(textMessage.Split('%', '|', '}'));

        if (result[0] != "fz")
        {
            return false;
        }

        result.RemoveAt(0); // remove the message id
        result.RemoveAt(result.Count - 1); // remove # at the end

        var rooms = new List<Room>();

        Room parsedRoom;
        int numChunksForRoom = 0;
        while (ReadRoom(result, out parsedRoom, out numChunksForRoom))
        {
            rooms.Add(parsedRoom);
            result.RemoveRange(0, numChunksForRoom);
        }

        // Names are lowercase at this point, so the sample's "system-colonial" matches "system"
        // and becomes "systemGlobal" or "systemLocal" by its flag, and "system" is tested before
        // "open".
        rooms.ForEach(room =>
        {
            // This will rename system-global, system-local, open-global, and open-local, to systemGlobal etc, since camel casing is required
            if (room.name.Contains("system"))
            {
                room.name = "system" + (room.global ? "Global" : "Local");
            }
            else if (room.name.Contains("open"))
            {
                room.name = "open" + (room.global ? "Global" : "Local");
            }
        });

        // Find returns the first room with that name, or null when no room got it.
        SystemLocal = rooms.Find(match => match.name == "systemLocal");
        SystemGlobal = rooms.Find(match => match.name == "systemGlobal");
        OpenLocal = rooms.Find(match => match.name == "openLocal");
        OpenGlobal = rooms.Find(match => match.name == "openGlobal");

        // Leftover chunks mean the parse failed, although the fields above are already set.
        return result.Count == 0; // if everything is ok, all chunks should have been consumed
    }

    bool ReadRoom(List<string> input, out Room room, out int numChunks)
    {
        room = new Room();

        numChunks = 0; // Readout how many items were pulled from the list, same as doing something with two iterators

        // Chunks 0, 3 and 4 of each room are not read, and returning false with numChunks at 0
        // ends the caller's loop.
        if (input.Count < 6)
        {
            return false;
        }
        if (!int.TryParse(input[1], out room.id))
        {
            return false;
        }

        room.name = input[2];

        if (!Console.ParseBool(input[5], out room.global))
        {
            return false;
        }

        numChunks = 6;
        return true;
    }
}
