/*
 * Shows the active ship's blueprint picture with one slot panel per ship slot on top, plus a sale
 * banner and an uninstall-all button. UpdateData reloads the blueprint only when it changes and
 * grows the slot panel list to match the data. It feeds each visible panel its ship slot and marks
 * a slot closed unless the given item can go into it. GetSlotId maps a position back to a slot
 * index.
 */
using System.Collections.ObjectModel;
using System.Collections.Generic;
using BsgoEditor.GUIEditor;
using System;
using Paperdolls.PaperdollLayoutBig;
using UnityEngine;
using Object = UnityEngine.Object;


public class GUIShopPaperDoll : GUIPanel {
	private readonly GUIImageNew paperDollImage;
	private readonly GUIImageNew banner;
	private readonly GUILabelNew bannerPercent;
	private GUIShopUninstallAllWindow uninstallAllConfirm;

	private readonly List<GUIShopPaperDollSlot> slots = new List<GUIShopPaperDollSlot>();
	/// <summary>
	/// Blueprint texture name last loaded, so UpdateData reloads the image only when the ship's
	/// layout names a different one.
	/// </summary>
	private string oldTexture = string.Empty;



	/// <summary>
	/// Kept so that slot panels created after the handler was set also receive it.
	/// </summary>
	private GUIShopPaperDollSlot.dHandler handlerUpgradeButton;

	public GUIShopPaperDoll(SmartRect parent) : base(parent) {
		IsRendered = true;

		Texture2D transparentTexture = Gui.TextureCache.Get(Color.black);


		paperDollImage = new GUIImageNew(transparentTexture, root);
		paperDollImage.IsRendered = false;
		AddPanel(paperDollImage);


		var bgImage = ResourceLoader.Load<Texture2D>("GUI/EquipBuyPanel/DetailsWindow/banner");
		banner = new GUIImageNew(bgImage);
		banner.Position = new float2(231, -182);
		AddPanel(banner);

		bannerPercent = new GUILabelNew(string.Empty);
		bannerPercent.Font = Gui.Options.FontBGM_BT;
		bannerPercent.FontSize = 15;
		bannerPercent.Size = new float2(50,40);
		bannerPercent.Text = string.Empty;
		bannerPercent.Alignment = TextAnchor.UpperLeft;
		AddPanel(bannerPercent);

		var uninstallAll = new GUIButtonNew("%$bgo.shop.uninstall_all%");
		uninstallAll.TextLabel.Font = Gui.Options.FontBGM_BT;
		uninstallAll.TextLabel.FontSize = 12;
		uninstallAll.Position = new float2(100, 242);
		uninstallAll.Size = new float2(280, 18);
		uninstallAll.TextLabel.Alignment = TextAnchor.MiddleCenter;
		// The confirm window is created on the first click and reused afterwards.
		uninstallAll.Handler = () => {
			if (uninstallAllConfirm == null) {
				uninstallAllConfirm = new GUIShopUninstallAllWindow(root);
				AddPanel(uninstallAllConfirm);
			}
			uninstallAllConfirm.Show();
		};
		AddPanel(uninstallAll);
	}

	/// <summary>
	/// Passes the handler to existing slots and stores it for slots created later.
	/// </summary>
	public GUIShopPaperDollSlot.dHandler HandlerUpgradeButton {
		set {
			handlerUpgradeButton = value;
			foreach (GUIShopPaperDollSlot slot in slots) {
				slot.HandlerUpgradeButton = value;
			}
		}
	}

	/// <summary>
	/// Shows the banner if any equipped system has a discounted upgrade level. A single shared
	/// percentage shows as, for example, "20%". Different percentages show the smallest with a plus
	/// in a smaller font, so discounts of 10 and 25 give "10+%". The -1 and 100000 starting values
	/// never show, because without a discount the banner stays hidden.
	/// </summary>
	private void UpdateSaleBanner( ReadOnlyCollection<ShipSlot> dataSlots ) {
		bool hasDiscount = false;
		float maxDiscountPercE = -1f;
		float minDiscountPercE = 100000f;
		foreach ( var slot in dataSlots ) {
			if ( slot.System != null && slot.System.IsAnyUpgradeLevelOnSale() ) {
				hasDiscount = true;
				maxDiscountPercE = Mathf.Max(maxDiscountPercE, slot.System.FindDiscountInUpgradeLevels().Percentage);
				minDiscountPercE = Mathf.Min(minDiscountPercE, slot.System.FindDiscountInUpgradeLevels().Percentage);
			}
		}
		string text = maxDiscountPercE.ToString();
		bannerPercent.Font = Gui.Options.FontBGM_BT;
		if (Math.Abs(minDiscountPercE-maxDiscountPercE) > 0.01f) {
			bannerPercent.FontSize = 12;
			bannerPercent.Position = new float2(253, -180);
			text = minDiscountPercE + "+";
		} else {
			bannerPercent.FontSize = 15;
			bannerPercent.Position = new float2(255, -180);
		}
		bannerPercent.Text = text + "%";
		banner.IsRendered = bannerPercent.IsRendered = hasDiscount;
	}

	public void UpdateData( ShipCard shipCard, ReadOnlyCollection<ShipSlot> dataSlots, ShipItem closedExceptItem ) {
		UpdateSaleBanner(dataSlots);

		PaperdollLayoutBig layout = shipCard.PaperdollLayoutBig;
		if (layout != null) {
			// Reloads the blueprint when the image is still hidden or the layout's texture name
			// changed, then resizes the panel to it.
			if (!paperDollImage.IsRendered || oldTexture != layout.BlueprintTexture) {
				oldTexture = layout.BlueprintTexture;

				paperDollImage.IsRendered = true;
				paperDollImage.Texture = Resources.Load("GUI/EquipBuyPanel/" +
				                                        BgoUtils.FactionUiFolder(shipCard.Faction) +
				                                        layout.BlueprintTexture_) as Texture2D;
				paperDollImage.TakeTextureSize();
				root.Width = paperDollImage.Rect.width;
				root.Height = paperDollImage.Rect.height;
				RecalculateAbsCoords();
			}
		}

		// Slot panels are only ever added, never removed; any beyond the data count are hidden
		// instead.
		if (dataSlots.Count > slots.Count) {
			int create = dataSlots.Count - slots.Count;
			for (int i = 0; i < create; i++){
				var slot = new GUIShopPaperDollSlot(this.root);
				slot.HandlerUpgradeButton = handlerUpgradeButton;
				AddPanel(slot);
				slots.Add(slot);
			}				
		}



		for (int i = 0; i < slots.Count; i++){
			if (i < dataSlots.Count){
				var shipSlot = dataSlots[i];
				slots[i].UpdateData(shipSlot);
				slots[i].IsRendered = true;
				slots[i].IsClosed = IsSlotClosed(shipCard, closedExceptItem, shipSlot);

			} else {
				slots[i].IsRendered = false;
			}
		}	
	}

	/// <summary>
	/// A slot is open only for a loaded, unbroken ship system that matches the ship's tier and the
	/// slot's type and meets the ship's restrictions. A slot without a card, a null item or a
	/// non-system item always gives closed. Paint slots also require the paint's ship card to equal
	/// the active ship's card.
	/// </summary>
	private bool IsSlotClosed(ShipCard shipCard, ShipItem closedExceptItem, ShipSlot slot) {
		if(slot.Card == null || closedExceptItem == null || !(closedExceptItem is ShipSystem)) {
			return true;
		}
		
		var systemToEquip = (closedExceptItem as ShipSystem);
		
		if((!systemToEquip.IsLoaded) || systemToEquip.IsBroken || 
			 ( shipCard.Tier != systemToEquip.Card.Tier ) ||
			 ( slot.Card.SystemType != systemToEquip.Card.SlotType ) ||
			 ( !systemToEquip.MeetsShipRestrictions( shipCard.ShipObjectKey, shipCard.ShipRoles )) ) {
			return true;
		}
		
		if(slot.Card.SystemType == ShipSlotType.ship_paint && !systemToEquip.PaintCard.shipCard.Equals( Game.Me.ActiveShip.Card )) {
			return true;
		}
		
		return false;
	}

	/// <summary>
	/// Returns the index of the first slot panel containing the point, or -1 if none does.
	/// </summary>
	public int GetSlotId( float2 fromPos ) {
		for ( int i = 0; i < slots.Count; i++ )
			if ( slots[i].Contains( fromPos ) )
				return i;
		return -1;
	}
}
