// Where a player is, as the server sends it (one byte) when it orders the next scene or reports a
// player's whereabouts.
public enum GameLocation : byte
{
    Unknown = 0,
    Disconnect = 1,
    Starter = 2,
    Avatar = 3,
    Room = 4,
    Space = 5,
    Story = 6,
    Arena = 7,
    BattleSpace = 8,
    Tournament = 9,
    Tutorial = 10,
    Teaser = 11,
    Zone = 12,
}
