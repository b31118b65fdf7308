/// <summary>
/// Augment action kinds numbered 0 to 5, with None as zero.
/// </summary>
public enum AugmentActionType
{
    None = 0,
    SkillTime = 1,
    Lock = 2,
    SwitchFaction = 3,
    Teleport = 4,
    LootItem = 5
}
