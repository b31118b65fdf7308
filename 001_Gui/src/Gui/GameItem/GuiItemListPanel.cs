/*
 * Shows a list of game items as a vertical stack of item panels inside a scroll panel, cloned from
 * a hidden template panel found in the layout. SetItemList trims surplus rows from the end, clones
 * and stacks new rows under the existing ones, and fills a row again only when its card or the
 * shared container changed.
 */
using UnityEngine;
using System.Collections.Generic;
using Gui.GameItem;
using BsgoEditor.GUIEditor;

namespace Gui.GameItem
{
	[UseInGuiEditor("GUI/_NewGui/layout/GameItemLayouts/itemListPanelLayout")]
	public class GuiItemListPanel : GuiPanel
	{
		[HideInInspector]
		GuiScrollPanel m_scrollPanel;
		
		[HideInInspector]
		GuiItemPanelBase m_itemPanel;
		
		[HideInInspector]
		List<GuiItemPanelBase> m_itemList = new List<GuiItemPanelBase>();
		
		[HideInInspector]
		ShopInventoryContainer m_currentContainer;
		
		#region constructors
		public GuiItemListPanel() : base(UseInGuiEditor.GetDefaultLayout<GuiItemListPanel>())
		{
			Initialize();
		}
		
		public GuiItemListPanel(GuiItemListPanel copy) : base(copy)
		{
			Initialize();
		}
		
		public GuiItemListPanel(JItemListPanel json) : base(json)
		{
			Initialize();
		}
		#endregion
		
		#region cloning and conversion
		public override GuiElementBase CloneElement()
		{
			return new GuiItemListPanel(this);
		}
		
		public override JElementBase Convert2Json()
		{
			return new JItemListPanel(this);
		}
		#endregion
		
		public override void EditorUpdate()
		{
			base.EditorUpdate();
			m_itemPanel.IsRendered = true;
		}
		
		public override void EditorDraw() 
		{
			base.EditorDraw();
		}
		
		void Initialize()
		{
			// The template is kept hidden in the game; EditorUpdate shows it so it can be edited.
			m_scrollPanel = Find<GuiScrollPanel>();
			m_itemPanel = m_scrollPanel.FindScrollChild<GuiItemPanelBase>();
			m_itemPanel.IsRendered = false;
		}
		
		public void SetItemList(List<GameItemCard> itemList, ShopInventoryContainer container)
		{
			// A null list leaves the current rows untouched.
			if (itemList != null)
			{
				int highestItemCount = itemList.Count;
				// Rows are removed from the end downward, so the indexes of the remaining rows
				// stay valid.
				for (int i = m_itemList.Count - 1; i >= highestItemCount; --i)
				{
					m_scrollPanel.RemoveScrollChild(m_itemList[i]);
					m_itemList.RemoveAt(i);
				}
				float yPosition = 0;
				
				for (int i = 0; i < itemList.Count; i++)
				{
					// Only newly cloned rows are positioned; each is placed under the previous
					// row.
					if (m_itemList.Count <= i)
					{
						
						var copy = (GuiItemPanelBase)m_itemPanel.CloneElement ();
						m_itemList.Add (copy);
						m_scrollPanel.AddScrollChild (m_itemList [i]);
						
						m_itemList[i].IsRendered = true;
						m_itemList[i].Position = m_itemList[i].ElementPadding.TopLeft;
						m_itemList[i].PositionY += yPosition;
						yPosition = m_itemList[i].BottomRightCornerWithPadding.y;
					}
					else
					{
						// Existing rows keep their position, and their bottom edge is where the
						// next new row starts.
						yPosition = m_itemList[i].BottomRightCornerWithPadding.y;
					}
					
					// A reference change of either the card or the container refreshes the row;
					// the container is then stored for the next call.
					if (itemList[i] != m_itemList[i].ItemCard || m_currentContainer != container)
					{
						m_itemList[i].CurrentContainer = container;
						m_itemList[i].SlotNumber = i;
						m_itemList[i].SetProperties(itemList[i], true);
						
					}
				}
				m_currentContainer = container;
			}
		}
	}
}
