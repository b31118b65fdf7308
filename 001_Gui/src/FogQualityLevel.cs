/// <summary>
/// Fog detail settings with values 0, 1 and 2, from Low to High.
/// </summary>
public enum FogQualityLevel
{
    Low,
    Medium,
    High
}
