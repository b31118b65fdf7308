using UnityEngine;

namespace Gui
{
	/// <summary>
	/// Hosts a panel of the first toolkit (GUIPanel) as an element of this one: the hosted panel is
	/// centred on this element's rect, takes its size, and gets its updates, drawing and mouse input.
	/// </summary>
	public class BridgeGUIToGui2GUIPanel : GuiElementBase
	{
		private readonly GUIPanel panel;

		public BridgeGUIToGui2GUIPanel(GUIPanel panel)
		{
			this.panel = panel;
			Size = new Vector2(panel.Width, panel.Height);
			SaveToLayout = false;
		}

		public GUIPanel Panel
		{
			get { return panel; }
		}

		public override void Update()
		{
			base.Update();
			if (panel.IsUpdated)
			{
				panel.Update();
			}
		}

		public override void Draw()
		{
			base.Draw();
			panel.Position = float2.FromV2(Rect.center);
			panel.RecalculateAbsCoords();
			if (panel.IsRendered)
			{
				panel.Draw();
			}
		}

		public override bool MouseDown(float2 position, KeyCode key)
		{
			return panel.OnMouseDown(position, key);
		}

		public override bool MouseUp(float2 position, KeyCode key)
		{
			base.MouseUp(position, key);
			return panel.OnMouseUp(position, key);
		}

		public override bool MouseMove(float2 position, float2 previousPosition)
		{
			base.MouseMove(position, previousPosition);
			panel.OnMouseMove(position);
			return panel.Contains(position);
		}
	}
}
