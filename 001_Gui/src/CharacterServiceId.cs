/// <summary>
/// Read and written as a uint.
/// </summary>
public enum CharacterServiceId : uint
{
    FactionSwitch = 1,
    NameChange = 2,
}
