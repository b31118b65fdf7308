/*
 * Combines a GuiTabsSimple strip with content elements. Each tab button is mapped to its content
 * in dic, and Select, passed to the strip as the tab callback, swaps the shown content as a child
 * of this panel. Selection calls are forwarded to the strip. The panel's size follows the strip
 * only, while Contains also covers the shown content.
 */
using BsgoEditor.GUIEditor;
using System;
using System.Collections.Generic;
using Debug = UnityEngine.Debug;
using UnityEngine;

namespace Gui
{
	public class GuiTabs : GuiPanel
	{
		protected GuiTabsSimple tabs;
		private GuiElementBase selectedContent;
		Dictionary<GuiButton, GuiElementBase> dic = new Dictionary<GuiButton, GuiElementBase>();

		/// <summary>
		/// Optional hook, called from OnSelect with the new content (null when no button is
		/// selected), so the owner can position it.
		/// </summary>
		public System.Action<GuiElementBase> PlacePanel;

		public GuiTabs()
		{
			tabs = new GuiTabsSimple();
			AddChild(tabs);
		}

		public GuiButton AddTab(string name, GuiElementBase content)
		{
			GuiButton b = tabs.AddTab(name, Select);
			dic.Add(b, content);
			return b;
		}

		public void SelectByName(string name)
		{
			tabs.SelectButtonWithText(name);
		}

		public void SelectByContent(GuiElementBase content)
		{
			foreach (var tab in dic)
			{
				if (tab.Value == content)
				{
					tabs.SelectButton(tab.Key);
					return;
				}
			}
		}

		public string GetSelectedText()
		{
			return tabs.GetSelectedText();
		}

		public GuiButton GetButton(string name)
		{
			return tabs.GetButton(name);
		}

		public GuiElementBase GetSelectedContent()
		{
			return selectedContent;
		}

		/// <summary>
		/// Removes the previous content, adds the new one, then calls OnSelect and repositions. A
		/// selected button missing from dic throws KeyNotFoundException.
		/// </summary>
		private void Select()
		{
			GuiButton b = tabs.GetSelected();
			if (selectedContent != null)
			{
				RemoveChild(selectedContent);
			}
			selectedContent = b == null ? null : dic[b];
			if (selectedContent != null)
			{
				AddChild(selectedContent);
			}
			OnSelect(b, selectedContent);
			ForceReposition();
		}

		public void SelectIndex(int index)
		{
			tabs.SelectIndex(index);
		}

		public void SelectNext()
		{
			tabs.SelectNext();
		}

		public void SelectPrevious()
		{
			tabs.SelectPrevious();
		}

		public Vector2 TabsPosition
		{
			get { return tabs.Position; }
			set { tabs.Position = value; }
		}

		protected virtual void OnSelect(GuiButton button, GuiElementBase content)
		{
			if (PlacePanel != null)
			{
				PlacePanel(content);
			}
		}

		public override void Reposition()
		{
			base.Reposition();
			Size = tabs.Size;
		}

		/// <summary>
		/// Size covers only the tab strip, so points over the shown content are added here.
		/// </summary>
		public override bool Contains(float2 point)
		{
			bool contentContains = selectedContent == null ? false : selectedContent.Contains(point);
			return base.Contains(point) || contentContains;
		}
	}
}
