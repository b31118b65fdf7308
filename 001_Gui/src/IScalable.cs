/// <summary>
/// A GUI editor element whose size is saved with its layout.
/// </summary>
public interface IScalable
{
    float2 Size { get; }
}
