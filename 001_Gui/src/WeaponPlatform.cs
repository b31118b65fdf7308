using UnityEngine;

/// <summary>
/// Server just assigns a cruiser as the weapon platform.  This doesn't have to be a class, but
/// might be useful when certain weapon platforms behave differently.
/// </summary>
public class WeaponPlatform : CruiserShip
{
    /// <summary>
    /// Behaves exactly as a cruiser; the separate type only lets the client distinguish platforms.
    /// </summary>
    public WeaponPlatform(uint objectID) : base(objectID)
    {
    }
}
