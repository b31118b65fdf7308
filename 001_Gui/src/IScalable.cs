// A GUI editor element whose size is saved with its layout.
public interface IScalable
{
    float2 Size { get; }
}
