/*
 * Builds and shows a popup for the current special offer, with its description, a live countdown
 * to the bonus end and a button that takes the offer. The constructor registers the dialog with
 * GuiDialogPopupManager before adding children, so Show only needs to construct one. Each Draw
 * refreshes the countdown text and hides it while IsHappyHourActive is false.
 */
using Gui;
using UnityEngine;

public class GuiSpecialOfferDialog : GuiDialog
{
    private readonly GuiLabel timeRemaining;
    public GuiSpecialOfferDialog()
    {
        GuiDialogPopupManager.ShowDialog(this, true);
        var specialOffer = Game.SpecialOfferManager.SpecialOfferCard;
        var background = ResourceLoader.Load<Texture2D>("GUI/SpecialOffer/background_specialoffer");
        m_backgroundImage.Texture = background;
        Size = m_backgroundImage.Size;

        

        var description = new GuiLabel(Options.FontBGM_BT, 15)
                              {
                                  Text = specialOffer == null ? "%$bgo.etc.special_offer_text%" : specialOffer.GUICard.Description,
                                  WordWrap = true,
                                  SizeX = 340,
                                  Position = new Vector2(60, 60)
                              };
        AddChild(description);

        timeRemaining = new GuiLabel(Options.FontBGM_BT, 40)
                            {
                                Text = Tools.FormatTime((float)(Game.SpecialOfferManager.SpecialOfferBonusEndTime - Game.TimeSync.ServerTime)),
                                WordWrap = true,
                                SizeX = 340,
                                Position = new Vector2(220, 320)
                            };
        AddChild(timeRemaining);

        // setting close button
        Align = Align.MiddleCenter;
        CloseButton.Position = new Vector2(-21, 29);
        // Closing hands the dialog back to the popup manager that showed it.
        OnClose = GuiDialogPopupManager.CloseDialog;

        var getButton = new GuiButton("%$bgo.etc.special_offer_get_button%") {Size = new Vector2(300,30)};
        // The button only forwards to SpecialOfferManager; the dialog keeps no offer state of its
        // own.
        getButton.Pressed = Game.SpecialOfferManager.ProceedSpecialOffer;
        AddChild(getButton, Align.DownCenter, new Vector2(0, -50));
    }

    [Gui2Editor]
    public static void Show()
    {
        new GuiSpecialOfferDialog();
    }

    public override void Draw()
    {
        timeRemaining.IsRendered = Game.SpecialOfferManager.IsHappyHourActive();
        timeRemaining.Text = Tools.FormatTime((float)(Game.SpecialOfferManager.SpecialOfferBonusEndTime - Game.TimeSync.ServerTime));
        base.Draw();
    }
}
