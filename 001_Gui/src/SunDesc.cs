/*
 * Sun description read from the wire: Desc's own fields first, then the disc, rays, glow and
 * streak colours and the occlusion flag, in that order; the defaults above hold until Read runs.
 */
using UnityEngine;

public class SunDesc : Desc
{
    public Color discColor = Color.white;
    public Color raysColor = Color.white;
    public Color glowColor = Color.white;
    public Color streakColor = Color.white;
    public bool occlusionFade = true;

    public SunDesc() : base("Sun")
    {
    }

    public override void Read(BgoProtocolReader r)
    {
        base.Read(r);
        discColor = r.ReadColor();
        raysColor = r.ReadColor();
        glowColor = r.ReadColor();
        streakColor = r.ReadColor();
        occlusionFade = r.ReadBoolean();
    }
}
