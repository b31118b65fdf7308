/*
 * A light description that reads its colour and then its intensity after the base Desc data.
 */
using UnityEngine;

// A directional light of the sector.
public class LightDesc : Desc
{
    /// <summary>
    /// These defaults stay in place only until Read overwrites them.
    /// </summary>
    public Color color = Color.white;
    public float intensity = 1f;

    public LightDesc() : base("Light")
    {
    }

    public override void Read(BgoProtocolReader r)
    {
        base.Read(r);
        color = r.ReadColor();
        intensity = r.ReadSingle();
    }
}
