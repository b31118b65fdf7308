// Numbered from 1 without gaps: operation n is bit n-1 of a rank's permission mask.
public enum GuildOperation : ushort
{
    ChangePermissions = 1,
    ChangeRankNames = 2,
    Invite = 3,
    PromoteDemote = 4,
    KickMember = 5,
    OfficerChat = 6,
}
