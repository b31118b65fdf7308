// Ordered from lowest to highest so levels compare with < and >=; the options radio buttons
// follow this order and Custom comes last.
public enum GraphicsQuality
{
    Lowest,
    Low,
    Medium,
    High,
    Highest,
    Custom,
}
