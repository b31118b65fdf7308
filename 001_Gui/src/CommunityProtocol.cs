/*
 * Builds and sends the client's community requests and applies the server's replies to the local
 * player's friends, ignore list, recruits, party and guild state. Every outgoing message starts
 * with its Request code as a ushort, followed by its arguments. Most requests go through one of
 * three private helpers, which carry nothing, one player id or one string. Incoming messages reach
 * ParseMessage, which casts the message type to Reply and reads the fields in the order the server
 * wrote them. It hands the results to Game.Me, Game.Players or an open GUI window.
 */
using System.Collections.Generic;

// Friends, ignore list, recruits, party (wing) and guild (fleet) membership.
public class CommunityProtocol : BgoProtocol
{
    /// <summary>
    /// Codes written as the first ushort of every outgoing message; changing a value changes what
    /// goes on the wire. They run from 1 to 23 and so never collide with the Reply codes, which
    /// start at 30.
    /// </summary>
    public enum Request : ushort
    {
        AddFriend = 1,
        RemoveFriend = 2,
        AddToIgnore = 3,
        RemoveFromIgnore = 4,
        ClearIgnore = 5,
        InviteToParty = 6,
        DismissFromParty = 7,
        PartyAppointLeader = 8,
        LeaveParty = 9,
        PartyChatInvite = 10,
        PartyMemberFtlState = 11,
        GuildStart = 12,
        GuildInvite = 13,
        GuildKick = 14,
        GuildLeave = 15,
        GuildPromote = 16,
        GuildChangeRankName = 17,
        GuildChangeRankPermissions = 18,
        CanSendFleetMessage = 19,
        RecruitBonusLevel = 20,
        RecruitInvited = 21,
        ChatIsConnected = 22,
        ChatAuthenticationFail = 23
    }

    /// <summary>
    /// Message types the server sends back. ParseMessage casts the incoming msgType straight to
    /// this enum, so a number not listed here falls to its default branch and is only logged.
    /// </summary>
    public enum Reply : ushort
    {
        Friends = 30,
        FriendRemoved = 31,
        Ignore = 32,
        IgnoreRemoved = 33,
        Recruits = 34,
        RecruitBonusLevel = 35,
        Party = 36,
        PartyMemberFtlState = 37,
        GuildInfo = 38,
        GuildPlayerAdded = 39,
        GuildPlayerRemoved = 40,
        GuildRankName = 41,
        GuildRankPermissions = 42,
        GuildInviteResult = 43,
        // A party member anchored to a carrier, or released (carrier 0): player ids.
        PartyAnchor = 44
    }

    /// <summary>
    /// Registers under ProtocolID.Community, the same id that GetProtocol looks the instance up by.
    /// </summary>
    public CommunityProtocol() : base(ProtocolID.Community) { }

    /// <summary>
    /// The as-cast yields null if the manager holds something for this id that is not a
    /// CommunityProtocol.
    /// </summary>
    public static CommunityProtocol GetProtocol()
    {
        return Game.GetProtocolManager().GetProtocol(ProtocolID.Community) as CommunityProtocol;
    }

    public void RequestAddFriend(uint playerId)
    {
        SendPlayerRequest(Request.AddFriend, playerId);
    }

    public void RequestRemoveFriend(uint playerId)
    {
        SendPlayerRequest(Request.RemoveFriend, playerId);
    }

    /// <summary>
    /// Ignore requests name the player as text, while the friend, party and guild requests send the
    /// numeric id.
    /// </summary>
    public void RequestAddToIgnore(string playerName)
    {
        SendTextRequest(Request.AddToIgnore, playerName);
    }

    public void RequestRemoveFromIgnore(string playerName)
    {
        SendTextRequest(Request.RemoveFromIgnore, playerName);
    }

    public void RequestClearIgnore()
    {
        SendRequest(Request.ClearIgnore);
    }

    public void RequestInviteToParty(uint playerId)
    {
        SendPlayerRequest(Request.InviteToParty, playerId);
    }

    public void RequestDismissFromParty(uint playerId)
    {
        SendPlayerRequest(Request.DismissFromParty, playerId);
    }

    public void PartyAppointLeader(uint playerId)
    {
        SendPlayerRequest(Request.PartyAppointLeader, playerId);
    }

    public void RequestLeaveParty()
    {
        SendRequest(Request.LeaveParty);
    }

    public void RequestPartyChatInvite(string playerName)
    {
        SendTextRequest(Request.PartyChatInvite, playerName);
    }

    /// <summary>
    /// Writes the number of ids as a ushort, then each id as a uint; for example, ids {7, 9} go out
    /// as code 11, count 2, then 7 and 9.
    /// </summary>
    public void RequestPartyMemberFtlState(uint[] playerIds)
    {
        BgoProtocolWriter bw = NewMessage();
        bw.Write((ushort)Request.PartyMemberFtlState);
        bw.Write((ushort)playerIds.Length);
        foreach (uint playerId in playerIds)
        {
            bw.Write(playerId);
        }
        SendMessage(bw);
    }

    public void RequestGuildStart(string name)
    {
        SendTextRequest(Request.GuildStart, name);
    }

    public void RequestGuildInvite(uint playerId)
    {
        SendPlayerRequest(Request.GuildInvite, playerId);
    }

    public void RequestGuildKick(uint playerId)
    {
        SendPlayerRequest(Request.GuildKick, playerId);
    }

    public void RequestGuildLeave()
    {
        SendRequest(Request.GuildLeave);
    }

    /// <summary>
    /// Writes the target id and then the role as a single byte.
    /// </summary>
    public void RequestGuildPromote(uint playerId, GuildRole role)
    {
        BgoProtocolWriter bw = NewMessage();
        bw.Write((ushort)Request.GuildPromote);
        bw.Write(playerId);
        bw.Write((byte)role);
        SendMessage(bw);
    }

    public void RequestGuildChangeRankName(GuildRole role, string name)
    {
        BgoProtocolWriter bw = NewMessage();
        bw.Write((ushort)Request.GuildChangeRankName);
        bw.Write((byte)role);
        bw.Write(name);
        SendMessage(bw);
    }

    /// <summary>
    /// Permissions travel as a 64-bit mask after the one-byte role, the same shape that the
    /// GuildRankPermissions reply is read in.
    /// </summary>
    public void RequestGuildChangeRankPermissions(GuildRole role, ulong permissions)
    {
        BgoProtocolWriter bw = NewMessage();
        bw.Write((ushort)Request.GuildChangeRankPermissions);
        bw.Write((byte)role);
        bw.Write(permissions);
        SendMessage(bw);
    }

    public void RequestCanSendFleetMessage()
    {
        SendRequest(Request.CanSendFleetMessage);
    }

    public void RequestRecruitBonusLevel()
    {
        SendRequest(Request.RecruitBonusLevel);
    }

    public void RequestRecruitInvited()
    {
        SendRequest(Request.RecruitInvited);
    }

    /// <summary>
    /// Both chat reports send the chat session id as the request's text argument.
    /// </summary>
    public void SendChatIsConnected(string chatSessionId)
    {
        SendTextRequest(Request.ChatIsConnected, chatSessionId);
    }

    public void SendChatAuthenticationFail(string chatSessionId)
    {
        SendTextRequest(Request.ChatAuthenticationFail, chatSessionId);
    }

    /// <summary>
    /// Shared writers: each starts a message, writes the request code as a ushort and at most one
    /// argument, then sends it.
    /// </summary>
    private void SendRequest(Request request)
    {
        BgoProtocolWriter bw = NewMessage();
        bw.Write((ushort)request);
        SendMessage(bw);
    }

    private void SendPlayerRequest(Request request, uint playerId)
    {
        BgoProtocolWriter bw = NewMessage();
        bw.Write((ushort)request);
        bw.Write(playerId);
        SendMessage(bw);
    }

    private void SendTextRequest(Request request, string text)
    {
        BgoProtocolWriter bw = NewMessage();
        bw.Write((ushort)request);
        bw.Write(text);
        SendMessage(bw);
    }

    /// <summary>
    /// Each case must read its fields in exactly the order the server wrote them; one read too few
    /// or out of order would misread the rest of the message.
    /// </summary>
    public override void ParseMessage(ushort msgType, BgoProtocolReader br)
    {
        Reply reply = (Reply)msgType;
        DebugAddMsg(reply);
        switch (reply)
        {
            case Reply.Friends:
                Game.Me.Friends.SetFriends(br.ReadDescList<FriendDesc>());
                break;
            case Reply.FriendRemoved:
                Game.Me.Friends.RemoveFriend(br.ReadUInt32());
                break;
            case Reply.Ignore:
                // C# evaluates arguments left to right, so the id list is read before the names
                // array, matching their order in the message.
                Game.Me.Friends.SetIgnore(br.ReadUInt32List(), br.ReadStringArray());
                break;
            case Reply.IgnoreRemoved:
                Game.Me.Friends.RemoveIgnore(br.ReadUInt32());
                break;
            case Reply.Recruits:
                Game.Me.Friends.SetRecruits(br.ReadDescList<RecruitDesc>());
                break;
            case Reply.RecruitBonusLevel:
                Game.Me.Friends.RequiredRecruitLevel = br.ReadInt32();
                break;
            case Reply.Party:
            {
                // A party reply holds the leader id, then the member id list, then a second id
                // list that is kept as a set.
                uint leaderId = br.ReadUInt32();
                uint[] memberIds = br.ReadUInt32List().ToArray();
                Game.Me.Party.SetParty(leaderId, memberIds, new HashSet<uint>(br.ReadUInt32List()));
                break;
            }
            case Reply.PartyMemberFtlState:
            {
                // Each entry is a player id followed by a one-byte state, and each player is
                // resolved through Game.Players.
                int count = br.ReadLength();
                List<Tuple<Player, PartyMemberFtlState>> states = new List<Tuple<Player, PartyMemberFtlState>>(count);
                for (int i = 0; i < count; i++)
                {
                    Player player = Game.Players.GetPlayer(br.ReadUInt32());
                    states.Add(new Tuple<Player, PartyMemberFtlState>(player, (PartyMemberFtlState)br.ReadByte()));
                }
                // If no group jump window is open, the states just read are dropped.
                GUIGroupJumpWindow window = Game.GUIManager.Find<GUIGroupJumpWindow>();
                if (window != null)
                {
                    window.SetPlayerFtlState(states);
                }
                break;
            }
            case Reply.PartyAnchor:
                // With left-to-right evaluation, the first id in the message becomes SetAnchor's
                // first argument and the second id its second.
                Game.Me.Party.SetAnchor(br.ReadUInt32(), br.ReadUInt32());
                break;
            case Reply.GuildInfo:
            {
                uint guildId = br.ReadUInt32();
                string name = br.ReadString();
                // Member ids are resolved to Player objects before the rank definitions, which
                // follow them in the message, are read.
                List<Player> players = new List<Player>(Game.Players.GetPlayers(br.ReadUInt32List()));
                Game.Me.Guild._SetInfo(guildId, name, players, br.ReadDescList<RankDefinition>());
                break;
            }
            case Reply.GuildPlayerAdded:
                Game.Me.Guild.AddOrUpdatePlayer(Game.Players.GetPlayer(br.ReadUInt32()));
                break;
            case Reply.GuildPlayerRemoved:
                // Reads the removed player's id and then a flag, and passes both on to the guild.
                Game.Me.Guild._RemovePlayer(Game.Players.GetPlayer(br.ReadUInt32()), br.ReadBoolean());
                break;
            case Reply.GuildRankName:
                Game.Me.Guild._UpdateRankName((GuildRole)br.ReadByte(), br.ReadString());
                break;
            case Reply.GuildRankPermissions:
                Game.Me.Guild._UpdateRankPermissions((GuildRole)br.ReadByte(), br.ReadUInt64());
                break;
            case Reply.GuildInviteResult:
            {
                // The result byte comes before the text that the notify box shows with it.
                GuildInviteResult result = (GuildInviteResult)br.ReadByte();
                Game.GUIManager.Find<MessageBoxManager>().ShowNotifyBox(result, br.ReadString());
                break;
            }
            default:
                // An unknown type is only logged; none of its payload is read.
                DebugUtility.LogError("Unknown MessageType in Community protocol: " + reply);
                break;
        }
    }
}
