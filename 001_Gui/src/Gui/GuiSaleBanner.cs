/*
 * A panel that loads the layout returned by UseInGuiEditor.GetDefaultLayout for its type when
 * built without arguments, and otherwise builds from a copy or a JSON description.
 */
using UnityEngine;
using BsgoEditor.GUIEditor;

namespace Gui
{
	[UseInGuiEditor("GUI/_NewGui/layout/GameItemLayouts/saleBannerLayout")]
	public class GuiSaleBanner : GuiPanel
	{
		[HideInInspector]
		GuiLabel m_percentLabel;

		public GuiSaleBanner()
			: base(UseInGuiEditor.GetDefaultLayout<GuiSaleBanner>())
		{
			Initialize();
		}

		public GuiSaleBanner(GuiSaleBanner copy) : base(copy)
		{
			Initialize();
		}

		public GuiSaleBanner(JSaleBanner json) : base(json)
		{
			Initialize();
		}

		/// <summary>
		/// Cloning and JSON conversion return the banner's own types, so copies and saved layouts
		/// stay banners.
		/// </summary>
		public override GuiElementBase CloneElement()
		{
			return new GuiSaleBanner(this);
		}

		public override JElementBase Convert2Json()
		{
			return new JSaleBanner(this);
		}

		public override void EditorUpdate()
		{
			base.EditorUpdate();
		}

		public override void EditorDraw()
		{
			base.EditorDraw();
		}

		void Initialize()
		{
		}

		public override void Update()
		{
			base.Update();
		}
	}
}
