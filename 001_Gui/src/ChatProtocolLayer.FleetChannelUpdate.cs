using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Local/global room info for the current faction
/// </summary>
class ChatFleetChannelUpdate : ChatProtocolParser
{
	public Room Local;
	public Room Global;

    public ChatFleetChannelUpdate()
    {
        type = ChatProtocolParserType.FleetChannelUpdate;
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

    /// <summary>
    /// Sample of the expected input, kept for reference only.
    /// </summary>
    static readonly string impliedFormat = "by%2499|Fleet-Cylon|0|2|0|0|1}2504|Fleet-Colonial|0|1|0|0|0}2505|Fleet-Cylon|0|2|0|0|0#";

    public override bool TryParse(string textMessage)
    {
        textMessage = textMessage.ToLower();
        // '#' is a separator here, so the message ends in an empty piece, which is dropped below.
        var result = new List<string>(textMessage.Split('%', '|', '}', '#'));

        if (result[0] != "by")
        {
            return false;
        }

        result.RemoveAt(0); // remove the message id
        result.RemoveAt(result.Count - 1); // remove last #

        var rooms = new List<Room>();

        Room parsedRoom;
        int numChunksForRoom = 0;
        while (ReadRoom(result, out parsedRoom, out numChunksForRoom))
        {
            rooms.Add(parsedRoom);
            result.RemoveRange(0, numChunksForRoom);
        }

		rooms.ForEach (room =>{
            // Only fleet rooms of the player's own faction are renamed, so another faction's rooms
            // keep their raw names and are never matched below.
            if(room.name.Contains("fleet") && room.name.Contains(Game.Me.Faction.ToString().ToLower())){   //Makes it so it doesn't conflict between factions' local & global
                room.name = "fleet" + (room.global?"Global":"Local");
            }
        });

        Local = rooms.Find(match => match.name == "fleetLocal");
        Global = rooms.Find(match => match.name == "fleetGlobal");

        // Seven-piece groups must use up the list exactly; any remainder fails the parse.
        return result.Count == 0; // if everything is ok, all chunks should have been consumed
    }

    bool ReadRoom(List<string> input, out Room room, out int numChunks)
    {
        room = new Room();

        numChunks = 0; // Readout how many items were pulled from the list, same as doing something with two iterators

        // Each room is seven pieces: id, name, four further fields and the global flag as the last
        // one.
        if (input.Count < 7)
        {
            return false;
        }

        if (!int.TryParse(input[0], out room.id))
        {
            return false;
        }

        room.name = input[1];

        if (!Console.ParseBool(input[6], out room.global))
        {
            return false;
        }

        numChunks = 7;
		 
		return true;
    }
}
