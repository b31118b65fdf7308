/*
 * Holds one straight bolt piece by its two end points; ToString joins them with a comma.
 */
using UnityEngine;

namespace DigitalRuby.ThunderAndLightning
{
    public struct LightningBoltSegment
    {
        public Vector3 Start;
        public Vector3 End;

        public override string ToString()
        {
            return Start.ToString() + ", " + End.ToString();
        }
    }
}
