/*
 * Editor-built container that shows one of several panels at a time, together with a row of tab
 * buttons. Panels live in the panel area, which is wrapped in a GuiPanelController that reports
 * each added or removed panel back to the tab panel. The tab panel keeps m_panelList and
 * m_buttonList parallel, so button i switches to panel i. Buttons are clones of a template taken
 * out of the button area and are sized by PositionButtons. SwitchTo hides the old panel and shows
 * the new one.
 */
using BsgoEditor.GUIEditor;
using System;
using System.Collections.Generic;
using Gui;
using Debug = UnityEngine.Debug;
using UnityEngine;

namespace Gui
{
	/// <summary>
	/// GuiTabPanel container.
	/// It contain 2 GuiPanel object as its children.
	/// One "buttonArea" and one "panelArea".
	/// "buttonArea" should contain one GuiButton element named "defaultButton".
	/// </summary>
	[UseInGuiEditor("GUI/_NewGui/layout/tabPanel")]
	public class GuiTabPanel : GuiPanel
	{
		/// <summary>
		/// Reports panels added to or removed from it to its parent, so it has to sit directly
		/// inside a GuiTabPanel. Draw clips its children to its own rectangle through a stencil.
		/// </summary>
		private class GuiPanelController : GuiPanel
		{
			public GuiPanelController()
				: base()
			{
			}
			
			public GuiPanelController(GuiPanel panel)
				: base(panel)
			{
			}
			
			public override void AddChild (GuiElementBase ch)
			{
				if(ch is GuiPanel)
				{
					(Parent as GuiTabPanel).InitializeAddedPanel(ch as GuiPanel);
				}
				
				base.AddChild (ch);
			}
			
			public override void RemoveChild (GuiElementBase ch)
			{
				if(ch is GuiPanel)
				{
					(Parent as GuiTabPanel).UninitializeRemovedPanel(ch as GuiPanel);
				}
				base.RemoveChild (ch);
			}
			
			public override void Draw()
			{
				DrawElement.BeginStencil(Rect, true, false);
				base.Draw ();
				DrawElement.EndStencil();
			}
		}
		
		private const string mc_buttonAreaName = "buttonArea";
		private const string mc_panelAreaName = "panelArea";
		private const string mc_defaultButtonName = "defaultButton";
		
		private int m_currentPanelIndex;
		
		[HideInInspector]
		private GuiPanel m_buttonArea = null;
		
		[HideInInspector]
		private GuiPanelController m_panelArea = null;

		/// <summary>
		/// Template for each tab button; it is removed from the button area, so it is never shown
		/// itself.
		/// </summary>
		private GuiButton m_defaultButton;

		private float m_maxButtonWidth = 100;
		
		[HideInInspector]
		private List<GuiButton> m_buttonList = new List<GuiButton>();
		
		[HideInInspector]
		private List<GuiPanel> m_panelList = new List<GuiPanel>();
		
		
		public GuiTabPanel()
            : base(UseInGuiEditor.GetDefaultLayout<GuiTabPanel>())
		{
			Initialize();
		}
		
		public GuiTabPanel(GuiTabPanel copy)
			: base(copy)
		{
			m_maxButtonWidth = copy.m_maxButtonWidth;
			m_defaultButton = new GuiButton(copy.m_defaultButton);
			Initialize();
		}

		public GuiTabPanel(JTabPanel json)
			: base(json)
		{
			m_maxButtonWidth = json.m_maxButtonWidth;
			m_defaultButton = new GuiButton(json.m_defaultButton);
			Initialize();
		}

		public override GuiElementBase CloneElement ()
		{
			return new GuiTabPanel(this);
		}

		public override JElementBase Convert2Json ()
		{
			return new JTabPanel(this);
		}
		
		public override void EditorUpdate ()
		{
			base.EditorUpdate ();
			m_defaultButton.EditorUpdate();
			
			// An out-of-range index falls back to the first panel, and every other panel is
			// hidden.
			if(m_panelList.Count <= m_currentPanelIndex || m_currentPanelIndex < 0)
			{
				m_currentPanelIndex = 0;
			}
			
			for(int i = 0; i < m_panelList.Count; i++)
			{
				m_panelList[i].IsRendered = (m_currentPanelIndex == i);
			}
		}

		public GuiButton DefaultButton
		{
			get { return m_defaultButton; }
		}
		
		/// <summary>
		/// Returns null when the index lies outside the list; setting a null or unknown panel
		/// changes nothing.
		/// </summary>
		public GuiPanel CurrentPanel
		{
			get 
			{
				if(m_panelList.Count > m_currentPanelIndex && m_currentPanelIndex >= 0)
				{
					return m_panelList[m_currentPanelIndex];
				}
				
				return null;
			}
			set
			{
				if(value != null)
				{
					for(int i = 0; i < m_panelList.Count; i++)
					{
						if(m_panelList[i] == value)
						{
							SwitchTo(i);
							break;
						}
					}
				}
			}
		}
		
		public float MaxButtonWidth
		{
			get { return m_maxButtonWidth; }
			set { m_maxButtonWidth = value; }
		}
		
		/// <summary>
		/// The template button is taken out before the buttons are collected, so it is not counted
		/// as a tab. The plain panel area is swapped for a controller before the panels are
		/// collected.
		/// </summary>
		private void Initialize()
		{
			m_currentPanelIndex = 0;
			
			m_buttonArea = Find<GuiPanel>(mc_buttonAreaName);
			if(m_defaultButton == null)
			{
				m_defaultButton = m_buttonArea.Find<GuiButton>(mc_defaultButtonName);
				m_buttonArea.RemoveChild(m_defaultButton);
			}

			m_panelArea = Find<GuiPanelController>(mc_panelAreaName);
			// A copy built from another tab panel already holds a controller. A fresh layout holds
			// a plain panel, which is replaced by a controller copied from it.
			if(m_panelArea == null)
			{
				var pa = Find<GuiPanel>(mc_panelAreaName);
				RemoveChild(pa);
				m_panelArea = new GuiPanelController(pa);
				AddChild(m_panelArea);
			}
			
			m_panelList.Clear();
			for(int i = 0; i < m_panelArea.Children.Count; i++)
			{
				if(m_panelArea.Children[i] is GuiPanel)
				{
					m_panelArea.Children[i].IsRendered = false;
					m_panelList.Add(m_panelArea.Children[i] as GuiPanel);
				}
			}
			
			m_buttonList.Clear();
			for(int i = 0; i < m_buttonArea.Children.Count; i++)
			{
				if(m_buttonArea.Children[i] is GuiButton)
				{
					m_buttonList.Add(m_buttonArea.Children[i] as GuiButton);
				}
			}
			
			InitializeButtons();
			SwitchTo(m_currentPanelIndex);
		}
		
		/// <summary>
		/// Buttons are rebuilt from the template only when their count differs from the panel
		/// count; otherwise the buttons from the layout are kept.
		/// </summary>
		private void InitializeButtons()
		{
			if(m_panelList.Count != m_buttonList.Count)
			{
				m_buttonList.Clear();
				m_buttonArea.RemoveAll();
				
				for(int i = 0; i < m_panelList.Count; i++)
				{					
					GuiButton button = new GuiButton(m_defaultButton);
					button.Name = "tabButton_" + i;
					m_buttonList.Add(button);
					m_buttonArea.AddChild(button);
				}
			}
			
			PositionButtons();

		}
		
		/// <summary>
		/// Each button gets the area's width divided by the button count, capped at
		/// m_maxButtonWidth. A width of 300 split over 4 buttons gives 75 each; over 2 it gives
		/// 150, capped to 100. With no buttons, the float division yields infinity, the cap applies
		/// and the loop does nothing.
		/// </summary>
		private void PositionButtons()
		{
			//set positoin
			float width = m_buttonArea.SizeX / m_buttonList.Count;
			
			width = Mathf.Min(width, m_maxButtonWidth);
			
			float posX = 0;
			for(int i = 0; i < m_buttonList.Count; i++)
			{
				m_buttonList[i].SizeX = width;
				m_buttonList[i].SizeY = m_buttonArea.SizeY;
				m_buttonList[i].PositionX = posX;
				posX += m_buttonList[i].SizeX;
				// Copied into a local so each delegate captures its own index rather than the
				// shared loop variable.
				int index = i;
				m_buttonList[i].Pressed = delegate { SwitchTo(index); };
			}
		}
		
		public void AddTabPanel(GuiPanel panel)
		{
			m_panelArea.AddChild(panel);
		}
		
		/// <summary>
		/// The panel is hidden and appended. A button is made only when a template exists, and then
		/// all buttons are laid out again.
		/// </summary>
		private void InitializeAddedPanel(GuiPanel panel)
		{
			panel.IsRendered = false;
			m_panelList.Add(panel);
			
			if(m_defaultButton != null)
			{
				GuiButton button = new GuiButton(m_defaultButton);
				button.Name = "tabButton_" + m_buttonList.Count;
				m_buttonList.Add(button);
				m_buttonArea.AddChild(button);
				
				PositionButtons();
			}
		}
		
		public void RemoveTabPanel(GuiPanel panel)
		{
			m_panelArea.RemoveChild(panel);
		}
		
		/// <summary>
		/// Removes the button and list entries at the panel's index, and ignores unknown panels.
		/// When an earlier panel is removed, the current index moves down so the same panel stays
		/// current.
		/// </summary>
		private void UninitializeRemovedPanel(GuiPanel panel)
		{
			int index = m_panelList.IndexOf(panel);
			
			if(index >= 0 && index < m_buttonList.Count)
			{
				m_buttonArea.RemoveChild(m_buttonList[index]);
				m_panelList.RemoveAt(index);
				m_buttonList.RemoveAt(index);
				
				if(index < m_currentPanelIndex)
				{
					m_currentPanelIndex--;
				}
				
				PositionButtons();
			}
		}
		
		/// <summary>
		/// Hides the current panel and releases its button only if the current index is within the
		/// list, then shows the new one. SwitchTo(2) from tab 0 hides panel 0, releases button 0,
		/// and shows panel 2 with button 2 pressed.
		/// </summary>
		public void SwitchTo(int index)
		{
			if(m_panelList.Count > m_currentPanelIndex)
			{
				m_panelList[m_currentPanelIndex].IsRendered = false;
				m_buttonList[m_currentPanelIndex].IsPressedManual = false;
			}
			
			m_currentPanelIndex = index;
			
			if(m_panelList.Count > m_currentPanelIndex)
			{
				m_panelList[m_currentPanelIndex].IsRendered = true;
				m_buttonList[m_currentPanelIndex].IsPressedManual = true;
			}
		}
		
		/// <summary>
		/// Relies on the two lists being parallel; returns null for a panel not in the list.
		/// </summary>
		public GuiButton GetButtonOfPanel(GuiPanel panel)
		{
			for(int i = 0; i < m_panelList.Count; i++)
			{
				if(m_panelList[i] == panel)
					return m_buttonList[i];
			}	
			
			return null;
		}
		
		public IEnumerable<GuiPanel> GetGuiPanelList()
		{
			return m_panelList;
		}
	
	}
}
