/*
 * Tab control whose tab strip is the small-texture variant, added as a child.
 */
namespace Gui
{
	public class GuiTabsSmall: GuiTabs
	{

		public GuiTabsSmall ()
		{
			tabs=new GuiTabsSimpleSmall();
			
			AddChild(tabs);
		}
	}
}
