/*
 * Maps a bare login-failure code to its parser type through a lookup table, because the message
 * carries nothing but the code.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Login failed for reasons determined by a message ID
/// </summary>
class ChatLoginFailure : ChatProtocolParser
{
	static Dictionary<string, int> messageIdTable = new Dictionary<string, int>()
	{
		{"ey", (int)ChatProtocolParserType.LoginFailureBanIp},
		{"bw", (int)ChatProtocolParserType.LoginFailureWrongChatVersion},
		{"ex", (int)ChatProtocolParserType.LoginFailureAuthenticationFail},
	};
	
	public ChatLoginFailure()
	{
	}

	public override bool TryParse(string textMessage)
	{
		string[] messageArray = textMessage.Split ('#');
		
		// A single closing '#', as in "ex#", gives two parts, while any text after it or a second
		// '#' makes the parse fail.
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
