/// <summary>
/// Each nonzero role is a distinct bit, so roles combine with bitwise OR and None is zero.
/// </summary>
public enum BgoAdminRoles : uint
{
    View = 0x1,
    Edit = 0x2,
    None = 0,
    Ban = 0x4,
    CommunityManager = 0x8,
    Developer = 0x10,
    Console = 0x20,
    GodMode = 0x400,
    Mod = 0x800,
}
