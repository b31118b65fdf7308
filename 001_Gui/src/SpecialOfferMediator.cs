/*
 * A message-driven view that manages the special offer button and the happy-hour layer. On
 * UiCreated it creates both hidden. Level messages enable or disable the button per level type,
 * and hub-menu toggles show it only while an offer is active. ShowSpecialOffer opens the
 * happy-hour layer when happy hour is active, or the generic special offer dialog otherwise.
 */
using Bigpoint.Core.Mvc.Messaging;
using Bigpoint.Core.Mvc.View;
using UnityEngine;
using Gui;

/// <summary>
/// Initial creation of SpecialOfferView.
/// Listens for the message to open the special offer dialog.
/// </summary>
public class SpecialOfferMediator : View<Message>
{
    /// <summary>
    /// Passed to the base constructor as this view's name.
    /// </summary>
    public const string NAME = "SpecialOfferMediator";

    private SpecialOfferButton specialOfferButton;
    private HappyHourLayer specialOfferView;

    public SpecialOfferMediator() : base(NAME)
    {
    }

    public override void OnAfterAttach()
    {
        // These five messages are the ones ReceiveMessage handles.
        AddMessageInterest(Message.UiCreated);
        AddMessageInterest(Message.LevelStarted);
        AddMessageInterest(Message.LoadNewLevel);
        AddMessageInterest(Message.GuiToggleHubMenuVisibility);
        AddMessageInterest(Message.ShowSpecialOffer);
    }

    public override void ReceiveMessage(IMessage<Message> message)
    {
        switch (message.Id)
        {
            case Message.UiCreated:
                CreateSpecialOfferView();
                CreateSpecialOfferButton();
                break;

            case Message.LevelStarted:
                // The message data must be a GameLevel. RegisterCallbacks then applies the current
                // offer state, which still only shows the button where the level enabled it.
                ToggleVisibility((GameLevel)message.Data);
				specialOfferButton.RegisterCallbacks();
                break;

            case Message.LoadNewLevel:
                // Disables and hides the button while a new level loads.
                specialOfferButton.IsEnabledInLevel = specialOfferButton.IsRendered = false;
                break;

            case Message.GuiToggleHubMenuVisibility:
                var toggle = (bool)message.Data;
                if (specialOfferButton != null)
                {
                    // Shows the button only when the toggle is on and an offer is active, and it
                    // still needs IsEnabledInLevel.
                    specialOfferButton.IsRendered = toggle && Game.SpecialOfferManager.IsSpecialOffer();
                }
                break;

            case Message.ShowSpecialOffer:
                //Happy Hour pops up exclusively
                if (Game.SpecialOfferManager.IsHappyHourActive())
                {
                    specialOfferView.Show(Game.SpecialOfferManager.SpecialOfferCard);
                }
                else
                {
                    GuiSpecialOfferDialog.Show();
                }
                break;
        }
    }

    private void ToggleVisibility(GameLevel level)
    {
        if (specialOfferButton == null)
        {
            return;
        }

        // Room levels always allow the button; space levels allow it unless they are story or
        // tournament; any other level type leaves the state unchanged.
        if (level is RoomLevel)
        {
            specialOfferButton.IsEnabledInLevel = specialOfferButton.IsRendered = true;
            return;
        }

        var spaceLevel = level as SpaceLevel;
        if (spaceLevel == null)
        {
            return;
        }

        specialOfferButton.IsEnabledInLevel = specialOfferButton.IsRendered = !spaceLevel.IsStory && !spaceLevel.IsTournament;
        
        if (specialOfferButton.IsEnabledInLevel)
        {
            // Only enabled space levels hand the button to the combat GUI; room levels return
            // before this point.
            base.SendMessage(Message.AddToCombatGui, specialOfferButton);
        }
    }

    private void CreateSpecialOfferButton()
    {
        // Parented under the right sidebar's slot for the special offer button.
        specialOfferButton = UguiTools.CreateChild<SpecialOfferButton>("SpecialOfferButton", AccordeonSidebarRightUgui.Instance.SpecialOfferButton.transform);
        specialOfferButton.IsRendered = false; // initially set the button to invisible
    }

    private void CreateSpecialOfferView()
    {
        var prefab = Resources.Load<GameObject>(Paths.Ui.Prefabs + "/HappyHourLayer");
        var go = UguiTools.CreateChild(prefab, UguiTools.GetCanvas(BsgoCanvas.Windows).transform);

        // The instance is created under the Windows canvas and deactivated, so it stays hidden
        // until Show is called.
        specialOfferView = go.GetComponent<HappyHourLayer>();
        go.SetActive(false);
    }
}
