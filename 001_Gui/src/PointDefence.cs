/*
 * A BigBurstGun subclass that adds no members of its own.
 */
using UnityEngine;

public class PointDefence : BigBurstGun
{
}
