using UnityEngine;
using Gui;

namespace Gui
{
	/// <summary>
	/// The GuiModalDialog class creates a dialog that restricts
	/// use of the front-end until it is closed. Inherits from GuiDialog.
	/// </summary>
	public class GuiModalDialog : GuiDialog
	{
		/// <summary>
		/// GuiModalDialog constructor.
		/// </summary>
		public GuiModalDialog()
		{
			// Overriding the default close on the base GuiDialog class
			OnClose = Close;
		}

		/// <summary>
		/// Close the modal dialog.
		/// </summary>
		protected virtual void Close()
		{
			GuiPanel panel = Parent as GuiPanel;
			if (panel == null)
			{
				// A dialog without a panel parent does nothing on close.
				return;
			}

			panel.CloseModalDialog(this);
		}

		/// <summary>
		/// Handle mouse movement.
		/// </summary>
		/// <param name="position"></param>
		public override bool MouseMove(float2 position, float2 previousPosition)
		{
			base.MouseMove(position, previousPosition);
			// Input is always reported as handled, so nothing behind the modal receives it.
			return true;
		}

		/// <summary>
		/// Handle mouse down.
		/// </summary>
		/// <param name="position"></param>
		/// <param name="key"></param>
		public override bool MouseDown(float2 position, KeyCode key)
		{
			base.MouseDown(position, key);
			return true;
		}

		/// <summary>
		/// Handle mouse up.
		/// </summary>
		/// <param name="position"></param>
		/// <param name="key"></param>
		public override bool MouseUp(float2 position, KeyCode key)
		{
			base.MouseUp(position, key);
			return true;
		}

		/// <summary>
		/// Handle scroll down.
		/// </summary>
		/// <param name="position"></param>
		public override bool ScrollDown(float2 position)
		{
			base.ScrollDown(position);
			return true;
		}

		/// <summary>
		/// Handle scroll up.
		/// </summary>
		/// <param name="position"></param>
		public override bool ScrollUp(float2 position)
		{
			base.ScrollUp(position);
			return true;
		}

		/// <summary>
		/// Contains.
		/// </summary>
		/// <param name="point"></param>
		public override bool Contains(float2 point)
		{
			GuiPanel panel = Parent as GuiPanel;
			if (panel != null)
			{
				// The modal claims the whole parent area, so every click inside the parent is
				// caught by the dialog.
				if (panel.MouseTransparent)
				{
					return panel.Rect.Contains(point.ToV2());
				}
				else
				{
					return panel.Contains(point);
				}
			}
			
			return base.Contains(point);
		}
	}
}
