// What a zone's info panel shows.
public enum ZoneInfoType : byte
{
    None = 0,
    Scavenger = 1
}
