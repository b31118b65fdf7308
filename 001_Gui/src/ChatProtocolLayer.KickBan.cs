/*
 * Parses kick ("as") and ban ("at") notices along with their reason, choosing the type while
 * parsing because the constructor leaves it unset.
 */
using System;
using UnityEngine;

/// <summary>
/// You were kicked or banned
/// </summary>
class ChatKickBan : ChatProtocolParser
{
	public string reason = string.Empty;
	
	public ChatKickBan()
	{
	}

	public override bool TryParse(string textMessage)
	{
		string[] data = textMessage.Split('%', '@', '#');
		
		// A reason that contains '%', '@' or '#' adds parts and fails this check.
		if (data.Length != 3)
		{
			return false;
		}
		
		if (data[0] == "at")
		{
			type = ChatProtocolParserType.BannUserWithReason;
		}
		else if (data[0] == "as")
		{
			type = ChatProtocolParserType.KickUserWithReason;
		}
		else
		{
			return false;
		}

		reason = data[1];
		
		return true;
	}
}
