/*
 * Parses the "fq" reply for a room we created into the room's numeric id and its name.
 */
using System;
using UnityEngine;

/// <summary>
/// We created and joined our room.
/// </summary>
class ChatDynamicRoomCreated : ChatProtocolParser
{
	public int roomID;
	public string roomName;
	
	public ChatDynamicRoomCreated()
	{
		type = ChatProtocolParserType.DynamicRoomCreateOk;
	}

	public override bool TryParse(string textMessage)
	{
		string[] data = textMessage.Split('%', '@', '#');
		
		// The trailing '#' produces an empty fifth part, and data[3] is never read.
		if (data.Length != 5)
		{
			return false;
		}

		if (data[0] != "fq")
		{
			return false;
		}
		
		if (!int.TryParse(data[1], out roomID))
		{
			return false;
		}

		roomName = data[2];
		
		return true;
	}
}
