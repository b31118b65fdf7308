/*
 * A launcher panel whose buttons toggle the ship shop, item shop, repair window and ship
 * customisation window. Each of these buttons hides the other three, so at most one of them is
 * open from here. A further button sends ShowWoFWindow and hides all four, and HideAllShops, which
 * also runs when this panel hides, closes them all.
 */
using UnityEngine;

namespace Gui
{
	public class GuiLaunchShopPanel : GuiPanel
	{
		public AnonymousDelegate HideAllShops;
		
		public GuiLaunchShopPanel(Gui.ShipShop.ShipShop shipShop, ShopWindow shopWindow, ShipCustomizationWindow shipCustomShop, Gui.DamageWindow.DWWindow repairWindow) : base("GUI/_NewGui/layout/quickShopLaunchPanel")
		{
			var button = Find<GuiButton>("buyShipButton");
			button.Pressed = () =>
			{
				// Only the toggled window is null-checked; the three hidden windows are used
				// directly, so all four are expected to be supplied.
				if (shipShop != null) shipShop.IsRendered = !shipShop.IsRendered;
				shopWindow.IsRendered = false;
				repairWindow.IsRendered = false;
				shipCustomShop.IsRendered = false;
			};

			button = Find<GuiButton>("buyItemsButton");
			button.Pressed = () =>
			{
				if (shopWindow != null) shopWindow.IsRendered = !shopWindow.IsRendered;
				shipShop.IsRendered = false;
				repairWindow.IsRendered = false;
				shipCustomShop.IsRendered = false;
			};

			button = Find<GuiButton>("repairShipButton");
			button.Pressed = () =>
			{
				if (repairWindow != null) repairWindow.IsRendered = !repairWindow.IsRendered;				
				shipShop.IsRendered = false;
				shopWindow.IsRendered = false;
				shipCustomShop.IsRendered = false;
			};

			button = Find<GuiButton>("modShipButton");
			button.Pressed = () =>
			{
				if (shipCustomShop != null) shipCustomShop.IsRendered = !shipCustomShop.IsRendered;				
				shipShop.IsRendered = false;
				repairWindow.IsRendered = false;
				shopWindow.IsRendered = false;
			};
			
			button = Find<GuiButton>("triadButton");
			// The label comes from a localisation key set here rather than from the layout.
			button.Text = BsgoLocalization.Get("%$bgo.etc.open_dradis_contact%");
			button.Pressed = () =>
			{
				FacadeFactory.GetInstance().SendMessage(Message.ShowWoFWindow);
				shipShop.IsRendered = false;
				repairWindow.IsRendered = false;
				shopWindow.IsRendered = false;
				shipCustomShop.IsRendered = false;
			};

			HideAllShops = () =>
			{
				shipShop.IsRendered = false;
				shopWindow.IsRendered = false;
				repairWindow.IsRendered = false;
				shipCustomShop.IsRendered = false;
			};
		}
		
		public override void OnHide()
		{
			base.OnHide();
			
			// HideAllShops is a public field that can be reassigned, and the null check covers the
			// case where it has been cleared.
			if (this.HideAllShops != null)
				this.HideAllShops();
		}
	}
}
