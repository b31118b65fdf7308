// Stand-in for the engine's standard image effects (GlobalFog, BloomAndFlares, MotionBlur): camera
// components that keep their settings; nothing is rendered.
using UnityEngine;

public class GlobalFog : MonoBehaviour
{
    public enum FogMode
    {
        AbsoluteYAndDistance,
        AbsoluteY,
        Distance,
        RelativeYAndDistance
    }

    public FogMode fogMode = FogMode.AbsoluteYAndDistance;
    public float startDistance = 200f;
    public float globalDensity = 1f;
    public Color globalFogColor = Color.grey;
    public Shader fogShader;
}

public class BloomAndFlares : MonoBehaviour
{
}

public class MotionBlur : MonoBehaviour
{
    public float blurAmount = 0.8f;
    public bool extraBlur;
}
