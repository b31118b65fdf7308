// Why the server shows or hides a player's ship (one byte).
public enum ChangeVisibilityReason : byte
{
    Default = 0,
    Anchor = 1,
    Death = 2,
    Jump = 3,
}
