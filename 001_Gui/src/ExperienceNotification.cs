/// <summary>
/// Wraps an experience gain. The caller's raw byte is cast to the nested ExperienceType and kept
/// with the amount, the text shows only the amount, and visibility follows the global
/// ShowExperienceMessages switch.
/// </summary>
public class ExperienceNotification : OnScreenNotification
{
    readonly ExperienceType experienceType;
    readonly int amount;
    readonly NotificationCategory category;

    public ExperienceNotification(byte experienceType, int amount)
    {
        // The cast does no range check, so a byte outside None through LootMin is kept as an
        // unnamed enum value.
        this.experienceType = (ExperienceType) experienceType;
        this.amount = amount;
    }

    public int Amount
    {
        get { return amount; }
    }

    public ExperienceType ExperienceMessageType
    {
        get { return experienceType; }
    }

    public override OnScreenNotificationType NotificationType
    {
        get { return OnScreenNotificationType.Experience; }
    }

    public override NotificationCategory Category
    {
        get { return NotificationCategory.Neutral; }
    }

    public override string TextMessage
    {
        get { return Gui.BsgoLocalization.Get("%$bgo.notif.xp_gained%", Amount); }
    }

    public override bool Show
    {
        get { return OnScreenNotification.ShowExperienceMessages; }
    }

    public enum ExperienceType : byte
    {
        None, LootFull, LootReduced, LootMin
    }
}
