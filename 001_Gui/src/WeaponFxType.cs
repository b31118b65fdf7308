/// <summary>
/// Weapon effect kinds: guns, missile launcher, point defence and flak variants.
/// </summary>
public enum WeaponFxType
{
    Gun,
    MachineGun,
    Flechete,
    Railgun,
    MissileLauncher,
    PointDefence,
    Flak,
    Shrapnel,
    SpotFlak,
    AoEFlak
}
