/*
 * Shows one ship slot on the shop paper doll: an open or closed background, the equipped item's
 * icon with a discount halo, a slot-type letter when the slot is empty, and an upgrade button. The
 * constructor builds every child from a loaded layout resource and hides most of them. UpdateData
 * caches the slot, decides which children render, swaps the button between its normal and sale
 * texture sets, and moves the panel to the active ship's paper-doll position for that slot. A
 * click forwards the cached slot to the HandlerUpgradeButton delegate, but only when the slot
 * holds a system.
 */
using UnityEngine;

public class GUIShopPaperDollSlot : GUIPanel {
	
	#region attributes
	private readonly GUIImageNew backgroundOpenImage;
	private readonly GUIImageNew backgroundClosedImage;
	private readonly GUIImageNew itemImage;
    private readonly GUIImageNew discountHalo;
	private readonly GUILabelNew slottypeLabel;
	private readonly GUIButtonNew upgradeButton;
	private readonly AtlasCache atlasCache;
	/// <summary>
	/// The last slot given to UpdateData. The tooltip and the button click read it, and it stays
	/// null until the first update.
	/// </summary>
	private ShipSlot cashedSlot;
    private readonly Texture2D UpgradeBtnNormalTex, UpgradeBtnOverTex, UpgradeBtnPressedTex; //the three textures for a normal upgradebtn
    private readonly Texture2D UpgradeBtnOnSaleNormalTex, UpgradeBtnOnSaleOverTex, UpgradeBtnOnSalePressedTex; //the three textures for a sale upgradebtn

	/// <summary>
	/// Set once the slot-type label has been shrunk, so that later updates keep the smaller font
	/// and skip measuring again.
	/// </summary>
	private bool textResized;
	private bool isClosed;
	public delegate void dHandler(ShipSlot slot);
	private dHandler handlerUpgradeButton;
	#endregion
	
	#region properties
	public bool IsClosed {
		get {
			return isClosed;
		}
		// After any assignment exactly one of the two backgrounds renders: the closed one for
		// true, the open one for false.
		set {
			isClosed = value;
			if(value) {
				backgroundClosedImage.IsRendered = true;
				backgroundOpenImage.IsRendered = false;
			} else {
				backgroundClosedImage.IsRendered = false;
				backgroundOpenImage.IsRendered = true;
			}
		}
	}
	
	public dHandler HandlerUpgradeButton {
		set {
			handlerUpgradeButton = value;
		}
	}
	#endregion
	
	#region constructor

	public GUIShopPaperDollSlot(SmartRect parent) : base(parent) {
		var Loader = BsgoEditor.GUIEditor.Loaders.LoadResource("GUI/EquipBuyPanel/gui_pdslot_layout");

		backgroundOpenImage = (Loader["background_image"] as BsgoEditor.GUIEditor.JImage).CreateGUIImageNew(root);
    	backgroundOpenImage.Position = new float2(0f, 0f);
		// The panel takes the size of the open background, so every other child is placed inside
		// that area.
		root.Width = backgroundOpenImage.Rect.width;
		root.Height = backgroundOpenImage.Rect.height;
		AddPanel(backgroundOpenImage);
		
		backgroundClosedImage = (Loader["background_closed_image"] as BsgoEditor.GUIEditor.JImage).CreateGUIImageNew(root);
        backgroundClosedImage.IsRendered = false;
        backgroundClosedImage.Position = new float2(0f, 0f);
		AddPanel(backgroundClosedImage);
				
		itemImage = (Loader["item_image"] as BsgoEditor.GUIEditor.JImage).CreateGUIImageNew(root);
        itemImage.IsRendered = false;
		AddPanel(itemImage);

        discountHalo = (Loader["discountHalo"] as BsgoEditor.GUIEditor.JImage).CreateGUIImageNew(root);
        discountHalo.IsRendered = false;
        AddPanel(discountHalo);

		slottypeLabel = (Loader["slottype_label"] as BsgoEditor.GUIEditor.JLabel).CreateGUILabelNew(root);
        slottypeLabel.IsRendered = false;
		AddPanel(slottypeLabel);
		
		upgradeButton = (Loader["upgrade_button"] as BsgoEditor.GUIEditor.JButton).CreateGUIButtonNew(root);
		upgradeButton.Handler = new Gui.AnonymousDelegate(OnUpgardeButton);
        upgradeButton.IsRendered = false;
		AddPanel(upgradeButton);
		
		// Icons are looked up through this cache, which is built for 40 by 35 frames.
		atlasCache = new AtlasCache(new float2(40, 35));

        // The button's own textures are saved before any swap, so UpgradeBtnIsSaleBtn can switch
        // back to them later.
        UpgradeBtnNormalTex = upgradeButton.NormalTexture;
        UpgradeBtnOverTex = upgradeButton.OverTexture;
        UpgradeBtnPressedTex = upgradeButton.PressedTexture;
        UpgradeBtnOnSaleNormalTex = (Texture2D)ResourceLoader.Load("GUI/GalaxyMap/smallbutton_onsale");
        UpgradeBtnOnSaleOverTex = (Texture2D)ResourceLoader.Load("GUI/GalaxyMap/smallbutton_onsale_over");
        UpgradeBtnOnSalePressedTex = (Texture2D)ResourceLoader.Load("GUI/GalaxyMap/smallbutton_onsale_click");
		
	}
	#endregion

	#region methods

	public override bool OnShowTooltip(float2 position) {
		// While a confirm window is open, no tooltip is shown. Otherwise only a slot without a
		// system gets the slot-type text, and every other case clears advancedTooltip.
		if(Game.GUIManager.Find<GUIShopConfirmWindow>() != null) {
			//no tooltip for upgrade confirm windows!
			return false;
		}
		
		if (cashedSlot != null && cashedSlot.System == null) {
            SetTooltip(GetTooltipText(cashedSlot));
        } else {
			advancedTooltip = null;
		}
		return base.OnShowTooltip(position);
	}
	
	public void UpdateData(ShipSlot slot) {
		cashedSlot = slot;

        // The halo is only updated when a system exists. An empty slot keeps whatever halo state
        // it had before.
        if(slot.System != null) {
            discountHalo.IsRendered = slot.System.IsAnyUpgradeLevelOnSale();
        }
		
		if (slot.System != null && slot.System.IsLoaded) {
			// Update icon
			AtlasEntry entry = atlasCache.GetCachedEntryBy(slot.System.ItemGUICard.GUIAtlasTexturePath, slot.System.ItemGUICard.FrameIndex);
			itemImage.IsRendered = true;
			itemImage.Texture = entry.Texture;
			itemImage.InnerRect = entry.FrameRect;
			
            upgradeButton.IsRendered = true;
			// A system at its max level, or one the user cannot upgrade, gets the info caption
			// instead of the upgrade caption.
			if (slot.System.Card.Level == slot.System.Card.MaxLevel || !slot.System.Card.UserUpgradeable) {
				upgradeButton.TextLabel.Text = "%$bgo.etc.slot_info%";
			} else {
				upgradeButton.TextLabel.Text = "%$bgo.shop.inv_upgradebutton%";
			}
			UpgradeBtnIsSaleBtn(slot.System.IsAnyUpgradeLevelOnSale());
		} else {
		
            itemImage.IsRendered = false;
			upgradeButton.IsRendered = false;
		}

		if(slot.IsLoaded && slot.System == null) {
			slottypeLabel.Text = Gui.CharacterStatus.InflightShop.PaperdollSlot.GetEmptySlotFirstLetter(slot.Card.SystemType);
			// Fitting works in steps. If the parsed text is wider than 30 at the current size, it
			// is retried at 16, and if still wider than 30 it drops to 12. Text that fits at first
			// leaves textResized false, so it is measured again on the next call.
			if(!textResized) {
				var textSize = TextUtility.CalcTextSize(Gui.Tools.ParseMessage(slottypeLabel.Text),slottypeLabel.Font,slottypeLabel.FontSize);
				if(textSize.width > 30) {
					slottypeLabel.FontSize = 16;
					textSize = TextUtility.CalcTextSize(Gui.Tools.ParseMessage(slottypeLabel.Text),slottypeLabel.Font,16);
					if(textSize.width > 30) {
						slottypeLabel.FontSize = 12;
					}
					textResized = true;
				}
			}
			slottypeLabel.IsRendered = true;
		
		} else {
			slottypeLabel.IsRendered = false;
		}

		if(slot.IsLoaded) {
			var slotId = slot.Card.SlotId;
			var currentShipLevel = Game.Me.ActiveShip.Card.Level;
			// The position comes from the layout entry whose SlotId matches, taken from the big
			// paper-doll layouts for the active ship's current level.
			Position = Game.Me.ActiveShip.Card.PaperdollLayoutBig.GetSlotLayouts(currentShipLevel).Find(layout => layout.SlotId == slotId).Position;
			RecalculateAbsCoords();
		}
	}

    /**
     * paints the upgradeButton orange if a unit is on level sale
     */
    private void UpgradeBtnIsSaleBtn(bool paintBtnOrange) {
        if (paintBtnOrange)
        {
            upgradeButton.NormalTexture = UpgradeBtnOnSaleNormalTex;
            upgradeButton.OverTexture = UpgradeBtnOnSaleOverTex;
            upgradeButton.PressedTexture = UpgradeBtnOnSalePressedTex;
        }
        else
        {
            upgradeButton.NormalTexture = UpgradeBtnNormalTex;
            upgradeButton.OverTexture = UpgradeBtnOverTex;
            upgradeButton.PressedTexture = UpgradeBtnPressedTex;
        }
    }
	/// <summary>
	/// Builds a text key from the slot card's SystemType. A null slot or a null card gives the
	/// generic slot key.
	/// </summary>
	public static string GetTooltipText(ShipSlot slot) {
		if (slot != null && slot.Card != null) {
			return "%$bgo.shop." + slot.Card.SystemType + "%";
		} else {
			return "%$bgo.shop.slot%";
		}
	}
	
	protected void OnUpgardeButton() {
		// All three must be set before the handler runs, so a click on an empty or not-yet-updated
		// slot does nothing.
		if(handlerUpgradeButton != null && cashedSlot != null && cashedSlot.System != null) {
			handlerUpgradeButton(cashedSlot);
		}
	}
	#endregion
}
