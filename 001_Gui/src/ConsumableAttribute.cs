/// <summary>
/// A sorting tag of a consumable (e.g. "standard" ammo), which the paperdoll's reload picks by.
/// </summary>
public class ConsumableAttribute : IProtocolRead
{
    public string Attribute = string.Empty;

    public static explicit operator string(ConsumableAttribute attribute)
    {
        return attribute.Attribute;
    }

    public void Read(BgoProtocolReader r)
    {
        Attribute = r.ReadString();
    }
}
