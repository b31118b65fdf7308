using System;
using UnityEngine;

/// <summary>
/// Room that was created by you or other player was closed.
/// </summary>
class ChatDynamicRoomClosed : ChatProtocolParser
{
	public int roomID;

	public ChatDynamicRoomClosed()
	{
		type = ChatProtocolParserType.DynamicRoomClosed;
	}

	public override bool TryParse(string textMessage)
	{
		// Only '%' and '#' split here, so "fr%id#" gives three pieces.
		string[] data = textMessage.Split('%', '#');
		
		if (data.Length != 3)
		{
			return false;
		}

		if (data[0] != "fr")
		{
			return false;
		}
		
		if (!int.TryParse(data[1], out roomID))
		{
			return false;
		}

		return true;
	}
}
