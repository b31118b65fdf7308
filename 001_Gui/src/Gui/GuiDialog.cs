/*
 * A large window with a close button whose press handler is exposed as OnClose. Mouse events
 * inside the dialog's rect are reported as handled even when no child used them, so elements
 * behind the dialog do not receive them.
 */
using UnityEngine;
using BsgoEditor.GUIEditor;

namespace Gui
{
	[UseInGuiEditor("GUI/_NewGui/layout/dialogPanel.txt")]
	public class GuiDialog : GuiPanel
	{
		[HideInInspector]
		GuiButton m_closeButton;
		
		#region element creation
		public GuiDialog(string layoutPath) : base(layoutPath)
		{
			Initialize();
		}
		
		public GuiDialog() : base(UseInGuiEditor.GetDefaultLayout<GuiDialog>())
		{
			Initialize();
		}
		
		public GuiDialog(GuiDialog copy) : base(copy)
		{
			Initialize();
		}
		
		public GuiDialog(JDialog json) : base(json)
		{
			Initialize();
		}
		#endregion
		
		#region element properties
		public override bool IsBigWindow
		{
			get 
			{
				return true;
			}
		}
		#endregion
		
		#region element copying
		public override GuiElementBase CloneElement()
		{
			return new GuiDialog(this);
		}
		#endregion
		
		#region element conversion
		public override JElementBase Convert2Json()
		{
			return new JDialog(this);
		}
		#endregion
		
		#region element accessors
		public GuiButton CloseButton
		{
			get
			{
				return m_closeButton;
			}
		}
		
		public AnonymousDelegate OnClose
		{
			get
			{
				// OnClose reads and replaces the close button's Pressed handler directly.
				return m_closeButton.Pressed;
			}
			set
			{
				m_closeButton.Pressed = value;
			}
		}
		#endregion
		
		#region local methods
		/// <summary>
		/// Called from every constructor. Because it is virtual, an override runs before the
		/// derived constructor's body, so it must not rely on fields that body sets.
		/// </summary>
		public virtual void Initialize()
		{
			m_closeButton = Find<GuiButton>("closeButton");
		}
		#endregion

		#region on screen input
		public override bool MouseDown(float2 position, KeyCode key)
		{
			return base.MouseDown(position, key) || Contains(position);
		}
		
		public override bool MouseUp(float2 position, KeyCode key)
		{
			return base.MouseUp(position, key) || Contains(position);
		}
		
		public override bool MouseMove(float2 position, float2 previousPosition)
		{
			return base.MouseMove(position, previousPosition) || Contains(position);
		}
		#endregion
	}
}
