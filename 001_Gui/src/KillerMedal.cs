/// <summary>
/// The medal rank awarded to a killer, sent as a byte.
/// </summary>
public enum KillerMedal : byte
{
    None = 0,
    GoldMedal = 1,
    SilverMedal = 2,
    BronzeMedal = 3,
}
