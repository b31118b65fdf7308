/*
 * Fills one shop or inventory slot panel from a game item card, working on child elements that
 * Initialize finds by name in the layout; each constructor calls Initialize. With no card,
 * SetProperties shows an empty slot: a region of the item atlas plus a 1-based slot number, with
 * all text and cost hidden. With a card, it first calls the GUICard overload for icon, name and
 * short description. It then sets the extra line by item type, fills the cost panel and attaches a
 * tooltip to the background button.
 */
using BsgoEditor.GUIEditor;
using UnityEngine;

namespace Gui.GameItem
{
	[UseInGuiEditor("GUI/_NewGui/layout/GameItemLayouts/gameItemPanelLayout.txt")]
	public class GuiGameItemPanel : GuiItemPanelBase
	{
		[HideInInspector] private GuiImage m_itemIcon;
		[HideInInspector] private GuiLabel m_itemName;
		[HideInInspector] private GuiLabel m_itemDescription;
		[HideInInspector] private GuiLabel m_extraContent;
		[HideInInspector] private GuiCostPanel m_costPanel;
		[HideInInspector] private GuiLabel m_itemNumber;
		[HideInInspector] private GuiButton m_backgroundButton;

		public GuiGameItemPanel() : base(UseInGuiEditor.GetDefaultLayout<GuiGameItemPanel>())
		{
			this.Initialize();
		}

		public GuiGameItemPanel(GuiGameItemPanel copy) : base(copy)
		{
			this.Initialize();
		}
		
		public GuiGameItemPanel(JGameItemPanel json) : base(json)
		{
			this.Initialize();
		}

		public override GuiElementBase CloneElement()
		{
			return new GuiGameItemPanel(this);
		}

		public override JElementBase Convert2Json()
		{
			return new JGameItemPanel(this);
		}

		public override void EditorUpdate()
		{
			base.EditorUpdate();
		}

		public override void EditorDraw()
		{
			base.EditorDraw();
		}

		/// <summary>
		/// Must run after the base constructor has built the children, because each Find looks up
		/// an element by its layout name.
		/// </summary>
		public void Initialize()
		{
			this.m_itemIcon = Find<GuiImage>("itemIcon");
			this.m_itemName = Find<GuiLabel>("itemName");
			this.m_itemDescription = Find<GuiLabel>("itemDescription");
			this.m_extraContent = Find<GuiLabel>("extraContent");
			this.m_costPanel = Find<GuiCostPanel>("CostPanel");
			this.m_itemNumber = Find<GuiLabel>("itemNumber");
			this.m_backgroundButton = Find<GuiButton>("backgroundButton");
		}

		public override bool SetProperties(GameItemCard item, bool condensedVersion)
		{
			ItemCard = item;
			if (ItemCard == null)
			{
				// The icon size is read first and written back after the texture and source rect
				// change, so the layout's size is what remains.
				Vector2 iconSize = this.m_itemIcon.Size;
				this.m_itemIcon.Texture = ResourceLoader.Load<Texture2D>("GUI/Inventory/items_atlas");
				// The source rect is given as fractions of the texture size: the rightmost 40
				// pixels of width from y 0, 35 pixels tall. For a 512-wide atlas, x is 472/512 ≈
				// 0.922 and width is 40/512 ≈ 0.078.
				this.m_itemIcon.SourceRect = new Rect
				{
					x = (m_itemIcon.Texture.width - GuiItemPanelBase.ms_atlasSourceRectSmall.x) / m_itemIcon.Texture.width,
					y = 0,
					width = GuiItemPanelBase.ms_atlasSourceRectSmall.x / m_itemIcon.Texture.width,
					height = GuiItemPanelBase.ms_atlasSourceRectSmall.y / m_itemIcon.Texture.height
				};
				this.m_itemIcon.Size = iconSize;
				this.m_itemNumber.IsRendered = true;
				// Slot numbers start at zero, so slot 0 is shown as "1".
				this.m_itemNumber.Text = (SlotNumber + 1).ToString();
				this.m_itemNumber.PositionCenter = this.m_itemIcon.PositionCenter;
				
				this.m_itemName.IsRendered = false;
				this.m_itemDescription.IsRendered = false;
				this.m_extraContent.IsRendered = false;
				this.m_costPanel.IsRendered = false;
			}
			else
			{
				this.SetProperties(ItemCard.ItemGUICard, GuiItemPanelBase.ms_atlasSourceRectSmall);

				// Paint systems are ship systems too, but they must not get the level line below.
				bool isPaint = ItemCard is ShipSystem && (ItemCard as ShipSystem).Card.SlotType == ShipSlotType.ship_paint ;

				if (ItemCard is ItemCountable)
				{
					this.m_extraContent.Text = "%$bgo.shop.count%" + (ItemCard as ItemCountable).Count;
					this.m_extraContent.IsRendered = true;
				}
				else if (ItemCard is ShipSystem && !isPaint)
				{
					this.m_extraContent.Text = "%$bgo.shop.level%" + (ItemCard as ShipSystem).Card.Level + "   %$bgo.shop.max_level%" + (item as ShipSystem).Card.MaxLevel;
					this.m_extraContent.IsRendered = true;
				}
				else
				{
					this.m_extraContent.Text = string.Empty;
					this.m_extraContent.IsRendered = false;
				}
				
				this.m_costPanel.SetProperties(ItemCard, true);
				if (ItemCard is ShipCard)
				{
					// Ship card tooltips are set only when the card's IsLoaded event fires; other
					// items get theirs at once.
					ItemCard.IsLoaded.AddHandler(() => { this.m_backgroundButton.SetShipToolTip((ItemCard as ShipCard), CurrentContainer); });
				}
				else
				{
					this.m_backgroundButton.SetStoreToolTip(ItemCard, CurrentContainer);
				}
				this.m_backgroundButton.ToolTip.UseMousePosition = false;
				this.m_itemNumber.IsRendered = false;
			}
			// Every path reports true and leaves the panel rendered.
			return IsRendered = true;
		}

		public override bool SetProperties(GUICard guiCard, Vector2 elementSize)
		{
			// The card's GUI card is replaced with the one passed in; when called from the
			// overload above, this is the same object.
			if (ItemCard != null)
			{
				ItemCard.ItemGUICard = guiCard;
			}
			if (guiCard != null)
			{
				Vector2 iconSize = this.m_itemIcon.Size;
				guiCard.SetGuiImage(ref m_itemIcon, elementSize);
				this.m_itemIcon.Size = iconSize;
				this.m_itemName.Text = guiCard.Name;
				this.m_itemName.IsRendered = true;
				this.m_itemDescription.Text = guiCard.ShortDescription;
				this.m_itemDescription.IsRendered = true;
				IsRendered = true;
				return true;
			}
			// A null card hides the panel and returns false; the item overload ignores this
			// result.
			IsRendered = false;
			return false;
		}
	}
}
