// Info about other players: one-off requests and subscriptions by Player.InfoType bits.
public class SubscribeProtocol : BgoProtocol
{
    /// <summary>
    /// Request ids, sent first as a ushort; the three Info requests then carry a player id and a
    /// uint mask of InfoType bits, the two Stats requests only the player id.
    /// </summary>
    public enum Request : ushort
    {
        RequestInfo = 1,
        SubscribeInfo = 2,
        UnsubscribeInfo = 3,
        SubscribeStats = 4,
        UnsubscribeStats = 5
    }

    /// <summary>
    /// Reply ids continue on from the request ids; any other type is logged as unknown in
    /// ParseMessage.
    /// </summary>
    public enum Reply : ushort
    {
        PlayerInfo = 6,
        PlayerStats = 7
    }

    public SubscribeProtocol() : base(ProtocolID.Subscribe) { }

    /// <summary>
    /// The as cast gives null if the Subscribe id maps to some other protocol type.
    /// </summary>
    public static SubscribeProtocol GetProtocol()
    {
        return Game.GetProtocolManager().GetProtocol(ProtocolID.Subscribe) as SubscribeProtocol;
    }

    /// <summary>
    /// A one-off fetch of the fields named by the mask; subscribe and unsubscribe send the same
    /// message shape with another id.
    /// </summary>
    public void RequestInfo(uint playerId, uint types)
    {
        SendInfoRequest(Request.RequestInfo, playerId, types);
    }

    public void SubscribeInfo(uint playerId, uint types)
    {
        SendInfoRequest(Request.SubscribeInfo, playerId, types);
    }

    public void UnsubscribeInfo(uint playerId, uint types)
    {
        SendInfoRequest(Request.UnsubscribeInfo, playerId, types);
    }

    public void SubscribeStats(uint playerId)
    {
        SendStatsRequest(Request.SubscribeStats, playerId);
    }

    public void UnsubscribeStats(uint playerId)
    {
        SendStatsRequest(Request.UnsubscribeStats, playerId);
    }

    private void SendInfoRequest(Request request, uint playerId, uint types)
    {
        // Nothing to ask for when every bit is already pending or held.
        if (types == 0)
        {
            return;
        }
        // Message layout: request id, player id, then the InfoType mask.
        BgoProtocolWriter bw = NewMessage();
        bw.Write((ushort)request);
        bw.Write(playerId);
        bw.Write(types);
        SendMessage(bw);
    }

    private void SendStatsRequest(Request request, uint playerId)
    {
        BgoProtocolWriter bw = NewMessage();
        bw.Write((ushort)request);
        bw.Write(playerId);
        SendMessage(bw);
    }

    public override void ParseMessage(ushort msgType, BgoProtocolReader br)
    {
        Reply reply = (Reply)msgType;
        DebugAddMsg(reply);
        switch (reply)
        {
            case Reply.PlayerInfo:
                ReadPlayerInfo(br);
                break;
            case Reply.PlayerStats:
                // The player is looked up by id and its Stats object reads the rest of the message
                // itself.
                Game.Players.GetPlayer(br.ReadUInt32()).Stats.Read(br);
                break;
            default:
                DebugUtility.LogError("Unknown MessageType in Subscribe protocol: " + reply);
                break;
        }
    }

    // Player id and the InfoType bits present, then the fields of each bit in bit order (the
    // obsolete Status and TournamentIndicator bits carry none).
    private void ReadPlayerInfo(BgoProtocolReader br)
    {
        // The blocks below must stay in this order: each bit's fields follow the previous ones
        // with no length prefix, so skipping or reordering one block would shift every later read.
        Player player = Game.Players.GetPlayer(br.ReadUInt32());
        Player.InfoType types = (Player.InfoType)br.ReadUInt32();
        if (Has(types, Player.InfoType.Name))
        {
            player._SetName(br.ReadString());
        }
        if (Has(types, Player.InfoType.Faction))
        {
            player._SetFaction((Faction)br.ReadByte());
        }
        if (Has(types, Player.InfoType.Avatar))
        {
            player._SetAvatar(br.ReadDesc<AvatarDescription>());
        }
        if (Has(types, Player.InfoType.Wing))
        {
            // Wing fields in wire order: an id, a name and a GuildRole byte.
            player._SetWing(br.ReadUInt32(), br.ReadString(), (GuildRole)br.ReadByte());
        }
        if (Has(types, Player.InfoType.Ships))
        {
            // Ships fields: a string, then a list of uints turned into an array.
            player._SetShips(br.ReadString(), br.ReadUInt32List().ToArray());
        }
        if (Has(types, Player.InfoType.Level))
        {
            player._SetLevel(br.ReadByte());
        }
        if (Has(types, Player.InfoType.Title))
        {
            player._SetTitle(br.ReadGUID());
        }
        if (Has(types, Player.InfoType.Location))
        {
            // Location fields: a GameLocation byte followed by two GUIDs.
            player._SetLocation((GameLocation)br.ReadByte(), br.ReadGUID(), br.ReadGUID());
        }
        if (Has(types, Player.InfoType.Medal))
        {
            // Four medal bytes, read in the order pvp, tournament, killer, assist.
            player._SetMedals((PvpMedal)br.ReadByte(), (TournamentMedal)br.ReadByte(), (KillerMedal)br.ReadByte(), (AssistMedal)br.ReadByte());
        }
        if (Has(types, Player.InfoType.Logout))
        {
            player._SetLogout(br.ReadDateTime());
        }
    }

    private static bool Has(Player.InfoType types, Player.InfoType type)
    {
        // True only when all bits of type are set in types; for example types 0b0110 with type
        // 0b0010 gives true, and with type 0b1010 gives false.
        return (types & type) == type;
    }
}
