/*
 * Parses the "db" ban notice into four date and time strings kept as received, a ban length in
 * minutes and a permanent-ban flag.
 */
using System;
using UnityEngine;

/// <summary>
/// Login failed because the user is banned
/// </summary>
class ChatLoginFailureBanLogin : ChatProtocolParser
{
	public string beginDate;
	public string endDate;
	public string beginTime;
	public string endTime;
	public int periodInMinutes;
	public bool isPermanentBan;

	public ChatLoginFailureBanLogin()
	{
		type = ChatProtocolParserType.LoginFailureBanLogin;
	}
	
	public override bool TryParse(string textMessage)
	{
		string[] data = textMessage.Split('%', '@', '#');
		
		// This is seven fields plus the empty part that follows the closing '#'.
		if (data.Length != 8)
		{
			return false;
		}
		
		if (data[0] != "db")
		{
			return false;
		}
		
		beginDate = data[1];
		endDate = data[2];
		beginTime = data[3];
		endTime = data[4];

        // If parsing fails here, the four strings above have already been overwritten.
        if (!int.TryParse(data[5], out periodInMinutes))
        {
		    return false;
		}
		
		int permanentBanState = -1;
		
        if (!int.TryParse(data[6], out permanentBanState))
        {
		    return false;
		}
		
		// Only a value of exactly 1 marks a permanent ban, so 0 or 2 both give false.
		isPermanentBan = permanentBanState == 1;
		
		return true;
	}
}
