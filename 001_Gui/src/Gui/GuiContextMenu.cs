/*
 * A popup menu whose size follows an inner element panel that callers fill through ElementsPanel.
 * ShowMenu places it at a point and moves it left or up when it would run past its parent. OnShow
 * takes input focus and resizes the menu, and OnHide gives focus back only if the menu still holds
 * it. A mouse press outside the menu hides it.
 */
using UnityEngine;
using BsgoEditor.GUIEditor;

namespace Gui
{
	[UseInGuiEditor("GUI/_NewGui/layout/contextMenu")]
	public class GuiContextMenu : GuiPanel
	{
		const string mc_elementPanelName = "elementPanel";
		GuiPanel m_elementPanel;

		#region constructors
		public GuiContextMenu() : base(UseInGuiEditor.GetDefaultLayout<GuiContextMenu>())
		{
			Initialize();
		}

		public GuiContextMenu(GuiContextMenu copy) : base(copy)
		{
			Initialize();
		}

		public GuiContextMenu(JContextMenu json) : base(json)
		{
			Initialize();
		}
		#endregion

		#region cloning and conversion
		public override GuiElementBase CloneElement()
		{
			return new GuiContextMenu(this);
		}

		public override JElementBase Convert2Json()
		{
			return new JContextMenu(this);
		}
		#endregion

		public override void EditorUpdate() //Update for the Unity Editor
		{
			base.EditorUpdate();
			CheckChildPositioning();
		}
		
		public override void EditorDraw() //Draw for the Unity Editor
		{
			// The stencil clips drawing to the menu's rect; Draw does the same in the game.
			DrawElement.BeginStencil (Rect);
			base.EditorDraw ();
			DrawElement.EndStencil ();
		}
		
		public GuiPanel ElementsPanel
		{
			get
			{
				return m_elementPanel;
			}
		}

		void Initialize()
		{
			m_elementPanel = Find<GuiPanel>(mc_elementPanelName);
		}

		void CheckChildPositioning()
		{
			m_elementPanel.ResizePanelToFitChildren();
			// The element panel is never smaller than 10 by 10, even when empty, and the menu
			// grows to that panel's padded bottom-right corner.
			m_elementPanel.SizeX = Mathf.Max(m_elementPanel.SizeX, 10f);
			m_elementPanel.SizeY = Mathf.Max(m_elementPanel.SizeY, 10f);
			m_elementPanel.Position = m_elementPanel.ElementPadding.TopLeft;

			Size = m_elementPanel.BottomRightCornerWithPadding;
		}

		public override void OnShow()
		{
			base.OnShow();
			if (Game.Instance != null)
			{
				Game.InputDispatcher.Focused = this;
			}
			CheckChildPositioning();
		}
		
		public override void OnHide()
		{
			base.OnHide ();
			if (Game.Instance != null && Game.InputDispatcher.Focused == this)
			{
				Game.InputDispatcher.Focused = null;
			}
		}

		public void ShowMenu(Vector2 showPosition)
		{
			IsRendered = true;
			ResizePanelToFitChildren();
			Position = showPosition;

			if (Parent != null)
			{
				// If the menu would pass the parent's right or bottom edge, it is moved back by
				// its own size; e.g. a parent width of 800, x of 750 and width of 100 put it at x
				// 650.
				if (BottomRightCornerWithPadding.x > Parent.SizeX) 
				{
					PositionX-=SizeX;
				}
				if (BottomRightCornerWithPadding.y > Parent.SizeY) 
				{
					PositionY-=SizeY;
				}
			}
		}

		public void HideMenu()
		{
			IsRendered = false;
		}

		public override void Draw () //Draw for the game
		{
			DrawElement.BeginStencil (Rect);
			base.Draw ();
			DrawElement.EndStencil ();
		}

		public override bool OnMouseDown (float2 mousePosition, KeyCode mouseKey) //Mouse down input
		{
			// Outside presses hide the menu and are not consumed; outside releases are ignored and
			// do not hide it.
			if (Contains(mousePosition))
			{
				return base.OnMouseDown(mousePosition, mouseKey);
			}
			else
			{
				IsRendered = false;
				return false;
			}
		}

		public override bool OnMouseUp (float2 mousePosition, KeyCode mouseKey) //Mouse up input
		{
			if (Contains(mousePosition))
			{
				return base.OnMouseUp(mousePosition, mouseKey);
			}

			return false;
		}
	}
}
