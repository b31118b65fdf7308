/*
 * A dropdown made of a header button and a drop panel that wraps a display panel where entries are
 * added. Pressing the header toggles the drop panel, and the menu is resized to cover either the
 * header alone or the header plus the open drop panel. ShowDropDown takes input focus and
 * HideDropDown gives it back if held. A mouse press or release outside the menu, or the parent
 * being hidden, hides the whole menu.
 */
using UnityEngine;
using Gui.GameItem;
using BsgoEditor.GUIEditor;

namespace Gui
{
	[UseInGuiEditor("GUI/_NewGui/layout/dropDownMenu")]
	public class GuiDropdownMenu : GuiPanel
	{
		const string mc_headerButtonName = "headerButton";
		const string mc_dropDownPanelName = "dropPanel";
		const string mc_displayPanelName = "displayPanel";

		[HideInInspector]
		GuiButton m_headerButton;
		[HideInInspector]
		GuiPanel m_dropDownPanel;
		[HideInInspector]
		GuiPanel m_displayPanel;

		/// <summary>
		/// Assigned in Initialize and also used as the header button's press handler, so calling it
		/// flips the drop panel just as a click does.
		/// </summary>
		public AnonymousDelegate ToggleDropDownDisplay;

		#region constructors
		public GuiDropdownMenu() : base(UseInGuiEditor.GetDefaultLayout<GuiDropdownMenu>())
		{
			Initialize();
		}
		
		public GuiDropdownMenu(GuiDropdownMenu copy) : base(copy)
		{
			Initialize();
		}
		
		public GuiDropdownMenu(JDropDownMenu json) : base(json)
		{
			Initialize();
		}
		#endregion
		
		#region cloning and conversion
		public override GuiElementBase CloneElement()
		{
			return new GuiDropdownMenu(this);
		}
		
		public override JElementBase Convert2Json()
		{
			return new JDropDownMenu(this);
		}
		#endregion

		public override void EditorUpdate() //Update for the Unity Editor
		{
			base.EditorUpdate();
			// Dragging the header in the editor moves the whole menu by the same offset, and
			// CheckChildPositioning then snaps the header back to its padding position; e.g.
			// padding (2,2) and a header at (12,7) move the menu by (10,5).
			if (m_headerButton.Position != m_headerButton.ElementPadding.TopLeft)
			{
				Position += m_headerButton.Position - m_headerButton.ElementPadding.TopLeft; 
			}
			CheckChildPositioning();
		}
		
		public override void EditorDraw() //Draw for the Unity Editor
		{
			DrawElement.BeginStencil (Rect);
			base.EditorDraw ();
			DrawElement.EndStencil ();
		}

		void Initialize()
		{
			m_headerButton = Find<GuiButton>(mc_headerButtonName);
			m_dropDownPanel = Find<GuiPanel>(mc_dropDownPanelName);
			// The display panel is looked up inside the drop panel, not in the menu itself.
			m_displayPanel = m_dropDownPanel.Find<GuiPanel>(mc_displayPanelName);
			// The drop panel starts closed.
			m_dropDownPanel.IsRendered = false;
			ToggleDropDownDisplay = () =>
			{
				m_dropDownPanel.IsRendered = !m_dropDownPanel.IsRendered;
				CheckChildPositioning();
			};
			m_headerButton.Pressed = ToggleDropDownDisplay;
		}

		public void ShowDropDown()
		{
			// Focus is taken without checking which element holds it.
			Game.InputDispatcher.Focused = this;
			m_dropDownPanel.IsRendered = true;
			CheckChildPositioning();
		}
		
		public void HideDropDown()
		{
			if (Game.InputDispatcher.Focused == this)
			{
				Game.InputDispatcher.Focused = null;
			}
			m_dropDownPanel.IsRendered = false;
		}

		void CheckChildPositioning()
		{
			m_headerButton.Position = m_headerButton.ElementPadding.TopLeft;

			if (m_dropDownPanel.IsRendered)
			{
				m_dropDownPanel.PositionX = m_dropDownPanel.ElementPadding.Left;
				m_dropDownPanel.PositionY = m_headerButton.BottomRightCornerWithPadding.y + m_dropDownPanel.ElementPadding.Top;
				m_displayPanel.Position = m_displayPanel.ElementPadding.TopLeft;
				m_displayPanel.ResizePanelToFitChildren();
				// The display panel is at least half the header's padded extent; a header corner
				// at (120,30) gives a minimum of 60 by 15.
				Vector2 dropDownSize = m_headerButton.BottomRightCornerWithPadding * 0.5f;
				m_displayPanel.SizeX = Mathf.Max(m_displayPanel.SizeX, dropDownSize.x);
				m_displayPanel.SizeY = Mathf.Max(m_displayPanel.SizeY, dropDownSize.y);

				m_dropDownPanel.Size = m_displayPanel.BottomRightCornerWithPadding;
				Size = m_dropDownPanel.BottomRightCornerWithPadding;
			}
			else
			{
				Size = m_headerButton.BottomRightCornerWithPadding;
			}
		}

		/// <summary>
		/// Returns the inner display panel, which holds the entries.
		/// </summary>
		public GuiPanel DropDownPanel
		{
			get
			{
				return m_displayPanel;
			}
		}

		public void SetHeaderButtonText(string text)
		{
			m_headerButton.Text = text;
		}

		public void AddDropDownElements(GuiElementBase element)
		{
			m_displayPanel.AddChild(element);
		}

		public override void Update() //Update for the Game
		{
			base.Update();
			// Only a parent that is a GuiElementBase is checked; once it is hidden, the next
			// Update hides this menu too.
			if (Parent is GuiElementBase && !(Parent as GuiElementBase).IsRendered)
			{
				IsRendered = false;
			}
		}
		
		public override void Draw () //Draw for the Game
		{
			DrawElement.BeginStencil (Rect);
			base.Draw ();
			DrawElement.EndStencil ();
		}

		public override bool OnMouseDown (float2 mousePosition, KeyCode mouseKey) //Mouse down input
		{
			if (Contains(mousePosition))
			{
				return base.OnMouseDown(mousePosition, mouseKey);
			}
			else
			{
				// Outside clicks hide the entire menu, not only the drop panel, and are not
				// consumed.
				IsRendered = false;
				return false;
			}
		}

		public override bool OnMouseUp(float2 mousePosition, KeyCode mouseKey) //Mouse up input
		{
			if (Contains(mousePosition))
			{
				return base.OnMouseUp(mousePosition, mouseKey);
			}
			else
			{
				IsRendered = false;
				return false;
			}
		}
	}
}
