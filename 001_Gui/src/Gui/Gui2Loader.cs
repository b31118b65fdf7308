using BsgoEditor.GUIEditor;

namespace Gui
{
	// Fills a panel from a layout: a layout document by path, or a layout given as JSON text.
	public static class Gui2Loader
	{
		public static void Load(GuiPanel panel, string documentName)
		{
			Loaders.Load(panel, documentName);
		}

		public static void LoadRaw(GuiPanel panel, string layout)
		{
			JWindowDescription description = BsgoEditor.GUIEditor.Loaders.LoadFromString(layout);
			foreach (JElementBase element in description.Elements)
			{
				GuiElementBase child = element.Convert2Gui();
				if (child != null)
				{
					panel.AddChild(child);
				}
			}
		}
	}
}
