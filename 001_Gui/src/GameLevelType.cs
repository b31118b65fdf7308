/// <summary>
/// Level kinds, numbered from zero in declaration order, LoginLevel first.
/// </summary>
public enum GameLevelType
{
    LoginLevel,
    AvatarLevel,
    StarterLevel,
    RoomLevel,
    SpaceLevel,
    TransScene,
    DisconnectLevel
}
