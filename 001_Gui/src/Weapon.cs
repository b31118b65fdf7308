using UnityEngine;

// The visual of one weapon mounted on a fixing spot; Weaponry fires it when the server reports a shot.
public abstract class Weapon : MonoBehaviour
{
    public WeaponLocationId WeaponLocationId;

    public bool HighQuality;

    public abstract void Fire(SpaceObject target);
}
