/*
 * A hangar tile for one ship card. It shows the ship's picture, its name and a helmet marker, and
 * raises OnSelected when the mouse is released over it. PeriodicUpdate works out the name and
 * texture from whether the ship is owned or upgraded, and whether this ship or one of its variants
 * is the active ship. The selection highlight and hover colours come from the player's faction.
 * Positioning the tile also lays out the three variant buttons next to it.
 */
using System;

using UnityEngine;

namespace Gui.Hangar
{
	public class ShipIcon : GuiPanel
	{
		/// <summary>
		/// Ship ownership levels; this class does not read them itself.
		/// </summary>
		public enum ShipState
		{
			NotBought,
			Bought,
			Upgraded
		}
		public Action<ShipIcon> OnSelected;
		public ShipCard Card;
		public ShipCard ActiveShip;
		public const string varNormal = "GUI/BuyShip/ShipConfig/Button_dark";
		public const string varOver = "GUI/BuyShip/ShipConfig/Button_light";
		public const string varPressed = "GUI/BuyShip/ShipConfig/Buttons_fill";
		/// <summary>
		/// Owned, upgraded and faction are fixed at construction; only PeriodicUpdate reads them to
		/// choose the text and texture.
		/// </summary>
		private bool isOwned;
		private bool isSelected;
		private bool isUpgraded;
		private Faction faction;
		public GuiButton[] variantIcons = new GuiButton[3];
		/// <summary>
		/// True when the tile is for the local player. IsCommanded and the variant checks then
		/// compare against Game.Me's active ship instead of the ActiveShip field.
		/// </summary>
		private bool isMe = true;
		/// <summary>
		/// Cleared by ShowOverlay(false). This blocks both the hover and the highlight tint, but a
		/// tint can still be removed.
		/// </summary>
		private bool showOverlay = true;
		private readonly GuiLabel labelName = new GuiLabel();
		private readonly GuiImage image = new GuiImage();
		private readonly GuiImage helmet = new GuiImage("GUI/InfoJournal/helmet");
		public ShipIcon(Faction faction, ShipCard card, bool isOwned, bool isUpgraded, ShipCard activeShip, bool isMe)
		{
			this.faction = faction;
			Card = card;
			ActiveShip = activeShip;
			this.isOwned = isOwned;
			this.isUpgraded = isUpgraded;
			// The helmet sits near the lower right corner; it stays hidden until PeriodicUpdate
			// finds this ship, or one of its variants, is in command.
			this.Size = new Vector2(112f, 80f);
			this.isMe = isMe;
			this.AddChild(image, Align.UpCenter);
			this.AddChild(labelName, Align.UpCenter, new Vector2(0, 5));
			helmet.Position = new Vector2(-14, -17);
			this.AddChild(helmet, Align.DownRight);
			helmet.IsRendered = false;
			// All three variant buttons start with the dark texture for their normal, hover and
			// pressed states.
			for (int i = 0; i < 3; i++)
			{
				variantIcons[i] = new GuiButton(string.Empty, ShipIcon.varNormal, ShipIcon.varNormal, ShipIcon.varNormal);
			}
			// Runs once here so the label and texture are right before the first periodic tick.
			PeriodicUpdate();
		}
		public override Vector2 Position
		{
			get
			{
				return base.Position;
			}
			set
			{
				// The variant buttons are spaced by 80% of the first button's width and placed 28
				// below the tile. For example, if a button is 50 wide, they go at x-40, x and
				// x+40.
				base.Position = value;
				float yOffset = this.Position.y + 28f;
				float variantSize = variantIcons[0].SizeX * 0.8f;
				variantIcons[0].Position = new Vector2(Position.x - variantSize, yOffset);
				variantIcons[1].Position = new Vector2(Position.x, yOffset);
				variantIcons[2].Position = new Vector2(Position.x + variantSize, yOffset);
			}
		}
		public override bool MouseDown(float2 position, UnityEngine.KeyCode key)
		{
			// Pressing tints the tile at once. Release then fires OnSelected, whose handler
			// usually decides IsSelected.
			Highlight(true);
			return base.MouseDown(position, key);
		}
		public override void MouseEnter(float2 position, float2 previousPosition)
		{
			Hover();
			base.MouseEnter(position, previousPosition);
		}
		private void Hover()
		{
			if (!showOverlay)
				return;
			// The hover tint is slightly more opaque (0.9) than the highlight tint (0.8). Blue is
			// for Colonial players, red for the others.
			Color color = Game.Me.Faction == Faction.Colonial ? new Color(0.5f, 0.5f, 1f, 0.9f) : new Color(1f, 0.5f, 0.5f, 0.9f);
			image.OverlayColor = color;
			helmet.OverlayColor = color;
			labelName.OverlayColor = color;
		}
		private void Highlight(bool highlight)
		{
			if (highlight)
			{
				if (!showOverlay)
					return;
				Color color = Game.Me.Faction == Faction.Colonial ? new Color(0.5f, 0.5f, 1f, 0.8f) : new Color(1f, 0.5f, 0.5f, 0.8f);
				image.OverlayColor = color;
				helmet.OverlayColor = color;
				labelName.OverlayColor = color;
			}
			else
			{
				// Clearing runs even when showOverlay is false, so a tile can always lose its
				// tint.
				image.OverlayColor = null;
				helmet.OverlayColor = null;
				labelName.OverlayColor = null;
			}
		}
		public override void MouseLeave(float2 position, float2 previousPosition)
		{
			// A selected tile keeps its tint after the mouse leaves; other tiles return to normal.
			if (!IsSelected)
			{
				Highlight(false);
			}
			base.MouseLeave(position, previousPosition);
		}
		public override bool MouseUp(float2 position, UnityEngine.KeyCode key)
		{
			if (OnSelected != null)
			{
				OnSelected(this);
			}
			return base.MouseUp(position, key);
		}
		public bool IsSelected
		{
			get
			{
				return isSelected;
			}
			set
			{
				// Setting the property applies or removes the tint at once.
				isSelected = value;
				Highlight(isSelected);
			}
		}
		public override void PeriodicUpdate()
		{
			base.PeriodicUpdate();
			if (Card == null)
			{
				return;
			}
			// The helmet marks either the ship itself or one of its up to three variants as the
			// active ship.
			helmet.IsRendered = IsCommanded() || VariantCommanded();
			// The name shows for the local player when the card says the ship is owned, or when
			// the constructor flag says so.
			bool showName = (isMe && Card.HaveShip) || isOwned;
			labelName.Text = showName ? Card.ItemGUICard.Name : string.Empty;
			// An upgraded ship shows its next card's name. An active variant then overrides both
			// names, even when the name would otherwise be hidden.
			if (showName && isUpgraded && Card.NextCard != null)
			{
				labelName.Text = Card.NextCard.ItemGUICard.Name;
			}
			var vselected = VariantSelected();
			if (vselected != null)
			{
				labelName.Text = vselected.ItemGUICard.Name;
			}
			// The texture name joins the faction prefix and the HangarID, e.g. a Cylon ship with
			// HangarID 3 that is not owned loads "GUI/InfoJournal/Ships/Cylon3_notbought".
			string path = "GUI/InfoJournal/Ships/" + (faction == Faction.Cylon ? "Cylon" : "Human") + Card.HangarID;
			if (showName)
			{
				if (isUpgraded)
				{
					image.TexturePath = path + "_upgraded";
				}
				else
				{
					image.TexturePath = path;
				}
			}
			else
			{
				image.TexturePath = path + "_notbought";
			}
			// The picture is kept 15 units below the label's normal Y position.
			image.PositionY = labelName.PositionNormalY + 15;
		}
		[Gui2Editor]
		public HangarShip GetHangarShip()
		{
			return Card.GetHangarShip;
		}
		[Gui2Editor]
		public bool IsCommanded()
		{
			// For another player's tile, the ActiveShip card passed to the constructor is the
			// reference instead.
			if (isMe)
				return Game.Me.ActiveShip.Card.HangarID == Card.HangarID;
			return ActiveShip.HangarID == Card.HangarID;
		}
		public bool VariantCommanded()
		{
			ShipCard shipCard;
			// Variant indices 0 to 2 are tried; empty variant slots return null and are skipped.
			// Only the local player's tiles can match.
			for (int i = 0; i < 3; i++)
			{
				shipCard = StaticCards.Instance.ShipListCard.GetVariantShipCard(Card, (uint)i);
				if (shipCard != null && isMe)
				{
					if (Game.Me.ActiveShip.Card.HangarID == shipCard.HangarID)
						return true;
				}
			}
			return false;
		}
		public ShipCard VariantSelected()
		{
			{
				// Same search as VariantCommanded, but it returns the matching variant card so
				// PeriodicUpdate can show its name.
				for (int i = 0; i < 3; i++)
				{
					var shipCard = StaticCards.Instance.ShipListCard.GetVariantShipCard(Card, (uint)i);
					if (shipCard != null && isMe)
					{
						if (Game.Me.ActiveShip.Card.HangarID == shipCard.HangarID)
							return shipCard;
					}
				}
			}
			return null;
		}
		/// <summary>
		/// A later PeriodicUpdate sets the helmet's visibility again from the command state.
		/// </summary>
		public void ShowHelmet(bool show)
		{
			helmet.IsRendered = show;
		}
		public void ShowText(bool show)
		{
			labelName.IsRendered = show;
		}
		public void ShowOverlay(bool show)
		{
			showOverlay = show;
		}
	}
}
