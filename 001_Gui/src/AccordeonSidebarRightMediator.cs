/*
 * Shows and hides the bottom-right HUD sidebar in response to game messages. The mediator
 * registers its message interests after attach. UiCreated must arrive before any other handled
 * message, because it fetches the sidebar view that every other branch uses. When the loading
 * screen is gone, the sidebar is handed to the combat GUI. Level changes and death hide it, and a
 * level load shows it again. The options and help windows hide it only for as long as they are
 * open.
 */
using UnityEngine;

using Bigpoint.Core.Mvc.View;
using Bigpoint.Core.Mvc.Messaging;

/// <summary>
/// This mediator controls the visibility of the sidebar in the HUD's bottom right section.
/// </summary>
public class AccordeonSidebarRightMediator : View<Message>
{
    public const string NAME = "AccordeonSidebarRightMediator";

    /// <summary>
    /// Stays null until UiCreated is received, so every other branch depends on that message coming
    /// first.
    /// </summary>
    private AccordeonSidebarRightUgui sidebarRight;
    /// <summary>
    /// Set only when an options or help window hid a visible sidebar, so closing such a window
    /// restores only what opening it hid.
    /// </summary>
    private bool hiddenByBigWindow;

    public AccordeonSidebarRightMediator() : base(NAME) { }

    public override void OnAfterAttach()
    {
        base.AddMessageInterest(Message.UiCreated);
        base.AddMessageInterest(Message.LoadingScreenDestroyed);
        base.AddMessageInterest(Message.LoadNewLevel);
        base.AddMessageInterest(Message.LevelLoaded);
        base.AddMessageInterest(Message.Death);
        base.AddMessageInterest(Message.GuiToggleHubMenuVisibility);
        base.AddMessageInterest(Message.OptionsWindowOpened);
        base.AddMessageInterest(Message.OptionsWindowClosed);
        base.AddMessageInterest(Message.HelpWindowOpened);
        base.AddMessageInterest(Message.HelpWindowClosed);
    }

    public override void ReceiveMessage(IMessage<Message> message)
    {
        switch (message.Id)
        {
            case Message.LevelLoaded:
                {
                    // The sidebar is shown only when a room level is present; in any other kind of
                    // level it stays as it was.
                    if (RoomLevel.GetLevel() != null)
                    {
                        this.sidebarRight.IsRendered = true;
                    }
                }
                break;

            case Message.LoadingScreenDestroyed:
                {
                    FacadeFactory.GetInstance().SendMessage(Message.AddToCombatGui, this.sidebarRight);
                }
                break;

            case Message.UiCreated:
                {
                    this.sidebarRight = AccordeonSidebarRightUgui.Instance;
                }
                break;

            case Message.LoadNewLevel:
                {
                    this.sidebarRight.IsRendered = false;
                    // Cleared here so that a flag left over from before the level change cannot
                    // show the sidebar again when a window later closes.
                    this.hiddenByBigWindow = false;
                }
                break;

            case Message.Death:
                {
                    this.sidebarRight.IsRendered = false;
                }
                break;

            case Message.GuiToggleHubMenuVisibility:
                {
                    // The message data is cast directly, so this message must carry a bool.
                    bool show = (bool)message.Data;
                    this.sidebarRight.IsRendered = show;
                }
                break;

            case Message.OptionsWindowOpened:
            case Message.HelpWindowOpened:
                {
                    // Example: after Death hides the sidebar, opening and then closing the options
                    // window leaves it hidden, because the flag is never set.
                    if (this.sidebarRight.IsRendered)
                    {
                        this.hiddenByBigWindow = true;
                        this.sidebarRight.IsRendered = false;
                    }
                }
                break;

            case Message.OptionsWindowClosed:
            case Message.HelpWindowClosed:
                {
                    // When both an options window and a help window are open, the first close
                    // clears the flag and shows the sidebar again.
                    if (this.hiddenByBigWindow)
                    {
                        this.hiddenByBigWindow = false;
                        this.sidebarRight.IsRendered = true;
                    }
                }
                break;
        }
    }
}
