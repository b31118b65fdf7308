/// <summary>
/// Distinguishes the kinds of burst gun; BurstGun keeps one in a public field.
/// </summary>
public enum BurstGunType
{
    Standard,
    MachineGun
}
