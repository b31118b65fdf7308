/*
 * Sale banner for a shop tooltip. It shows the discount percentage on the left and the remaining
 * time on the right as days:hours:minutes:seconds, recomputed from the stored discount on each
 * PeriodicUpdate.
 */
using UnityEngine;

namespace Gui.Tooltips
{
	public class GuiAdvancedSalePanel : GuiPanel
	{
		private ShopDiscount discount;

		private readonly GuiLabel reducedLabel;
		private readonly GuiLabel remainingTimeLabel;

		public GuiAdvancedSalePanel()
		{
			BackgroundImage = new GuiImage("GUI/Tooltips/sale_header");
			BackgroundImage.NineSliceEdge = new GuiElementPadding(8f, 0f, 16f, 0f);
			BackgroundImage.IgnoreOnLayout = true;
			AddChild(BackgroundImage);
			
			//Label: "On sale: 50% reduced"
			reducedLabel = new GuiLabel(Color.black, Options.fontEurostileTRegCon);
			reducedLabel.FontSize = 16;
			AddChild(reducedLabel, Align.MiddleLeft, new Vector2(8, 0));

			remainingTimeLabel = new GuiLabel(Color.black, Options.fontEurostileTRegCon);
			remainingTimeLabel.FontSize = 16;
			AddChild(remainingTimeLabel, Align.MiddleRight, new Vector2(-24, 0));

			//Timer
			AddChild(new Timer(1f));
			ResizePanelToFitChildren();
		}

		public void SetDiscount(ShopDiscount discount)
		{
			this.discount = discount;

			// "% " is appended to the percentage before it goes into the localized format.
			reducedLabel.Text = BsgoLocalization.Get("%$bgo.shop_tooltip.percent_off%", discount.Percentage + "% ");
			SetSaleTimeLeft(discount);
		}

		private void SetSaleTimeLeft(ShopDiscount discount)
		{
			// The duration is split by integer division, each unit keeping only its remainder. For
			// example, 90061 seconds gives 1 day, 1 hour, 1 minute and 1 second, shown as
			// "01:01:01:01".
			int seconds = discount != null ? discount.Duration : 123456789;

			int minutes = seconds / 60;
			seconds -= minutes * 60;

			int hours = minutes / 60;
			minutes -= hours * 60;

			int days = hours / 24;
			hours -= days * 24;
			
			// The label translates the token when its text is set.
			remainingTimeLabel.Text = "%$bgo.shop_tooltip.time_remaining% " + days.ToString("D2") + ":" + hours.ToString("D2") + ":" + minutes.ToString("D2") + ":" + seconds.ToString("D2");
		}

		public override void PeriodicUpdate()
		{
			base.PeriodicUpdate();

			// Nothing is recomputed until SetDiscount has stored a discount.
			if(discount != null)
			{
				SetSaleTimeLeft(discount);
			}
		}
	}
}
