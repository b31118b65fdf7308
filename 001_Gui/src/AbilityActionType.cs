// The number is what the server sends for an ability's action.
public enum AbilityActionType : byte
{
    None = 0,
    FireCannon = 1,
    FireMachineGun = 2,
    FireShotgun = 3,
    FireKillCannon = 4,
    FireMissle = 5,
    FireLightMissile = 6,
    FireHeavyMissile = 7,
    FireTorpedo = 8,
    FireMining = 9,
    Flak = 10,
    PointDefence = 11,
    Buff = 12,
    Debuff = 13,
    DevBuff = 14
}
