/*
 * Same tab strip using textures from the Small folder. The base field initializers load the
 * default textures first, and this constructor then replaces all nine. This happens before any
 * AddTab call, so UpdateTabs only ever applies the small set.
 */
using UnityEngine;
using Gui.Core;

namespace Gui
{
	public class GuiTabsSimpleSmall: GuiTabsSimple
	{
		public GuiTabsSimpleSmall ()
		{
			this.lefttab_normal=ResourceLoader.Load<Texture2D>("GUI/Common/Tabs/Small/lefttab_normal");
			this.lefttab_over=ResourceLoader.Load<Texture2D>("GUI/Common/Tabs/Small/lefttab_over");
			this.lefttab_pressed=ResourceLoader.Load<Texture2D>("GUI/Common/Tabs/Small/lefttab_pressed");
			this.middletab_normal=ResourceLoader.Load<Texture2D>("GUI/Common/Tabs/Small/middletab_normal");
			this.middletab_over=ResourceLoader.Load<Texture2D>("GUI/Common/Tabs/Small/middletab_over");
			this.middletab_pressed=ResourceLoader.Load<Texture2D>("GUI/Common/Tabs/Small/middletab_pressed");
			this.righttab_normal=ResourceLoader.Load<Texture2D>("GUI/Common/Tabs/Small/righttab_normal");
			this.righttab_over=ResourceLoader.Load<Texture2D>("GUI/Common/Tabs/Small/righttab_over");
			this.righttab_pressed=ResourceLoader.Load<Texture2D>("GUI/Common/Tabs/Small/righttab_pressed");
		}
	}
}
