/// <summary>
/// Anything whose drawing is switched on and off through IsRendered.
/// </summary>
public interface IGUIRenderable
{
    bool IsRendered { get; set; }
}
