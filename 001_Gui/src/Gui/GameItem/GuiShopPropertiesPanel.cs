/*
 * Properties section of a shop tooltip. Both SetProperties overloads hide it and return false for
 * any card.
 */
using UnityEngine;

namespace Gui.GameItem
{
	public class GuiShopPropertiesPanel : GuiItemPanelBase
	{
		private const string mc_panelLayout = "GUI/Tooltips/ShopPanels/AdvancedShopPropertiesPanelLayout";

		public GuiShopPropertiesPanel() : base(GuiShopPropertiesPanel.mc_panelLayout)
		{
			this.ElementPadding = new Rect(10, 1, 10, 1);
		}

		public GuiShopPropertiesPanel(GuiShopPropertiesPanel copy) : base(copy)
		{
		}
		
		public override GuiElementBase CloneElement()
		{
			return new GuiShopPropertiesPanel(this);
		}

		public override bool SetProperties(GameItemCard item, bool condensedVersion)
		{
			return this.SetProperties(item.ItemGUICard, Vector2.zero);
		}

		public override bool SetProperties(GUICard guiCard, Vector2 elementSize)
		{
			// The item overload ends here too, so the item passed in has no effect.
			IsRendered = false;
			return IsRendered;
		}
	}
}
