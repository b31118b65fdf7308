/*
 * Popup for a sale with several offers. Each offer gets an OfferPanel in a row, and the panel is
 * stored in a dictionary keyed by its RewardCard. DisableOffer can then gray out and disable the
 * panel whose card GUID the server reports as bought. The constructor asks about each offer's
 * bought state, so those reports can arrive while the dialog is open.
 */
using System.Collections.Generic;
using Gui;
using UnityEngine;

public class GuiShipSaleTriple : GuiShipSaleDialog
{
    private readonly RewardCard[] offers;
    private readonly Dictionary<RewardCard, OfferPanel> offerPanels = new Dictionary<RewardCard, OfferPanel>();

    public GuiShipSaleTriple(ShipSaleCard saleCard)
        : base(saleCard)
    {
        Texture2D background = ResourceLoader.Load<Texture2D>("GUI/DailyBonus/background_giveaway");
        m_backgroundImage.Texture = background;
        // The dialog takes the exact pixel size of its background texture.
        Size = new Vector2(background.width, background.height);

        this.AddChild(new GuiLabel(saleCard.GUICard.Description, Options.FontBGM_BT, 20), Align.UpCenter, new Vector2(0, 25));

        this.offers = this.shipSaleCard.ShipSales;


        for (int i = 0; i < this.offers.Length; i++)
        {
            OfferPanel offerPanel = new OfferPanel(this.offers[i]);

            // Panels step 262 px apart from x=21, and the third gets 2 px extra. For example, i=2
            // gives 21+524+2=547.
            AddChild(offerPanel, Align.UpLeft, new Vector2(21 + i * 262 + (i == 2 ? 2 : 0), 80));
            // Adding the same RewardCard twice would throw, because keys must be unique.
            this.offerPanels.Add(this.offers[i], offerPanel);

            ShopProtocol.GetProtocol().RequestBoughtShipSaleOffer(this.offers[i].CardGUID); //otherwise client will not know about purchase
        }

        this.OnClose = Gui.GuiDialogPopupManager.CloseDialog;
    }

    /// <summary>
    /// Grays the image and description of the first offer whose GUID matches and disables its buy
    /// button. A GUID that matches nothing changes nothing.
    /// </summary>
    public override void DisableOffer(uint guid)
    {
        for (int i = 0; i < this.offers.Length; i++)
        {
            RewardCard offer = this.offers[i];
            if (offer.CardGUID == guid)
            {
                OfferPanel offerPanel = this.offerPanels[offer];

                offerPanel.Image.OverlayColor = Color.gray;
                offerPanel.DescriptionLabel.OverlayColor = Color.gray;
                offerPanel.BuyButton.IsActive = offerPanel.BuyButton.HandleMouseInput = false;
                break;
            }
        }
    }

    /// <summary>
    /// A 240x280 column for one offer. The description is at the top, the offer image 40 px down
    /// with a pack and plus icon layered over it, and the buy button at y=251.
    /// </summary>
    private class OfferPanel : GuiPanel
    {
        private readonly GuiImage image;
        private readonly GuiLabel descriptionLabel;
        private readonly GuiButton buyButton;

        public OfferPanel(RewardCard card)
            : base(new Vector2(240, 280), Vector2.zero)
        {
            this.image = new GuiImage(card.GUICard.GUITexture);
            AddChild(this.Image, Align.UpLeft, new Vector2(0, 40));
            
            AddChild(new GuiImage(ResourceLoader.Load<Texture2D>("GUI/ShipSale/upgrade_pack")), Align.UpLeft, new Vector2(94, 104));
            AddChild(new GuiImage(ResourceLoader.Load<Texture2D>("GUI/ShipSale/icon_plus")), Align.UpLeft, new Vector2(106, 116));

            this.descriptionLabel = new GuiLabel(card.GUICard.Description, Options.FontBGM_BT, 17);
            this.DescriptionLabel.Style.fixedWidth = 230;
            this.DescriptionLabel.WordWrap = true;
            AddChild(this.DescriptionLabel, Align.UpLeft, new Vector2(4, 12));

            this.buyButton = new GuiButton("%$bgo.shipsale.viewshippack%");

            string packageName = card.Package;
            uint itemGroup = card.ItemGroup;

            // Opens the payment window for this offer's package and item group, captured when the
            // panel was built.
            this.BuyButton.OnClick = delegate() { Game.Payment.OpenPaymentWindow(packageName, itemGroup); };
            this.BuyButton.Font = Gui.Options.FontBGM_BT;
            this.BuyButton.FontSize = 14;
            this.BuyButton.SizeX = 240;

            AddChild(this.BuyButton, Align.UpLeft, new Vector2(0, 251));
        }

        public GuiImage Image
        {
            get { return this.image; }
        }

        public GuiLabel DescriptionLabel
        {
            get { return this.descriptionLabel; }
        }

        public GuiButton BuyButton
        {
            get { return this.buyButton; }
        }
    }
}
