/// <summary>
/// Ordered from lowest to highest so levels compare with &lt; and &gt;=; the options radio buttons
/// follow this order and Custom comes last.
/// </summary>
public enum GraphicsQuality
{
    Lowest,
    Low,
    Medium,
    High,
    Highest,
    Custom,
}
