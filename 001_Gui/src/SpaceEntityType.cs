/// <summary>
/// Kept in bits 24-28 of an object's server id, unshifted (see SectorFactory).
/// </summary>
public enum SpaceEntityType : uint
{
    Player = 0x01000000,
    BotFighter = 0x02000000,
    Cruiser = 0x03000000,
    Outpost = 0x04000000,
    MiningShip = 0x05000000,
    AsteroidBot = 0x06000000,
    WeaponPlatform = 0x07000000,
    Missile = 0x08000000,
    Mine = 0x09000000,
    MineField = 0x0A000000,
    SmartMine = 0x0B000000,
    Asteroid = 0x0C000000,
    AsteroidGroup = 0x0D000000,
    Planetoid = 0x0E000000,
    Planet = 0x0F000000,
    Comet = 0x10000000,
    Debris = 0x11000000,
    CargoObject = 0x12000000,
    Trigger = 0x13000000,
    Volume = 0x14000000,
    JumpBeacon = 0x15000000,
    JumpTargetTransponder = 0x16000000,
    SectorEvent = 0x17000000,
    CaptureTrigger = 0x18000000,
    SpaceLocationMarker = 0x19000000,
    SectorMap3DFocusPoint = 0x1A000000,
    Outlaw = 0x1B000000
}
