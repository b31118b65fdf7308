// A special event the server reports with a loot message (a ushort); its banner text is
// "bgo.special_action." plus the lower-cased name.
public enum SpecialAction : ushort
{
    None = 0,
}
