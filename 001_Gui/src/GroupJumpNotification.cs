/// <summary>
/// Group jump messages; each state is localised once, in the constructor.
/// </summary>
public class GroupJumpNotification : OnScreenNotification
{
    public enum GroupJumpState
    {
        NoMembers, // Tell player there are not enough group members
        NotifyIncluded, // Notify player he is included in the jump
        NotifyDestination, // Notify the group where they are going
        NotifyMemberCancel, // Notify player that another player has canceled jump
        NotifyLeaderCancel, // The leader has canceled the jump
        NotifyNeedTylium // Notify player he needs tylium for the jump
    }
    
    readonly string message;

    /// <summary>
    /// messageParam has to match the state: a SectorCard for NotifyDestination and a string for
    /// NotifyMemberCancel. Any other type throws on the cast.
    /// </summary>
    public GroupJumpNotification(GroupJumpState jumpState, object messageParam = null)
    {
        switch(jumpState)
        {
            case GroupJumpState.NoMembers:
                message = Gui.BsgoLocalization.Get("%$bgo.group_jump.notify_no_members%");
                break;

            case GroupJumpState.NotifyIncluded:
                message = Gui.BsgoLocalization.Get("%$bgo.group_jump.notify_included%");
                break;
        
            case GroupJumpState.NotifyDestination:
                // A null param makes the GUICard access throw; the other states ignore the param
                // or pass it through.
                var sectorCard = (SectorCard)messageParam;
                
                message = Gui.BsgoLocalization.Get("%$bgo.group_jump.notify_destination%", sectorCard.GUICard.Name);
                break;
        
            case GroupJumpState.NotifyMemberCancel:
                string memberName = (string)messageParam;

                message = Gui.BsgoLocalization.Get("%$bgo.group_jump.notify_member_cancel%", memberName);
                break;
        
            case GroupJumpState.NotifyLeaderCancel:
                message = Gui.BsgoLocalization.Get("%$bgo.group_jump.notify_leader_cancel%");
                break;
        
            case GroupJumpState.NotifyNeedTylium:
                // The param is passed through untyped as the format argument.
                message = Gui.BsgoLocalization.Get("%$bgo.group_jump.notify_need_tylium%", messageParam);
                break;
        }
    }

    public override OnScreenNotificationType NotificationType
    {
        get { return OnScreenNotificationType.GroupJump; }
    }

    public override NotificationCategory Category
    {
        get { return NotificationCategory.Neutral; }
    }

    public override string TextMessage
    {
        get { return message; }
    }

    public override bool Show
    {
        get { return true; }
    }
}
