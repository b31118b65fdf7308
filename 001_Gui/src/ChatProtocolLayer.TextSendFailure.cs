using System;
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Text message could not be sent because either you are banned, kicked, there is a communication error, or chat flooding
/// </summary>
class ChatTextSendFailure : ChatProtocolParser
{
	/// <summary>
	/// Each known failure code maps to its own type; unknown codes return false.
	/// </summary>
	static Dictionary<string, int> messageIdTable = new Dictionary<string, int>()
	{
		{"cd", (int)ChatProtocolParserType.TextFailureBan},
		{"ce", (int)ChatProtocolParserType.TextFailureKick},
		{"cu", (int)ChatProtocolParserType.TextFailureCannotWhisperSelf},
		{"da", (int)ChatProtocolParserType.TextFailureFlood},
		{"ct", (int)ChatProtocolParserType.TextFailureUserNotExists},
	};
	
	
	public ChatTextSendFailure()
	{
	}

	public override bool TryParse(string textMessage)
	{
		string[] messageArray = textMessage.Split ('#');
		
		if (messageArray.Length != 2)
		{
			return false;
		}

		var messageCode = messageArray[0];

		if(messageIdTable.ContainsKey(messageCode))
		{
			type = (ChatProtocolParserType)messageIdTable [messageCode];
		}
		else
		{
			return false;
		}

		return true;
	}
}
