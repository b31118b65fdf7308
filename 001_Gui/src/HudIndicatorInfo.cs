// Which targets get which kind of HUD indicator, by the kind of target.
public static class HudIndicatorInfo
{
    // Beyond this distance an indicator shrinks to its small form.
    public const float MiniModeRangeThreshold = 3000f;

    // Ships, stations and markers keep an indicator for as long as they are loaded; anything else
    // gets one only while it is selected, targeted or a waypoint.
    public static bool HasStaticIndicator(ISpaceEntity entity)
    {
        switch (entity.SpaceEntityType)
        {
            case SpaceEntityType.Player:
            case SpaceEntityType.BotFighter:
            case SpaceEntityType.Cruiser:
            case SpaceEntityType.Outlaw:
            case SpaceEntityType.Outpost:
            case SpaceEntityType.MiningShip:
            case SpaceEntityType.WeaponPlatform:
            case SpaceEntityType.JumpBeacon:
            case SpaceEntityType.JumpTargetTransponder:
            case SpaceEntityType.SectorEvent:
            case SpaceEntityType.SpaceLocationMarker:
            case SpaceEntityType.CargoObject:
                return true;
            default:
                return false;
        }
    }

    public static bool IsSmallProjectile(ISpaceEntity entity)
    {
        switch (entity.SpaceEntityType)
        {
            case SpaceEntityType.Missile:
            case SpaceEntityType.Mine:
            case SpaceEntityType.SmartMine:
                return true;
            default:
                return false;
        }
    }

    public static bool IsAlwaysInMiniMode(ISpaceEntity entity)
    {
        return IsSmallProjectile(entity);
    }

    // Places the player heads for are shown in full at any distance.
    public static bool IsNeverInMiniMode(ISpaceEntity entity)
    {
        switch (entity.SpaceEntityType)
        {
            case SpaceEntityType.Outpost:
            case SpaceEntityType.JumpBeacon:
            case SpaceEntityType.SectorEvent:
            case SpaceEntityType.SpaceLocationMarker:
                return true;
            default:
                return false;
        }
    }
}
