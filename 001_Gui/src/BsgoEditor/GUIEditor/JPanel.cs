/*
 * Serializable panel whose Elements list holds child descriptions; it is built from an editor
 * Panel or a runtime GuiPanel, whose children convert themselves through Convert2Json, and turned
 * back through Convert2Gui or GetGUIElement.
 */
namespace BsgoEditor.GUIEditor
{
	using System;
	using System.Collections.Generic;
	using Gui;
	using Json;

	/// <summary>
	/// Serializable Gui.GuiPanel
	/// </summary>
	public class JPanel : JElementBase
	{
		public List<JElementBase> Elements = new List<JElementBase>();

		public JPanel() : base("panel") {
		}

		public JPanel(string name) : base(name) {
		}

		public JPanel(Panel gui) : base(gui, "panel", gui.name) {
		}

		public JPanel(Gui.GuiElementBase element) : base(element) {
			GuiPanel panel = element as GuiPanel;
			for (int i = 0; i < panel.Children.Count; i++) {
				Elements.Add(panel.Children[i].Convert2Json());
			}
		}

		public override Gui.GuiElementBase Convert2Gui()
		{
			return new GuiPanel(this);
		}

		/// <summary>
		/// Rebuilds Elements from the JSON array under "Elements", resolving each entry's "type"
		/// with Type.GetType; each result then runs its own Deserialize, so nested panels refill
		/// their children too.
		/// </summary>
		public override void Deserialize(JsonData jsonData) {
			jsonData = jsonData.Object["Elements"];
			Elements.Clear();
			foreach (var k in jsonData.Array) {
				string type = k.Object["type"].String;
				var el = CouchDB.JsonSerializator.Deserialize(Type.GetType(type), k) as JElementBase;
				if (el != null) {
					el.Deserialize(k);

					Elements.Add(el);
				}
			}
		}

		public override CustomGUIElement GetGUIElement() {
			return new Panel(this);
		}

		/// <summary>
		/// Returns the first direct child with a matching name, or null; nested panels are not
		/// searched.
		/// </summary>
		public JElementBase GetElement(string name) {
			foreach(JElementBase element in Elements) {
				if (element.name == name) {
					return element;
				}
			}
			return null;
		}
	}
}
