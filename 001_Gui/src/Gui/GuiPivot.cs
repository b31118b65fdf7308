/*
 * Draws a small toggle marker in the GUI editor. It switches between a pressed and a normal
 * texture according to m_selected and resizes itself to the texture it draws. Each constructor,
 * including the copy and JSON ones, loads both textures again, and Convert2Json turns the element
 * into a JPivot for saving.
 */
using Debug = UnityEngine.Debug;
using UnityEngine;
using Gui;

namespace Gui
{
	[UseInGuiEditor("")]
	public class GuiPivot : GuiElementBase
	{
		[HideInInspector]
		private Texture2D m_selectedTexture;
		[HideInInspector]
		private Texture2D m_normalTexture;
		
		/// <summary>
		/// Public so the editor can set it; read on each EditorDraw.
		/// </summary>
		[HideInInspector]
		public bool m_selected;
		
		public GuiPivot()
		{
			CreateTextures();
		}
		public GuiPivot(GuiPivot copy) : base(copy)
		{
			CreateTextures();
		}
		
		public GuiPivot(BsgoEditor.GUIEditor.JElementBase json) : base(json)
		{
			CreateTextures();
		}
		
		public override GuiElementBase CloneElement ()
		{
			return new GuiPivot(this);
		}
		
		public override BsgoEditor.GUIEditor.JElementBase Convert2Json ()
		{
			return new BsgoEditor.GUIEditor.JPivot(this);
		}
		
		public override void EditorDraw ()
		{
			base.EditorDraw ();
			
			if(m_selected)
			{
				Size = new Vector2(m_selectedTexture.width, m_normalTexture.height);
				GUI.DrawTexture(Rect, m_selectedTexture);	
			}
			else
			{
				Size = new Vector2(m_normalTexture.width, m_normalTexture.height);
				GUI.DrawTexture(Rect, m_normalTexture);	
			}
		}
		
		private void CreateTextures()
		{
			m_selectedTexture = ResourceLoader.Load<Texture2D>("GUI/Common/visualtoggle_pressed");
			m_normalTexture = ResourceLoader.Load<Texture2D>("GUI/Common/visualtoggle_normal");
		}
	}
}
