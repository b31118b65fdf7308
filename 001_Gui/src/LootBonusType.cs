// Why a loot came out bigger; the number is what the server sends.
public enum LootBonusType : ushort
{
    None = 0,
    Party = 1,
    Guild = 2,
    HappyHour = 3,
    Augment = 4
}
