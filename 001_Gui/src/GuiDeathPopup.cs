/*
 * Builds an upsell popup shown after death, offering a store package. It fills card text and the
 * optional flavor image, lists the package items and any packaged cubits in a scroll panel, and
 * asks Payment for the package price asynchronously. The price arrives later through
 * OnPaymentPriceRecv. Hide closes the popup through GuiDialogPopupManager, which may then show the
 * next queued dialog. It opens the respawn dialog when m_deathDesc is set, and it unregisters the
 * price callback that the constructor registered.
 */
using UnityEngine;
using Gui;

internal class GuiDeathPopup : Gui.GuiPanel
{
    private const string mc_layout = "GUI/UpSell/Death_Feature.txt";
    private const int no_flavor_image_shrink = 220;
    private string packageName;
	
    /// <summary>
    /// The constructor is private, so instances come only from Show, which hands them to the popup
    /// queue.
    /// </summary>
    private GuiDeathPopup(GUICard guiCard, RewardCard bonusCard, uint discountAmount) : base(mc_layout)
    {
		var panelBG = Find<Gui.GuiPanel>("Panel_BG");
		var flavorImage = panelBG.Find<Gui.GuiImage>("image_flavor");
		var panelContainer = panelBG.Find<Gui.GuiPanel>("panel_container");
		var header = panelBG.Find<Gui.GuiLabel>("label_header");
		var shortDesc = panelContainer.Find<Gui.GuiLabel>("label_shortDescription");
		var desc = panelContainer.Find<Gui.GuiLabel>("label_longDescription");
		var discount = panelContainer.Find<Gui.GuiLabel>("label_discount");
		var buynow = panelContainer.Find<Gui.GuiButton>("button_buyNow");
		var pay = panelContainer.Find<Gui.GuiButton>("button_pay");
		var close = panelBG.Find<Gui.GuiButton>("button_close");
		var items = panelContainer.Find<Gui.GuiPanel>("panel_items");
		var panelTitleItem = panelContainer.Find<Gui.GuiLabel>("LabelName1");
		
		header.Text = guiCard.Name;
		shortDesc.Text = guiCard.ShortDescription;
		desc.Text = guiCard.Description;
		
		panelTitleItem.Text = "%$bgo.deathpopup.contents%";
		buynow.Text = "%$bgo.deathpopup.buy_now%";
		
		//Special popup for no TextureFlavor of death
		if(guiCard.GUITexturePath == string.Empty)
		{
			// Without a flavor texture, the container moves up by 220 and the background image,
			// the background panel and the popup itself each lose 220 in height, closing the gap
			// the image would leave.
			panelContainer.PositionY -= no_flavor_image_shrink;
			flavorImage.IsRendered = false;
			
			Gui.GuiImage panelBGImage = panelBG.Find<Gui.GuiImage>("image_panel_BG");
			panelBGImage.SizeY -= no_flavor_image_shrink;
			panelBG.SizeY -= no_flavor_image_shrink;
			SizeY -= no_flavor_image_shrink;
		}
		else
		{
			flavorImage.Texture = guiCard.GUITexture;
		}
		
		discount.Text = BsgoLocalization.Get( "%$bgo.deathpopup.discount%", discountAmount);
		
		// The price label stays as laid out until the callback fires. packageName is kept so Hide
		// can unregister the same package and handler.
		Game.Payment.QueryPackagePrice(bonusCard.Package, OnPaymentPriceRecv);
		packageName = bonusCard.Package;
		
		close.OnClick = Hide;
		buynow.OnClick = () =>
		{
			Game.Payment.OpenPaymentWindow(bonusCard.Package);
		};
		// Both buttons open the same payment window for the package.
		pay.OnClick = buynow.OnClick;
		
		Gui.GuiPanelVerticalScroll panels = new GuiPanelVerticalScroll();
		panels.Size = items.Size;
		items.AddChild(panels);
		foreach(ShipItem item in bonusCard.Items)
		{
			panels.AddChild(new GuiDeathPopupItem(item));
		}
		
		if(bonusCard.PackagedCubits > 0)
		{
			// The same fixed catalogue id is fetched in two views: the consumable view supplies
			// the card and icon, and the price view supplies the shop data for the row.
			var cubitShipConsumable = (Game.Catalogue.FetchCard(264733124, CardView.ShipConsumable) as ShipConsumableCard);
			var cubitCard = (Game.Catalogue.FetchCard(264733124, CardView.Price) as ShopItemCard);
	        var cubits = new ItemCountable();
	        cubits.Card = cubitShipConsumable;
	        cubits.Count = bonusCard.PackagedCubits;
	        cubits.ItemGUICard = cubitShipConsumable.GUICard;
	        cubits.ShopItemCard = cubitCard;
			
			panels.AddChild(new GuiDeathPopupItem(cubits));
		}
    }
	
	public override void Update()
	{
		base.Update ();
		// The popup is re-centred on every update, so it follows screen-size changes whatever its
		// layout position was.
		PositionCenter = new Vector2 (Screen.width / 2.0f, Screen.height / 2.0f);
	}

    public static void Show(GUICard guiCard, RewardCard bonusCard, uint discountAmount)
    {
		// Passing unique as false lets several death popups queue one behind another.
		GuiDialogPopupManager.ShowDialog(new GuiDeathPopup(guiCard, bonusCard, discountAmount), false);
    }
	
	public void Hide()
	{
		// Closing through the manager frees the queue before the respawn dialog is shown.
		GuiDialogPopupManager.CloseDialog();
		
        if (m_deathDesc != null)
            PlayerRespawnDialog.Show(m_deathDesc);
		
		Game.Payment.UnregisterPackagePrice(packageName, OnPaymentPriceRecv);
	}
	
	//Receive the Pricetag from the Storepackage
	public void OnPaymentPriceRecv(object paymentPrice)
	{
		//Update price on drop
		var panelBG = Find<Gui.GuiPanel>("Panel_BG");
		var panelContainer = panelBG.Find<Gui.GuiPanel>("panel_container");
		var cash = panelContainer.Find<Gui.GuiLabel>("label_cashValue");
		// The payment callback's price is treated as a string, and the cast throws if it is
		// anything else.
		cash.Text = BsgoLocalization.Get( "%$bgo.deathpopup.price%", (string)paymentPrice);
	}
    /// <summary>
    /// When this is non-null, Hide opens the respawn dialog with it after the popup closes.
    /// </summary>
    public DeathDesc m_deathDesc = null;
}
