/*
 * Tree panel data: copies indent, always-open flag, animation length and header and background
 * visibility from a GuiTreePanel, and stores its background, header button and state images as
 * extra Elements.
 */
namespace BsgoEditor.GUIEditor
{
	using System;
	using Gui;

	/// <summary>
	/// Serializable Gui.GuiTreePanel
	/// </summary>
	public class JTreePanel : JPanel
	{
		public bool m_isAlwayOpen;
		public float m_animationLength;
		public float m_childIndent = 10;
		public bool m_showHeaderInfo = true;
		public bool m_showBackground = true;

		public JTreePanel() : base("treePanel") {}

		public JTreePanel(GuiElementBase element) : base(element) {
			GuiTreePanel panel = element as GuiTreePanel;
			m_childIndent = panel.ChildIndent;
			m_isAlwayOpen = panel.IsAlwaysOpen;
			m_animationLength = panel.AnimationLength;
			m_showHeaderInfo = panel.ShowHeaderInfo;
			m_showBackground = panel.ShowBackground;
			// Appended after the children JPanel already copied, in a fixed order: background
			// image, header button, then each state image.
			Elements.Add(new JImage(panel.BackgroundImage));
			Elements.Add(new JButton(panel.HeaderButton));
			for(int i = 0; i < panel.PanelStateImage.Length; i++) {
				Elements.Add(new JImage(panel.PanelStateImage[i]));
			}
		}

		public override Gui.GuiElementBase Convert2Gui()
		{
			return new GuiTreePanel(this);
		}
	}
}
