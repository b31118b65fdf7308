using System;
using UnityEngine;

/// <summary>
/// Received when another user has said something in the given room.
/// </summary>
class ChatTextMessage : ChatProtocolParser
{
	public string text;
	public string userName;
	public int roomId;

	public ChatTextMessage()
	{
		type = ChatProtocolParserType.Text;
	}

	public override bool TryParse(string textMessage)
	{
		string[] data = textMessage.Split ('%', '@', '#');

		if (data.Length != 5)
		{
			return false;
		}

		// Shares the "a" code with the clan-tagged parser; the five-versus-six piece count tells
		// them apart.
		if (data[0] != "a")
		{
			return false;
		}

		if (!int.TryParse(data[1], out roomId))
		{
			return false;
		}

        userName = data[2];
		text = data[3];

		return true;
	}
}

/// <summary>
/// Received when a player with moderator privileges has said something in the given room
/// </summary>
class ChatTextMessageModerator : ChatProtocolParser
{
	public string text;
	public string userName;
	public int roomId;
	public int moderatorLevel;

	public ChatTextMessageModerator()
	{
		type = ChatProtocolParserType.TextFromModerator;
	}

	public override bool TryParse(string textMessage)
	{
		string[] data = textMessage.Split ('%', '@', '#');

		if (data.Length != 6)
		{
			return false;
		}

		if (data[0] != "j")
		{
			return false;
		}

		if (!int.TryParse(data[1], out roomId))
		{
			return false;
		}

        userName = data[2];
		text = data[3];
		
		// Unlike the whisper room id, a bad moderator level rejects the whole message.
		if(!int.TryParse(data[4], out moderatorLevel))
		{
			return false;
		}

		return true;
	}
}


/// <summary>
/// Received when a player with a clantag has sent a message to the given room.
/// </summary>
class ChatTextMessageClanTag : ChatProtocolParser
{
	public string text;
	public string userName;
	public int roomId;
	public string clanTag;

	public ChatTextMessageClanTag()
	{
		type = ChatProtocolParserType.TextClanTagged;
	}

	public override bool TryParse(string textMessage)
	{
		string[] data = textMessage.Split ('%', '@', '#');

		if (data.Length != 6)
		{
			return false;
		}

		// Six pieces with code "a" means the extra field before '#' is the clan tag.
		if (data[0] != "a")
		{
			return false;
		}

		if (!int.TryParse(data[1], out roomId))
		{
			return false;
		}
		
        userName = data[2];
		text = data[3];
		clanTag = data[4];
		
		return true;
	}
}
