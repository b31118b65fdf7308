/*
 * Base for ship sale popups: centres the dialog, stores the sale card, and requires subclasses to
 * implement DisableOffer.
 */
using Gui;

public abstract class GuiShipSaleDialog : Gui.GuiDialog
{
    protected readonly ShipSaleCard shipSaleCard;

    public GuiShipSaleDialog(ShipSaleCard shipSaleCard)
    {
        this.shipSaleCard = shipSaleCard;
        this.Align = Align.MiddleCenter;
    }

    public abstract void DisableOffer(uint guid);
}
