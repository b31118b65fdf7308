// Bit 29 of a space object's id (see SpaceObject.ExtractFactionGroup).
public enum FactionGroup : byte
{
    Group0 = 0,
    Group1 = 1,
}
