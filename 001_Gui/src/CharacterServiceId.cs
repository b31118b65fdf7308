// Read and written as a uint.
public enum CharacterServiceId : uint
{
    FactionSwitch = 1,
    NameChange = 2,
}
