/// <summary>
/// Byte-backed outcome of a guild invite, with fixed explicit numbers.
/// </summary>
public enum GuildInviteResult : byte
{
    Accept = 0,
    Refuse = 1,
    Timeout = 2,
    AlreadyInGuild = 3,
    FullGuild = 4,
}
