// Index of a weapon among the mounts of one fixing spot; the first mount is the primary one.
public enum WeaponLocationId
{
    Primary = 0
}
