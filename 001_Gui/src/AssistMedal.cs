/// <summary>
/// Byte-backed medal grades from 1 to 3, with None as zero.
/// </summary>
public enum AssistMedal : byte
{
    None = 0,
    GoldMedal = 1,
    SilverMedal = 2,
    BronzeMedal = 3
}
