using System;
using UnityEngine;

/// <summary>
/// Received when you've received a private message, i.e. whisper, from another user.
/// </summary>
class ChatTextWhisperedToYou : ChatProtocolParser
{
	public string text;
	public string userName;
	
	public ChatTextWhisperedToYou()
	{
		type = ChatProtocolParserType.TextWhisperToYou;
	}

	public override bool TryParse(string textMessage)
	{
		// A text containing '%', '@' or '#' changes the piece count, so such a message fails to
		// parse here.
		string[] data = textMessage.Split('%', '@', '#');
		
		if (data.Length != 4)
		{
			return false;
		}

		if (data[0] != "cv")
		{
			return false;
		}
		
		userName = data[1];
		text = data[2];
		
		return true;
	}
}

/// <summary>
/// Received when you've received a private message, i.e. whisper, from another user. This version also contains the identifier of the room to which the message is associated.
/// </summary>
class ChatTextWhisperedToYouEx : ChatTextWhisperedToYou
{
	public uint roomId;
	
	public ChatTextWhisperedToYouEx()
	{}
	
	/// <summary>
	/// Same "cv" code as the base class but one extra field, so the piece count alone decides which
	/// of the two parsers accepts a message.
	/// </summary>
	public override bool TryParse(string textMessage)
	{
		string[] data = textMessage.Split('%', '@', '#');
		
		if (data.Length != 5)
		{
			return false;
		}
		
		if (data[0] != "cv")
		{
			return false;
		}
		
		userName = data[1];
		text = data[2];
		
		// A bad room id is only logged; the whisper is still accepted and roomId stays 0.
		if (!uint.TryParse(data[3], out roomId))
		{
			Log.Add("Invalid roomId received:",data[3]);
		}
		
		return true;
	}	
}
