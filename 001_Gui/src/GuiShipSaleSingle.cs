/*
 * Popup for a sale with one offer. It shows the sale title, the first offer's description and
 * image, and a button that opens the payment window for that offer. It also asks the server
 * whether the offer was already bought.
 */
using Gui;
using UnityEngine;

public class GuiShipSaleSingle : GuiShipSaleDialog
{
    private readonly GuiButton purchaseButton;

    public GuiShipSaleSingle(ShipSaleCard saleCard)
        : base(saleCard)
    {
        Texture2D background = ResourceLoader.Load<Texture2D>("GUI/Gui2/background_small_dark");
        m_backgroundImage.Texture = background;
        // Nine-slice edges of 8 px keep the background corners unstretched at the 812x392 size.
        m_backgroundImage.NineSliceEdge = new GuiElementPadding(new Rect(8, 8, 8, 8));
        Size = new Vector2(812, 392);

        AddChild(new GuiLabel(saleCard.GUICard.Description, Options.FontBGM_BT, 20), Align.UpCenter, new Vector2(0, 16));

        // Only the first entry of ShipSales is shown.
        RewardCard offer = shipSaleCard.ShipSales[0];

        GuiLabel ld = new GuiLabel(offer.GUICard.Description, Options.FontBGM_BT, 15);
        ld.SizeX = 780;
        ld.WordWrap = true;
        AddChild(ld, Align.UpCenter, new Vector2(0, 42));

        GuiImage image = new GuiImage(offer.GUICard.GUITexture);


        AddChild(image, Align.UpLeft, new Vector2(0, 94));

        // Package and group are copied into locals for the click handler to capture.
        string packageName = offer.Package;
        uint itemGroup = offer.ItemGroup;

        this.purchaseButton = new GuiButton("%$bgo.shipsale.viewshippack%");
        this.purchaseButton.OnClick = delegate() { Game.Payment.OpenPaymentWindow(packageName, itemGroup); };
        this.purchaseButton.Font = Gui.Options.FontBGM_BT;
        this.purchaseButton.FontSize = 14;
        this.purchaseButton.SizeX = 240;

        AddChild(this.purchaseButton, Align.DownCenter, new Vector2(0, -20));

        ShopProtocol.GetProtocol().RequestBoughtShipSaleOffer(offer.CardGUID); //otherwise client will not know about purchase

        this.OnClose = Gui.GuiDialogPopupManager.CloseDialog;
    }

    /// <summary>
    /// The guid is ignored, since this dialog has one offer. The button is disabled and the popup
    /// closed.
    /// </summary>
    public override void DisableOffer(uint guid)
    {
        this.purchaseButton.IsActive = purchaseButton.HandleMouseInput = false;
        Gui.GuiDialogPopupManager.CloseDialog();
    }
}
