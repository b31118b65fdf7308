/// <summary>
/// Defines what each notification gives the views: type, colour category, text and whether to show.
/// It also holds the global switches that several subclasses read in their Show properties.
/// </summary>
public abstract class OnScreenNotification
{
    public abstract OnScreenNotificationType NotificationType { get; }
    public abstract NotificationCategory Category { get; }

    public abstract string TextMessage { get; }
    public abstract bool Show { get; }
    
    public static bool ShowMiningShipMessages{ get; set; }

    public static bool ShowExperienceMessages{ get; set; }

    public static bool ShowHeavyFightingMessages{ get; set; }

    public static bool ShowOutpostMessages{ get; set; }

    public static bool ShowAugmentMessages{ get; set; }
    
    public static bool ShowAssignmentMessages{ get; set; }
}
