/*
 * Abstract base for item panels. It holds the item card, the shop container and the slot number
 * for subclasses to read. It declares the two SetProperties overloads: one fills from a game item,
 * the other from a GUI card with an icon size. It also sizes the panel to fit its rendered
 * content.
 */
using UnityEngine;

namespace Gui.GameItem
{
	public abstract class GuiItemPanelBase : GuiPanel
	{
		public static Vector2 ms_atlasSourceRectSmall = new Vector2(40f, 35f);
		public static Vector2 ms_atlasSourceRectLarge = new Vector2(47f, 40f);

		private GameItemCard m_itemCard;
		public GameItemCard ItemCard
		{
			get
			{
				return this.m_itemCard;
			}
			set
			{
				this.m_itemCard = value;
			}
		} 

		private ShopInventoryContainer m_currentContainer;
		public ShopInventoryContainer CurrentContainer
		{
			get
			{
				return this.m_currentContainer;
			}
			set
			{
				this.m_currentContainer = value;
			}
		} 
		
		private int m_slotNumber;
		public int SlotNumber
		{
			get
			{
				return this.m_slotNumber;
			}
			set
			{
				this.m_slotNumber = value;
			}
		} 

		public GuiItemPanelBase(string panelLayoutName) : base(panelLayoutName)
		{
		}

		public GuiItemPanelBase(GuiItemPanelBase copy) : base(copy)
		{
		}

		public GuiItemPanelBase(BsgoEditor.GUIEditor.JPanel json) : base(json)
		{
		}

		/// <summary>
		/// Size becomes the largest padded bottom-right corner of the rendered children, leaving
		/// out the background image. Children ending at (120, 30) and (80, 60) give (120, 60); with
		/// none rendered it is zero.
		/// </summary>
		protected virtual void ResizePanel()
		{
			Vector2 bottomRightCorner = Vector2.zero;
			for (int i = 0; i < this.Children.Count; i++)
			{
				if (this.Children[i].IsRendered && this.Children[i] != this.m_backgroundImage)
				{
					bottomRightCorner = Vector2.Max(bottomRightCorner, this.Children[i].BottomRightCornerWithPadding);
				}
			}
			Size = bottomRightCorner;
		}

		public abstract bool SetProperties(GameItemCard item, bool condensedVersion);
		public abstract bool SetProperties(GUICard guiCard, Vector2 elementSize);
	}
}
