using Vectrosity;
using Gui;

namespace BsgoEditor.GUIEditor
{
	/// <summary>
	/// Serialized form of GuiWingsManagementPanel; ET ties it to the WingsManagementPanel element
	/// type.
	/// </summary>
	public class JWingsManagementPanel : JPanel
	{
		public override ElementType ET { get { return ElementType.WingsManagementPanel; } }
		public JWingsManagementPanel() : base()
		{

		}

		public JWingsManagementPanel(GuiElementBase el) : base(el)
		{

		}
	}
}
