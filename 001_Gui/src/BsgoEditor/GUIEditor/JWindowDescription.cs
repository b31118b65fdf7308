namespace BsgoEditor.GUIEditor
{
	using System.Collections.Generic;

	/// <summary>
	/// A layout document: its top-level elements. The indexer finds an element by name, looking
	/// into panels too.
	/// </summary>
	public class JWindowDescription
	{
		public List<JElementBase> Elements = new List<JElementBase>();

		public JElementBase this[string name]
		{
			get { return Find(Elements, name); }
		}

		private static JElementBase Find(List<JElementBase> elements, string name)
		{
			foreach (JElementBase element in elements)
			{
				if (element.name == name)
				{
					return element;
				}
			}
			foreach (JElementBase element in elements)
			{
				JPanel panel = element as JPanel;
				JElementBase found = panel != null ? Find(panel.Elements, name) : null;
				if (found != null)
				{
					return found;
				}
			}
			return null;
		}
	}
}
