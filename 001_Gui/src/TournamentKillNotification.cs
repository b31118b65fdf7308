/*
 * On-screen notification for personal tournament kill events. The constructor picks a localization
 * key from the message type, formats it once with the points value and stores the result, which
 * TextMessage returns. Show always returns true, and the category is always positive.
 */
using System;
using Gui;

public class TournamentKillNotification : OnScreenNotification 
{
    private const string TXT_ENVIRONMENT_KILL = "%$bgo.tournament.personal.environment_kill%";
    private const string TXT_KILL_SHOT = "%$bgo.tournament.personal.kill_shot%";
    private const string TXT_KILLING_SPREE = "%$bgo.tournament.personal.killing_spree%";
    private const string TXT_CONTRIBUTION_KILL = "%$bgo.tournament.personal.kill_contribution%";
    private const string TXT_ACE_KILL = "%$bgo.tournament.personal.ace_kill%";
    private const string TXT_NEMESIS_KILL = "%$bgo.tournament.personal.nemesis_kill%";
    private const string TXT_REVENGE_KILL = "%$bgo.tournament.personal.revenge_kill%";
    private const string TXT_TOP_GUN_KILL = "%$bgo.tournament.personal.top_gun_kill%";

    private readonly string message;

    public TournamentKillNotification(PersonalTournamentMessage messageType, int points)
    {
        // A message type not listed in the switch leaves the key null, and null is what is passed
        // to the localizer.
        string messageKey = null;
        switch (messageType)
        {
            case PersonalTournamentMessage.Environment:
                messageKey = TXT_ENVIRONMENT_KILL;
                break;
            case PersonalTournamentMessage.Kill:
                messageKey = TXT_KILL_SHOT;
                break;
            case PersonalTournamentMessage.KillingSpree:
                messageKey = TXT_KILLING_SPREE;
                break;
            case PersonalTournamentMessage.AceKill:
                messageKey = TXT_ACE_KILL;
                break;
            case PersonalTournamentMessage.NemesisKill:
                messageKey = TXT_NEMESIS_KILL;
                break;
            case PersonalTournamentMessage.RevengeKill:
                messageKey = TXT_REVENGE_KILL;
                break;
            case PersonalTournamentMessage.TopGunKill:
                messageKey = TXT_TOP_GUN_KILL;
                break;
            case PersonalTournamentMessage.ContributionKill:
                messageKey = TXT_CONTRIBUTION_KILL;
                break;
        }
        // The text is built once here with points as its argument, so a later language change does
        // not alter this notification.
        message = Gui.BsgoLocalization.Get(messageKey, points);
    }

    public override OnScreenNotificationType NotificationType { get { return OnScreenNotificationType.TournamentKill; } }
    public override NotificationCategory Category { get { return NotificationCategory.Positive; } }
    public override string TextMessage { get { return message; } }
    /// <summary>
    /// Unlike the virus notification, which depends on an inherited setting, this one is always
    /// shown.
    /// </summary>
    public override bool Show { get { return true; } }
}
