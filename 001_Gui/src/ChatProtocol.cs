/*
 * Connects to a chat server over TCP, logs in, and exchanges text lines whose fields are split by
 * single-character separators. Initialize must run once before Update, because it sets the message
 * terminator and fills the parser list. Update is polled and cuts incoming bytes into messages at
 * each '#'. Each message goes to the first parser that accepts it, and OnMessage acts on the
 * result. That handling keeps the `id` map of channels to server room ids current, and the send
 * methods consult it. Outgoing text has separator characters replaced by their names; incoming
 * text is decoded back the same way.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Net;
using System.Collections;
using System.Net.Sockets;
using System.IO;
using System.Text;
using Gui;


public class ChatProtocol
{
    /// <summary>
    /// When true, sent and received lines are written to Log; a login request is logged as a
    /// placeholder instead of its contents.
    /// </summary>
    public bool IsDebug = false;

    /// <summary>
    /// Null before Connect and after Disconnect; IsConnected checks for null before reading
    /// Connected.
    /// </summary>
    private Socket s;

    /// <summary>
    /// Byte value of '#', set in Initialize; Update ends each incoming message at this byte.
    /// </summary>
    private byte eofMsgCode;

    /// <summary>
    /// Received bytes not yet cut into messages. Connect creates it and Disconnect sets it to null;
    /// Update only touches it while IsConnected is true.
    /// </summary>
    private List<byte> buffer;

    private bool initialized = false;

    /// <summary>
    /// Checked in the order added, so a line that more than one parser would accept goes to the
    /// earliest one.
    /// </summary>
    private List<ChatProtocolParser> parsers = new List<ChatProtocolParser>();

    /// <summary>
    /// Channel to server room id; a channel missing here cannot be sent to. Channel updates,
    /// dynamic room creation and closing all change it.
    /// </summary>
    private Dictionary<Chat.ChannelName, int> id = new Dictionary<Chat.ChannelName, int>();

    /// <summary>
    /// Maps a name to the separator character it stands for; EncodeText and DecodeText swap between
    /// the two forms.
    /// </summary>
    private Dictionary<string, string> separators = new Dictionary<string, string>();

    /// <summary>
    /// Sender of the latest incoming whisper from a user who is not ignored.
    /// </summary>
    public string lastUserWhispered = string.Empty;

    public ChatProtocol()
    {
    }

	/// <summary>
	/// Static, so the greeting appears once per process, even across reconnects or new instances.
	/// </summary>
	private static bool showWelcomeMessage = true;

    /// <summary>
    /// Repeated calls return at once, so parsers and separators are not added twice; a second Add
    /// of a separator key would throw.
    /// </summary>
    public void Initialize()
    {
        if (initialized)
        {
            return;
        }
        System.Text.Encoding utf8 = Encoding.UTF8;
        // '#' encodes to a single byte in UTF-8, and that byte value never occurs inside a
        // multi-byte sequence, so a byte-level scan for it splits only at real terminators.
        byte[] bytes = utf8.GetBytes("#");
        eofMsgCode = bytes[0];
        parsers.Add(new ChatLoggedIn());
        parsers.Add(new ChatLoginFailureBanLogin());
        parsers.Add(new ChatLoginFailure());
        parsers.Add(new ChatTextYouWhispered());
        parsers.Add(new ChatTextWhisperedToYou());
        parsers.Add(new ChatTextWhisperedToYouEx());
        parsers.Add(new ChatTextMessage());
        parsers.Add(new ChatTextMessageModerator());
        parsers.Add(new ChatTextMessageClanTag());
        parsers.Add(new ChatTextSendFailure());
        parsers.Add(new ChatFleetChannelUpdate());
        parsers.Add(new ChatSystemOpenChannelsUpdate());
        parsers.Add(new ChatDynamicRoomCreated());
        parsers.Add(new ChatDynamicRoomClosed());
        parsers.Add(new ChatKickBan());
        // Keys are the text written in place of each character when encoding, for example "@"
        // becomes "PARAM_SEPERATOR".
        separators.Add("MSG_SEPERATOR", "%");
        separators.Add("PARAM_SEPERATOR", "@");
        separators.Add("ATRIBUTE_SEPERATOR", "|");
        separators.Add("OBJECT_SEPERATOR", "}");
        separators.Add("LINE_SEPERATOR", "#");
        initialized = true;
    }

    public bool IsConnected
    {
        get
        {
            if ((s != null) && s.Connected)
            {
                return true;
            }
            return false;
        }
    }

    /// <summary>
    /// Starts with an empty receive buffer. Any exception from parsing the address, connecting or
    /// logging in is reported in chat and logged, not rethrown.
    /// </summary>
    public void Connect(string userName, uint userId)
    {
        buffer = new List<byte>();
        try
        {
            if (IsDebug)
            {
                Log.Add("chat protocol: trying to establish connection to a server...");
            }
            s = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
            if (IsDebug)
            {
                Log.Add("Chat url: " + Game.Me.ChatserverUrl);
            }
            // Parse accepts only a literal IP address; a host name throws and is reported by the
            // catch below. A port may follow the address after a colon; 9338 otherwise.
            string[] address = Game.Me.ChatserverUrl.Split(':');
            IPAddress ipAddress = IPAddress.Parse(address[0]);
            s.Connect(ipAddress, address.Length > 1 ? int.Parse(address[1]) : 9338);
            // Even if this reports failure, the login step below still runs; SendString then
            // returns without sending because IsConnected is false.
            if (!s.Connected)
            {
                Game.ChatStorage.Danger(BsgoLocalization.Get("%$bgo.chat.message_protocol_connection_failure%"));
            }
            // Without a project id and a session id other than "-1", the socket stays open with no
            // login, so no room list is requested and `id` stays empty.
            if ((Game.Me.ChatProjectID != 0) && (Game.Me.ChatSessionId != "-1"))
            {
                SendLoginRequest(userName, userId);
            }
        }
        catch (Exception exception)
        {
            Game.ChatStorage.Danger(BsgoLocalization.Get("%$bgo.chat.message_protocol_connection_failure%"));
            Game.ChatStorage.Danger("Exception happened: " + exception.Message);
            Debug.LogError("Exception happened: " + exception.Message);
        }
    }

    /// <summary>
    /// The channel map and parsers are kept, so stale room ids stay in `id` until new updates
    /// replace them.
    /// </summary>
    public void Disconnect()
    {
        if (s != null)
        {
            s.Close();
        }
        s = null;
        buffer = null;
    }

    /// <summary>
    /// Fields are joined by '@'. Any '@' inside the session id is written as "PARAM_SEPERATOR", so
    /// it cannot split the field. Faction is 1 for Colonial and 2 for any other faction.
    /// </summary>
    public void SendLoginRequest(string userName, uint userId)
    {
        int faction = Game.Me.Faction == Faction.Colonial ? 1 : 2;
        var sessionPasswordConverted = Game.Me.ChatSessionId.Replace("@", "PARAM_SEPERATOR");
        SendString("bu%-1%" + userName + "@" + userId.ToString() + "@" + sessionPasswordConverted + "@" + Game.Me.ChatProjectID + "@" +
                   Game.ChatLanguage + "@noclan@2.3.0@0@" + faction.ToString() + "@1");
    }

    /// <summary>
    /// Sent after a successful login, as the request for the room list.
    /// </summary>
    private void SendGetRoomList()
    {
        SendString("bx%-1");
    }

    /// <summary>
    /// A channel with no known room is only logged, and nothing is sent.
    /// </summary>
    private void SendJoinRoom(Chat.ChannelName channel)
    {
        if (id.ContainsKey(channel))
        {
            int roomId = id[channel];
            SendString("bz%-1%" + roomId.ToString() + "@");
        }
        else
        {
            Log.Info("Room: " + channel.ToString() + ", not exists");
        }
    }

    /// <summary>
    /// Checks run in order: connection, known room for the channel, then the radio consumable for
    /// the two fleet channels. Each failure posts its own chat notice and returns.
    /// </summary>
    public void SendText(string text, Chat.ChannelName channel)
    {
        if (!IsConnected)
        {
            Game.ChatStorage.Danger(BsgoLocalization.Get("%$bgo.chat.message_protocol_unavailable%", channel));
            return;
        }
        if (!id.ContainsKey(channel))
        {
            if (channel == Chat.ChannelName.Squadron)
            {
                Game.ChatStorage.SystemSaysSquadron(BsgoLocalization.Get("%$bgo.etc.have_no_party%"));
            }
            else if (channel == Chat.ChannelName.Wing)
            {
                Game.ChatStorage.SystemSaysWing(BsgoLocalization.Get("%$bgo.etc.have_no_wing%"));
            }
            else if (channel == Chat.ChannelName.Officer)
            {
                Game.ChatStorage.SystemSaysWing(BsgoLocalization.Get("%$bgo.etc.have_no_officer%"));
            }
            else
            {
                Game.ChatStorage.SystemSays(BsgoLocalization.Get("%$bgo.etc.room_is_unavailable%", channel.Name));
            }
            return;
        }
        
        if (channel == Chat.ChannelName.FleetLocal || channel == Chat.ChannelName.FleetGlobal)
        {
            if (!Game.Me.Hold.HaveConsumableToActivate("consumable_radio"))
            {
                if (!id.ContainsKey(channel))
                {
                    Log.Add("Fleet channel not found, this signals about protocol error");
                    Game.ChatStorage.Danger(BsgoLocalization.Get("%$bgo.etc.room_is_unavailable%", channel));
                }
                OnFleetMessageSendFailed();
                return;
            }
        }
        
        // The channel is already known to be in `id`, so this finds its room and sends once, as
        // "a%<room>%<encoded text>@"; for room 12 and "hi@all" that is
        // "a%12%hiPARAM_SEPERATORall@".
        foreach (Chat.ChannelName item in id.Keys)
        {
            if (item == channel)
            {
                int roomId = id[item];
                SendString("a%" + roomId.ToString() + "%" + EncodeText(text) + "@");
                return;
            }
        }
    }
	
	public void OnFleetMessageSendFailed()
	{
        Game.ChatStorage.Ouch(BsgoLocalization.Get("%$bgo.etc.you_lack_the_radio_transmission%"));
	}

    /// <summary>
    /// No connection check here; when disconnected, SendString drops the line silently. The whisper
    /// travels through the given channel's room as a "/w &lt;name&gt; &lt;text&gt;" command.
    /// </summary>
    public void SendTextWhisper(string userName, string text, Chat.ChannelName channel)
    {
        foreach (Chat.ChannelName item in id.Keys)
        {
            if (item == channel)
            {
                int roomId = id[item];
                SendString("a%" + roomId.ToString() + "%/w " + userName + " " + EncodeText(text) + "@");
                return;
            }
        }
        // Reached only when the given channel has no room id.
        Log.Add("there are no channels available, this is serious protocol error");
        Game.ChatStorage.SystemSays(BsgoLocalization.Get("%$bgo.etc.cannot_whisper%"));
    }

    /// <summary>
    /// Replaces every separator character with its name, for example "50% off" becomes
    /// "50MSG_SEPERATOR off", so user text cannot split protocol fields.
    /// </summary>
    private string EncodeText(string text)
    {
        string encodedText = text;
        foreach (KeyValuePair<string, string> item in (separators as IEnumerable<KeyValuePair<string, string>>))
        {
            encodedText = encodedText.Replace(item.Value, item.Key);
        }
        return encodedText;
    }

    /// <summary>
    /// Reverses EncodeText by replacing each separator name with its character before text is
    /// shown.
    /// </summary>
    private string DecodeText(string text)
    {
        string decodedText = text;
        foreach (KeyValuePair<string, string> item in (separators as IEnumerable<KeyValuePair<string, string>>))
        {
            decodedText = decodedText.Replace(item.Key, item.Value);
        }
        return decodedText;
    }

    /// <summary>
    /// Each line is terminated with '\n' and sent as UTF-8. A short send is only logged and the
    /// rest is not resent; exceptions are logged and swallowed.
    /// </summary>
    private void SendString(string str)
    {
        if (!IsConnected)
        {
            return;
        }
        try
        {
            if (IsDebug)
            {
                Log.Add("Chat proto, sends:" + (str.StartsWith("bu%") ? "bu%<login request>" : str));
            }
            str += '\n';
            byte[] buf = Encoding.UTF8.GetBytes(str);
            int sent = s.Send(buf);
            if (sent != buf.Length)
            {
                Log.Add("bytes send to server is less, than length of buffer");
            }
        }
        catch (Exception exception)
        {
            Log.Add("Exception happened:" + exception.Message);
        }
    }

    /// <summary>
    /// Reads only the bytes already reported as available, then extracts every complete message
    /// from the buffer. A partial message without '#' waits for a later call.
    /// </summary>
    public void Update()
    {
        if (!IsConnected)
        {
            return;
        }
        int count = s.Available;
        if (count > 0)
        {
            byte[] data = new byte[count];
            int recvFromSocket = s.Receive(data, count, SocketFlags.None);
            for (int i = 0; i < recvFromSocket; i++)
            {
                // Zero bytes are dropped before framing.
                if (data[i] != 0)
                {
                    buffer.Add(data[i]);
                }
            }
            int index;
            do
            {
                index = -1;
                for (int i = 0; i < buffer.Count; i++)
                {
                    if (buffer[i] == eofMsgCode)
                    {
                        index = i;
                        // The copied message includes the terminating '#'; for buffer "bv%5%#bx"
                        // the message is "bv%5%#" and "bx" stays buffered.
                        byte[] msg = new byte[index + 1];
                        buffer.CopyTo(0, msg, 0, index + 1);
                        buffer.RemoveRange(0, index + 1);
                        string msgString = Encoding.UTF8.GetString(msg);
                        if (IsDebug)
                        {
                            Log.Add("ChatProto, read string:>" + msgString + "<");
                        }
                        // A message that no parser accepts is discarded silently.
                        for (int j = 0; j < parsers.Count; j++)
                        {
                            if (parsers[j].TryParse(msgString))
                            {
                                OnMessage(parsers[j]);
                                break;
                            }
                        }
                        // Leaves the scan after one message and restarts from index 0 on the
                        // shortened buffer; the do-while ends when a full pass finds no '#'.
                        break;
                    }
                }
            }
            while (index != -1);
        }
    }

    /// <summary>
    /// Reacts to a parsed message by type: posting chat notices, forwarding text to chat storage,
    /// or updating room ids and joining rooms.
    /// </summary>
    private void OnMessage(ChatProtocolParser msg)
    {
        switch (msg.type)
        {
            case ChatProtocolParserType.LoginOk:
                SendGetRoomList();
				if (showWelcomeMessage)
				{
					Game.ChatStorage.Greetings(BsgoLocalization.Get("%$bgo.etc.welcome_to_battlestar_galactica_online%"));
					showWelcomeMessage = false;
				}
                CommunityProtocol.GetProtocol().SendChatIsConnected(Game.Me.ChatSessionId);
                break;
			case ChatProtocolParserType.LoginFailureAuthenticationFail:
				CommunityProtocol.GetProtocol().SendChatAuthenticationFail(Game.Me.ChatSessionId);
				break;
            case ChatProtocolParserType.LoginFailureBanIp:
                Game.ChatStorage.Danger(BsgoLocalization.Get("%$bgo.chat.message_protocol_unavailable%"));
                Game.ChatStorage.Danger(BsgoLocalization.Get("%$bgo.etc.your_ip_has_been_banned%"));
                break;
            case ChatProtocolParserType.LoginFailureBanLogin:
                Game.ChatStorage.Danger(BsgoLocalization.Get("%$bgo.chat.message_protocol_unavailable%"));
                Game.ChatStorage.Ouch(BsgoLocalization.Get("%$bgo.etc.your_account_has_been_banned%"));
                Game.ChatStorage.SystemSays(BsgoLocalization.Get("%$bgo.etc.ban_expires%", ((ChatLoginFailureBanLogin)msg).endDate));
                break;
            case ChatProtocolParserType.LoginFailureWrongChatVersion:
                Game.ChatStorage.Danger(BsgoLocalization.Get("%$bgo.chat.message_protocol_unavailable%"));
                Game.ChatStorage.Danger(BsgoLocalization.Get("%$bgo.chat.message_protocol_version_is_incorrect%"));
                break;
            case ChatProtocolParserType.Text:
                ChatTextMessage tm = (ChatTextMessage)msg;
                // Messages from ignored users are dropped before any lookup.
                if (Game.Me.Friends.IsIgnored(tm.userName))
                {
                    break;
                }
                // Text for a room id not in `id` is dropped. The placeholder name is always
                // replaced, because the room is known to exist; if two channels share a room id,
                // the one enumerated last is used.
                if (id.ContainsValue(tm.roomId))
                {
                    Chat.ChannelName roomName = new Chat.ChannelName(-1, "this is for compiler");
                    foreach (KeyValuePair<Chat.ChannelName, int> item in id)
                    {
                        if (item.Value == tm.roomId)
                        {
                            roomName = item.Key;
                        }
                    }
                    string decodedText2 = DecodeText(tm.text);
                    Game.ChatStorage.Proto(roomName, tm.userName, decodedText2);
                }
                break;
            case ChatProtocolParserType.TextFromModerator:
                ChatTextMessageModerator tmm = (ChatTextMessageModerator)msg;
                if (Game.Me.Friends.IsIgnored(tmm.userName))
                {
                    break;
                }
                if (id.ContainsValue(tmm.roomId))
                {
                    Chat.ChannelName roomName3 = new Chat.ChannelName(-1, "this is for compiler");
                    foreach (KeyValuePair<Chat.ChannelName, int> item in id)
                    {
                        if (item.Value == tmm.roomId)
                        {
                            roomName3 = item.Key;
                        }
                    }
                    string decodedText3 = DecodeText(tmm.text);
                    Game.ChatStorage.Mod(roomName3, tmm.userName, decodedText3);
                }
                break;
            // The echo of your own whisper is shown without an ignore check.
            case ChatProtocolParserType.TextYouWhisper:
                ChatTextYouWhispered tw = (ChatTextYouWhispered)msg;
                string decodedText = DecodeText(tw.text);
                Game.ChatStorage.Whisper(Game.Me.Name, decodedText, tw.receiverName);
                break;
            case ChatProtocolParserType.TextWhisperToYou:
                ChatTextWhisperedToYou twty = (ChatTextWhisperedToYou)msg;
                if (Game.Me.Friends.IsIgnored(twty.userName))
                {
                    break;
                }
                string decodedText4 = DecodeText(twty.text);
                Game.ChatStorage.WhisperedToYou(twty.userName, decodedText4);
                lastUserWhispered = twty.userName;
                break;
            case ChatProtocolParserType.TextClanTagged:
                ChatTextMessageClanTag tct = (ChatTextMessageClanTag)msg;
                if (Game.Me.Friends.IsIgnored(tct.userName))
                {
                    break;
                }
                if (id.ContainsValue(tct.roomId))
                {
                    Chat.ChannelName roomName2 = new Chat.ChannelName(-1, "this is for compiler");
                    foreach (KeyValuePair<Chat.ChannelName, int> item2 in id)
                    {
                        if (item2.Value == tct.roomId)
                        {
                            roomName2 = item2.Key;
                        }
                    }
                    string decodedText5 = DecodeText(tct.text);
                    Game.ChatStorage.Proto(roomName2, tct.userName, decodedText5);
                }
                break;
            case ChatProtocolParserType.TextFailureBan:
                Game.ChatStorage.Danger(BsgoLocalization.Get("%$bgo.chat.message_protocol_unavailable%"));
                Game.ChatStorage.Ouch(BsgoLocalization.Get("%$bgo.etc.you_has_been_banned%"));
                break;
            case ChatProtocolParserType.TextFailureFlood:
                Game.ChatStorage.SystemSays(BsgoLocalization.Get("%$bgo.etc.you_are_flooding_chat%"));
                break;
            case ChatProtocolParserType.TextFailureKick:
                Game.ChatStorage.SystemSays(BsgoLocalization.Get("%$bgo.etc.your_message_has_been_declined%"));
                break;
            case ChatProtocolParserType.TextFailureUserNotExists:
                Game.ChatStorage.Ouch(BsgoLocalization.Get("%$bgo.etc.user_not_exists%"));
                break;
            case ChatProtocolParserType.TextFailureCannotWhisperSelf:
                Game.ChatStorage.Ouch(BsgoLocalization.Get("%$bgo.chat.message_protocol_cannot_whisper_self%"));
                break;
            case ChatProtocolParserType.FleetChannelUpdate:
                ChatFleetChannelUpdate fcu = (ChatFleetChannelUpdate)msg;
                // Both fleet entries are removed before re-adding, so Add cannot hit a duplicate
                // key. A null side leaves that channel absent, and its SendJoinRoom below only
                // logs.
                id.Remove(Chat.ChannelName.FleetLocal);
                id.Remove(Chat.ChannelName.FleetGlobal);
                if (fcu.Local != null)
                {
                    id.Add(Chat.ChannelName.FleetLocal, fcu.Local.id);
                }
                if (fcu.Global != null)
                {
                    id.Add(Chat.ChannelName.FleetGlobal, fcu.Global.id);
                }
                SendJoinRoom(Chat.ChannelName.FleetLocal);
                SendJoinRoom(Chat.ChannelName.FleetGlobal);
                break;
            case ChatProtocolParserType.SystemOpenChannelsUpdate:
                ChatSystemOpenChannelsUpdate sysUp = (ChatSystemOpenChannelsUpdate)msg;
                // Same replace pattern for the four system and open channels; a null entry makes
                // that channel unavailable for sending.
                id.Remove(Chat.ChannelName.OpenLocal);
                id.Remove(Chat.ChannelName.SystemLocal);
                id.Remove(Chat.ChannelName.OpenGlobal);
                id.Remove(Chat.ChannelName.SystemGlobal);
                if (sysUp.SystemLocal != null)
                {
                    id.Add(Chat.ChannelName.SystemLocal, sysUp.SystemLocal.id);
                }
                if (sysUp.SystemGlobal != null)
                {
                    id.Add(Chat.ChannelName.SystemGlobal, sysUp.SystemGlobal.id);
                }
                if (sysUp.OpenLocal != null)
                {
                    id.Add(Chat.ChannelName.OpenLocal, sysUp.OpenLocal.id);
                }
                if (sysUp.OpenGlobal != null)
                {
                    id.Add(Chat.ChannelName.OpenGlobal, sysUp.OpenGlobal.id);
                }
                if (IsDebug)
                {
                    StringBuilder logBuilder = new StringBuilder();
                    logBuilder.Append("[chat] received SystemOpenChannelsUpdate: sector.SystemLocal = ");
                    if (sysUp.SystemLocal == null)
                    {
                        logBuilder.Append("*null*");
                    }
                    else
                    {
                        logBuilder.Append(sysUp.SystemLocal.ToString());
                    }
                    logBuilder.Append("; sector.SystemGlobal = ");
                    if (sysUp.SystemGlobal == null)
                    {
                        logBuilder.Append("*null*");
                    }
                    else
                    {
                        logBuilder.Append(sysUp.SystemGlobal.ToString());
                    }
                    logBuilder.Append("; sector.OpenLocal = ");
                    if (sysUp.OpenLocal == null)
                    {
                        logBuilder.Append("*null*");
                    }
                    else
                    {
                        logBuilder.Append(sysUp.OpenLocal.ToString());
                    }
                    logBuilder.Append("; sector.OpenGlobal = ");
                    if (sysUp.OpenGlobal == null)
                    {
                        logBuilder.Append("*null*");
                    }
                    else
                    {
                        logBuilder.Append(sysUp.OpenGlobal.ToString());
                    }
                    logBuilder.Append(".");
                    Log.Add(logBuilder.ToString());
                }
                break;
            case ChatProtocolParserType.DynamicRoomCreateOk:
                ChatDynamicRoomCreated drco = (ChatDynamicRoomCreated)msg;
                // Keeps the text before the first '_', for example "squadron_42" gives "squadron".
                // The match uses Contains in order squadron, officers, wing.
                string roomNameShort = drco.roomName.Remove(drco.roomName.IndexOf('_'));
                if (roomNameShort.Contains("squadron"))
                {
                    // A channel that already has a room is given the new room id, for example after
                    // a second creation message without a close in between.
                    id[Chat.ChannelName.Squadron] = drco.roomID;
                }
                else if (roomNameShort.Contains("officers"))
                {
                    id[Chat.ChannelName.Officer] = drco.roomID;
                }
                else if (roomNameShort.Contains("wing"))
                {
                    id[Chat.ChannelName.Wing] = drco.roomID;
                }
                else
                {
                    Game.ChatStorage.Danger(BsgoLocalization.Get("%$bgo.etc.incorrect_room_name%") + roomNameShort);
                }
                break;
            case ChatProtocolParserType.DynamicRoomClosed:
                ChatDynamicRoomClosed drc = (ChatDynamicRoomClosed)msg;
                foreach (KeyValuePair<Chat.ChannelName, int> item3 in id)
                {
                    if (item3.Value == drc.roomID)
                    {
                        // Returning straight after Remove means the enumerator is never advanced
                        // over the changed dictionary, which would throw
                        // InvalidOperationException.
                        id.Remove(item3.Key);
                        return;
                    }
                }
                break;
            case ChatProtocolParserType.KickUserWithReason:
                ChatKickBan kickWithReason = (ChatKickBan)msg;
                Game.ChatStorage.Danger(BsgoLocalization.Get("%$bgo.chat.message_protocol_unavailable%"));
                // An empty reason is shown as the localized no-reason text.
                Game.ChatStorage.Ouch(Tools.ParseMessage("%$bgo.etc.chat.kicked%", kickWithReason.reason == string.Empty ? "%$bgo.etc.chat.no_reason%" : kickWithReason.reason));
                break;
            case ChatProtocolParserType.BannUserWithReason:
                ChatKickBan banWithReason = (ChatKickBan)msg;
                Game.ChatStorage.Danger(BsgoLocalization.Get("%$bgo.chat.message_protocol_unavailable%"));
                Game.ChatStorage.Ouch(Tools.ParseMessage("%$bgo.etc.chat.banned%", banWithReason.reason == string.Empty ? "%$bgo.etc.chat.no_reason%" : banWithReason.reason));
                break;
            default:
                // Parsed types without a case here are reported as an error in chat.
                Game.ChatStorage.Ouch(BsgoLocalization.Get("%$bgo.etc.developer_error%", msg));
                break;
        }
    }

}
