/*
 * Fills one shop inventory row from a ship item and the container it sits in: an empty slot
 * number, or the item's picture, texts, action buttons and price. The constructor builds every
 * child panel once from the gui_slot_layout description. UpdateData is the only entry point for
 * content. It runs three private updaters in a fixed order, because the description step reads the
 * upper button's visibility, which the button step sets. Selection only shows or hides the
 * background highlight.
 */
using System;
using BsgoEditor.GUIEditor;
using UnityEngine;
using Object = UnityEngine.Object;


public class GUIShopInventorySlot : GUIPanel
{
	/// <summary>
	/// Selection highlight; hidden at construction and shown only while IsSelected is true.
	/// </summary>
	private GUIImageNew backgroundImage;
	
	private GUILabelNew slotNumLabel;
	private GUIImageNew itemImage;
	private GUIImageNew uniqueIconImage;
	private GUIImageNew genericIcon;
	
	private GUILabelNew titleLabel;
	private GUILabelNew shortDescLabel;
	private GUILabelNew subtitleLabel;
	
	private GUIButtonNew upperButton;
	private GUIButtonNew buysellButton;
	private GUIButtonNew detailsButton;
	
	private GUILabelNew costLabel;
	private GUIImageNew costImage1;
	private GUIImageNew costImage2;
	private GUILabelNew costLabel1;
	private GUILabelNew costLabel2;
	
	private GUIImageNew saleBanner;
	private GUILabelNew percentOffLabel;

	/// <summary>
	/// Layout positions and widths captured at construction, so that starter-kit and augment
	/// layouts can be computed from the original geometry on every update.
	/// </summary>
	private float2 titlePos;
	private float2 shortDescPos;
	private float titleWidth;
	private float shortDescWidth;

	private AtlasCache atlasCache = null;

	/// <summary>
	/// The texture the ShipIcon layout entry starts with, kept so each starter-kit update can put
	/// it back on genericIcon.
	/// </summary>
	private Texture2D starterKitGenericIcon;

	/// <summary>
	/// Default details-button textures, copied from buysellButton so DetailsBtnIsSaleBtn can
	/// restore them after showing the on-sale set.
	/// </summary>
	private Texture2D BuySaleBtnNormalTex;
	private Texture2D BuySaleBtnOverTex;
	private Texture2D BuySaleBtnPressedTex;

	private Texture2D BuySaleBtnOnSaleNormalTex;
	private Texture2D BuySaleBtnOnSaleOverTex;
	private Texture2D BuySaleBtnOnSalePressedTex;

	public enum InventoryPosition {
		First, Middle, Last};
	
	private bool isSelected;
	private int slotNumber;
	
	public GUIShopInventorySlot(InventoryPosition invPos, SmartRect parent) : base(parent)
	{
		IsRendered = true;
		
		JWindowDescription wd = BsgoEditor.GUIEditor.Loaders.LoadResource("GUI/EquipBuyPanel/gui_slot_layout");
			
		backgroundImage = ((wd["background_image"] as JImage).CreateGUIImageNew(root));
		backgroundImage.IsRendered = false;
		// The whole slot takes the size of the background image from the layout, even though that
		// image stays hidden until the slot is selected.
		root.Width = backgroundImage.Rect.width;
		root.Height = backgroundImage.Rect.height;
		
		
		backgroundImage.Texture =  ResourceLoader.Load<Texture2D>("GUI/Common/inv_selected_middle");
		
		AddPanel(backgroundImage);
		
		titleLabel = ((wd["title_label"] as JLabel).CreateGUILabelNew(root));
		titlePos = titleLabel.Position;
		titleWidth = titleLabel.Width;
		titleLabel.WordWrap = true;
		AddPanel(titleLabel);
		
		shortDescLabel = ((wd["short_desc_label"] as JLabel).CreateGUILabelNew(root));
		shortDescPos = shortDescLabel.Position;
		shortDescWidth = shortDescLabel.Width;
		shortDescLabel.WordWrap = true;
		AddPanel(shortDescLabel);
		
		subtitleLabel = ((wd["subtitle_label"] as JLabel).CreateGUILabelNew(root));
		subtitleLabel.WordWrap = true;
		AddPanel(subtitleLabel);
		
		costLabel = ((wd["cost_label"] as JLabel).CreateGUILabelNew(root));
		AddPanel(costLabel);
		
		costImage1 = ((wd["cubits_image"] as JImage).CreateGUIImageNew(root));
		AddPanel(costImage1);
		
		costImage2 = ((wd["tylium_image"] as JImage).CreateGUIImageNew(root));
		AddPanel(costImage2);
		
		costLabel1 = ((wd["cubits_label"] as JLabel).CreateGUILabelNew(root));
		AddPanel(costLabel1);
		
		costLabel2 = ((wd["tylium_label"] as JLabel).CreateGUILabelNew(root));
		AddPanel(costLabel2);
		
		itemImage = ((wd["item_image"] as JImage).CreateGUIImageNew(root));
		AddPanel(itemImage);
		
		slotNumLabel = ((wd["slot_num_label"] as JLabel).CreateGUILabelNew(root));
		AddPanel(slotNumLabel);
		
		buysellButton = ((wd["buysell_button"] as JButton).CreateGUIButtonNew(root));
		buysellButton.IsRendered = false;
		AddPanel(buysellButton);

		// Built from the same buysell_button description as buysellButton and moved 36 up, so it
		// stacks directly above it; only augments in the hold show it.
		upperButton = ((wd["buysell_button"] as JButton).CreateGUIButtonNew(root));
		upperButton.IsRendered = false;
		upperButton.PositionY -= 36;
		upperButton.TextLabel.AutoSize = true;
		AddPanel( upperButton );
		
		detailsButton = ((wd["details_button"] as JButton).CreateGUIButtonNew(root));
		detailsButton.IsRendered = false;
		AddPanel(detailsButton);
		
		uniqueIconImage = ( (wd["ShipTexture"] as JImage).CreateGUIImageNew(root));
		AddPanel(uniqueIconImage);

		genericIcon = ((wd["ShipIcon"] as JImage).CreateGUIImageNew(root));
		starterKitGenericIcon = genericIcon.Texture;
		genericIcon.TakeTextureSize();
		AddPanel( genericIcon );

		saleBanner = ( ( wd["SaleBanner"] as JImage ).CreateGUIImageNew( root ) );
		saleBanner.IsRendered = false;
		AddPanel( saleBanner );

		percentOffLabel = ((wd["percentOff"] as JLabel).CreateGUILabelNew(root));
		percentOffLabel.Font = Gui.Options.fontEurostileTRegCon;
		percentOffLabel.NormalColor = Color.black;
		percentOffLabel.Style.fontSize = 14;
		percentOffLabel.IsRendered = false;
		percentOffLabel.AutoSize = true;
		AddPanel( percentOffLabel );
		
		// Frames cut from item atlases are cached at 40 by 35, the same size used for non-icon
		// item images.
		atlasCache = new AtlasCache(new float2(40, 35));
		BuySaleBtnNormalTex = buysellButton.NormalTexture;
		BuySaleBtnOverTex = buysellButton.OverTexture;
		BuySaleBtnPressedTex = buysellButton.PressedTexture;

		BuySaleBtnOnSaleNormalTex = (Texture2D) ResourceLoader.Load("GUI/Common/Buttons/buysell_onsale_normal");
		BuySaleBtnOnSaleOverTex = (Texture2D) ResourceLoader.Load("GUI/Common/Buttons/buysell_onsale_over");
		BuySaleBtnOnSalePressedTex = (Texture2D) ResourceLoader.Load("GUI/Common/Buttons/buysell_onsale_pressed");
	}
	
	public bool IsSelected
	{
		get 
		{
			return isSelected;
		}
		// Writes only when the value changes, and the background highlight follows it.
		set 
		{
			if (isSelected != value)
			{
				isSelected = value;
				
				backgroundImage.IsRendered = value;
			}
		}
	}
	
	public int SlotNumber
	{
		get 
		{
			return slotNumber; 
		}
		set
		{
			slotNumber = value;
		}
	}
	
	/// <summary>
	/// Write-only; the handler goes straight to the buy or sell button, whose caption changes with
	/// the container.
	/// </summary>
	public Gui.AnonymousDelegate HandlerButton 
	{ 
		set 
		{
			buysellButton.Handler = value;
		}
	}
	
	public Gui.AnonymousDelegate HandlerDetailsButton 
	{ 
		set 
		{
			detailsButton.Handler = value;
		}
	}
	
	public GUIButtonNew UpperButton
	{
		get{ return upperButton; }
	}
 
	/// <summary>
	/// An item counts as present only if it is non-null and loaded; otherwise all three updaters
	/// draw an empty slot. upperButton is hidden first so that only UpdateBuySellDetailButtons can
	/// turn it on. UpdateItemImageAndDesc must run after it, because it narrows the description
	/// when the upper button shows. RecalculateAbsCoords runs last, since all three updaters move
	/// child panels.
	/// </summary>
	public void UpdateData(ShipItem item, ShopInventoryContainer container) {
		upperButton.IsRendered = false;
		bool slotHasItem = item != null && item.IsLoaded;
		
		UpdateBuySellDetailButtons(item, container, slotHasItem);
		UpdateItemImageAndDesc(item, container, slotHasItem);
		UpdatePriceData(item, container, slotHasItem);
		RecalculateAbsCoords();
	}

	private void UpdateItemImageAndDesc(ShipItem item, ShopInventoryContainer container, bool slotHasItem) {
		// Empty slot: shows the atlas's empty-item frame and the slot number, and hides every item
		// text and icon.
		if (!slotHasItem) {
			var emptyItemEntry = atlasCache.EmptyItem;
			itemImage.Texture = emptyItemEntry.Texture;
			itemImage.InnerRect = emptyItemEntry.FrameRect;
			itemImage.IsRendered = true;

			uniqueIconImage.IsRendered = false;
			genericIcon.IsRendered = false;

			slotNumLabel.IsRendered = true;
			slotNumLabel.Text = slotNumber.ToString();

			titleLabel.IsRendered = false;
			shortDescLabel.IsRendered = false;
			subtitleLabel.IsRendered = false;
			return;
		}

		// Ship-paint systems are drawn from their own icon texture over the full rect instead of
		// an atlas frame, and they get no level subtitle.
		bool hasIcon = (item is ShipSystem) && ( item as ShipSystem ).Card.SlotType == ShipSlotType.ship_paint;

		bool isStarterKit = item is StarterKit;

		var atlasEntry = atlasCache.GetCachedEntryBy(item.ItemGUICard.GUIAtlasTexturePath, item.ItemGUICard.FrameIndex);
			
		// Starter kits show their own icon plus the shared generic icon in place of the item
		// image; each icon takes its texture's size.
		if (isStarterKit) {
			uniqueIconImage.Texture = ( (StarterKit)item ).Card.icon;
			uniqueIconImage.TakeTextureSize();
			uniqueIconImage.InnerRect = new Rect(0,0,1,1);
			genericIcon.Texture = starterKitGenericIcon;
			genericIcon.InnerRect = new Rect(0, 0, 1, 1);
			genericIcon.TakeTextureSize();
		} else {
			itemImage.Texture = hasIcon ? item.ItemGUICard.GUIIconTexture : atlasEntry.Texture;
			itemImage.InnerRect = hasIcon ? new Rect(0, 0, 1, 1) : atlasEntry.FrameRect;
			itemImage.Height = hasIcon ? 40 : 35;
		}

		uniqueIconImage.IsRendered = isStarterKit;
		genericIcon.IsRendered = isStarterKit;
		itemImage.IsRendered = !isStarterKit;

		slotNumLabel.IsRendered = false;

		// For a starter kit the title moves right by half the icon width and loses the full icon
		// width, so its right edge stays put. For example, with an icon 40 wide the title moves 20
		// right and becomes 40 narrower.
		titleLabel.Position = isStarterKit ? titlePos + new float2(uniqueIconImage.Width/2, 0) : titlePos;
		titleLabel.Width = isStarterKit ? titleWidth - uniqueIconImage.Width : titleWidth;
		titleLabel.Text = item.ItemGUICard.Name;
		titleLabel.IsRendered = true;

		shortDescLabel.Position = isStarterKit ? shortDescPos + new float2(uniqueIconImage.Width/2, 0) : shortDescPos;
		shortDescLabel.Width = isStarterKit ? shortDescWidth - uniqueIconImage.Width : shortDescWidth;

		// Final description width: starter kits lose the icon width. Other items lose the upper
		// button's width when that button shows, and move left by half of it, so the left edge
		// stays and the text clears the button on the right.
		if ( isStarterKit ) {
			shortDescLabel.Width = shortDescWidth - uniqueIconImage.Width;
		} else if ( upperButton.IsRendered ) {
			shortDescLabel.Width = shortDescWidth - upperButton.Width;
			shortDescLabel.Position = shortDescLabel.Position - new float2(upperButton.Width/2, 0);
		} else {
			shortDescLabel.Width = shortDescWidth;
		}

		shortDescLabel.Text = item.ItemGUICard.ShortDescription;
		
		// Texts longer than 60 characters are cut to their first 60 and get "..." appended.
		if(!string.IsNullOrEmpty(shortDescLabel.Text) && shortDescLabel.Text.Length > 60)
		{
			shortDescLabel.Text = shortDescLabel.Text.Substring(0,60) + "...";
		}
		
		shortDescLabel.IsRendered = true;
		
		// Countable items show their count outside the store. Non-paint ship systems show level
		// and max level. Anything else shows an empty subtitle. The subtitle is hidden for starter
		// kits.
		if (item is ItemCountable && container != ShopInventoryContainer.Store) {
			subtitleLabel.Text = "%$bgo.shop.count% " + (item as ItemCountable).Count;
		} else if (item is ShipSystem && !hasIcon) {
			subtitleLabel.Text = "%$bgo.shop.level%" + (item as ShipSystem).Card.Level +
			"   %$bgo.shop.max_level%" + (item as ShipSystem).Card.MaxLevel;
		} else {
			subtitleLabel.Text = string.Empty;
		}

		subtitleLabel.IsRendered = !isStarterKit;
	}

	private void UpdateBuySellDetailButtons(ShipItem item, ShopInventoryContainer container, bool slotHasItem) {
		// Starter kits and empty slots get neither action button.
		if ( item is StarterKit || !slotHasItem) {
			detailsButton.IsRendered = false;
			buysellButton.IsRendered = false;
			return;
		}

		if (container == ShopInventoryContainer.Hold) {
			bool isAugment = ( item is ItemCountable ) && ( (ItemCountable)item ).Card.IsAugment;
			buysellButton.TextLabel.Text = "%$bgo.shop.salvage%";
			// In the hold, augments also get the upper button: loot-type augments get the
			// augment-item caption, all others get activate.
			upperButton.IsRendered = isAugment;

			if(isAugment) {
				if((item as ItemCountable).Card.Action == AugmentActionType.LootItem) {
					upperButton.TextLabel.Text = "%$bgo.inflight_shop.button_augment_item%";
				} else {
					upperButton.TextLabel.Text = "%$bgo.shop.activate%";
				}
			}
			// Salvage shows only if the item can be sold, any countable has a count above zero,
			// and the GUI card level is below 8.
			buysellButton.IsRendered = item.ShopItemCard.CanBeSold && (!(item is ItemCountable) || (item as ItemCountable).Count > 0) && item.ItemGUICard.Level < 8;

		} else if (container == ShopInventoryContainer.Store) {
			buysellButton.TextLabel.Text = "%$bgo.shop.requisition%";
			buysellButton.IsRendered = true;	
		} else if (container == ShopInventoryContainer.Locker) {
			buysellButton.TextLabel.Text = "%$bgo.shop.to_hold%";
			buysellButton.IsRendered = true;		
		}

		detailsButton.IsRendered = true;
		// In the store the details button always uses the plain details caption and normal
		// textures; elsewhere the item decides.
		if (container == ShopInventoryContainer.Store) {
			detailsButton.TextLabel.Text = "%$bgo.shop.inv_detailsbutton%";
			DetailsBtnIsSaleBtn(false);
		} else {
			SetDetailsButtonText(item);
		}

		detailsButton.TextLabel.MakeCenteredRect();
		buysellButton.TextLabel.MakeCenteredRect();
	}

	/// <summary>
	/// Upgradeable ship systems below max level get the upgrade caption, drawn with the on-sale
	/// textures if any upgrade level is discounted. Every other item falls through to the plain
	/// details caption with normal textures.
	/// </summary>
	private void SetDetailsButtonText(ShipItem item) {
		if (item is ShipSystem) {
			var card = (item as ShipSystem).Card;
			if (card.UserUpgradeable && card.Level < card.MaxLevel) {
				detailsButton.TextLabel.Text = "%$bgo.shop.inv_upgradebutton%";
				DetailsBtnIsSaleBtn((item as ShipSystem).IsAnyUpgradeLevelOnSale());
				return;
			}
		}
		detailsButton.TextLabel.Text = "%$bgo.shop.inv_detailsbutton%";
		DetailsBtnIsSaleBtn(false);
	}

	/// <summary>
	/// Swaps all three button-state textures together, so the normal, hover and pressed looks stay
	/// consistent.
	/// </summary>
	private void DetailsBtnIsSaleBtn(bool paintBtnOrange) {
		if (paintBtnOrange) {
			detailsButton.NormalTexture = BuySaleBtnOnSaleNormalTex;
			detailsButton.OverTexture = BuySaleBtnOnSaleOverTex;
			detailsButton.PressedTexture = BuySaleBtnOnSalePressedTex;
		} else {
			detailsButton.NormalTexture = BuySaleBtnNormalTex;
			detailsButton.OverTexture = BuySaleBtnOverTex;
			detailsButton.PressedTexture = BuySaleBtnPressedTex;
		}
	}

	/// <summary>
	/// All cost parts and the sale banner are hidden first, so earlier contents cannot linger; they
	/// are shown again only as the price entries require.
	/// </summary>
	private void UpdatePriceData(ShipItem item, ShopInventoryContainer container, bool slotHasItem) {
		costImage1.IsRendered = false;
		costLabel1.IsRendered = false;

		costImage2.IsRendered = false;
		costLabel2.IsRendered = false;

		saleBanner.IsRendered = false;
		percentOffLabel.IsRendered = false;

		if (slotHasItem) {
			var isStore = container == ShopInventoryContainer.Store;
			// The store shows the buy price. Everywhere else the sell price is shown, multiplied
			// by Quality for ship systems; for example 150 times 0.5 shows as "75.0".
			var price = isStore ? item.ShopItemCard.BuyPrice : item.ShopItemCard.SellPrice;
			int costItemCount = 0;
			bool isPriceNull = true;
			// lastPanel chains the layout: each icon goes 3 to the right of the previous panel,
			// starting from costLabel, and its amount goes right of the icon.
			GUIPanel lastPanel = costLabel;
			int xSpace = 3;
			float qualityMultiplier = 1;
			if (!isStore && item is ShipSystem)
				qualityMultiplier = (item as ShipSystem).Quality;

			foreach (var pair in price.items) {
				float tmpPrice = pair.Value * qualityMultiplier;
				// In the store an item discount turns on the banner and the percent label, and the
				// discounted amount is what gets shown.
				if (container == ShopInventoryContainer.Store) {
					var discount = Shop.FindItemDiscount(item.CardGUID);
					if (discount != null) {
						saleBanner.IsRendered = true;
						percentOffLabel.IsRendered = true;
						tmpPrice = discount.ApplyDiscount(tmpPrice);
						percentOffLabel.Text = "-" + discount.Percentage + "%";
					}
				}

				if (pair.Value > 0) {
					// The first entry enumerated uses the first icon and label pair; every later
					// entry writes into the second pair, so with more than two currencies the last
					// one shown wins. Entries of zero are skipped but still advance the count, so
					// a lone positive second entry uses the second pair.
					if (costItemCount == 0) {
						costImage1.Texture = ResourceLoader.Load<Texture2D>(pair.Key.GUICard.GUIIcon);
						costImage1.Size = new float2(costImage1.Texture.width, costImage1.Texture.height);
						costImage1.IsRendered = true;
						costLabel1.Text = tmpPrice.ToString("#0.0");
						costLabel1.IsRendered = true;
						// On sale the amount is drawn in the label's over color instead of its
						// normal color.
						costLabel1.StyleColor = saleBanner.IsRendered ? costLabel1.OverColor : costLabel1.NormalColor;

						costLabel1.MakeCenteredRect();

						costImage1.PlaceRightOf(lastPanel, xSpace);
						costLabel1.PlaceRightOf(costImage1, xSpace);
						lastPanel = costLabel1;
					} else {
						costImage2.Texture = ResourceLoader.Load<Texture2D>(pair.Key.GUICard.GUIIcon);
						costImage2.Size = new float2(costImage2.Texture.width, costImage2.Texture.height);
						costImage2.IsRendered = true;
						costLabel2.Text = tmpPrice.ToString("#0.0");
						costLabel2.IsRendered = true;
						costLabel2.StyleColor = saleBanner.IsRendered ? costLabel2.OverColor : costLabel2.NormalColor;

						costLabel2.MakeCenteredRect();

						costImage2.PlaceRightOf(lastPanel, xSpace);
						costLabel2.PlaceRightOf(costImage2, xSpace);
						lastPanel = costLabel2;
					}
				}
				if (pair.Value > 0) {
					isPriceNull = false;
				}
				costItemCount++;
			}

			costLabel.IsRendered = true;
			// If no entry is above zero, or there are none, the cost caption and the first amount
			// stay hidden.
			if (isPriceNull) {
				costLabel1.Text = "%$bgo.EquipBuyPanel.gui_slot_layout.for_free%";
				costLabel1.IsRendered = false;
				costLabel.IsRendered = false;
				costLabel1.PlaceRightOf(costLabel, 3);
			}



		} else {
			costLabel.IsRendered = false;
		}
	}
}
