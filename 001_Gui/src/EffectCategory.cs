/*
 * Bit flags, so categories combine; Any sets all four bits, which is 15.
 */
using System;

[Flags]
public enum EffectCategory
{
    Weapon = 1,
    BulletExplosion = 2,
    MissileExplosion = 4,
    ShipExplosion = 8,
    Any = Weapon | BulletExplosion | MissileExplosion | ShipExplosion
}
