/// <summary>
/// Amounts of the currencies an upgrade is paid in.
/// </summary>
public class CurrencyAmount
{
    /// <summary>
    /// Running totals that start at zero; Add accumulates into them one resource at a time.
    /// </summary>
    public float Cubits;
    public float Token;
    public float Tylium;
    public float Titanium;
    public float TuningKits;

    /// <summary>
    /// Adds amount to the field that matches resource, and a negative amount subtracts. Any other
    /// resource type matches no case and changes nothing.
    /// </summary>
    public void Add(ResourceType resource, float amount)
    {
        switch (resource)
        {
            case ResourceType.Cubits:
                Cubits += amount;
                break;
            case ResourceType.Token:
                Token += amount;
                break;
            case ResourceType.Tylium:
                Tylium += amount;
                break;
            case ResourceType.Titanium:
                Titanium += amount;
                break;
            case ResourceType.TuningKit:
                TuningKits += amount;
                break;
        }
    }
}
