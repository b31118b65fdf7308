using System;
using UnityEngine;

/// <summary>
/// Received when you've sent a message to a particular user
/// </summary>
class ChatTextYouWhispered : ChatProtocolParser
{
	public string text;
	public string receiverName;
	
	public ChatTextYouWhispered()
	{
		type = ChatProtocolParserType.TextYouWhisper;
	}
	
	public override bool TryParse(string textMessage)
	{
		// Four pieces are "cw", receiver, text and the empty piece after the closing '#'.
		string[] data = textMessage.Split('%', '@', '#');
		
		if (data.Length != 4)
		{
			return false;
		}
		
		if (data[0] != "cw")
		{
			return false;
		}		

		receiverName = data[1];
		text = data[2];
		
		return true;
	}
}
