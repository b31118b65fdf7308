/*
 * Horizontal row of tab buttons, each mapped to an action, with one button held pressed as the
 * selection. Choosing a tab releases the previous button, presses the new one and runs the action
 * mapped to it. UpdateTabs gives left, middle and right textures by position among the rendered
 * buttons and sizes them all to the middle texture. The lookups cast children to GuiButton.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using Gui.Core;

namespace Gui
{
	public class GuiTabsSimple: QueueHorizontal
	{

		
		protected GuiButton selected;
		
		/// <summary>
		/// Filled only by AddTab, so SelectButton can look up only buttons that were added through
		/// it.
		/// </summary>
		protected Dictionary<GuiButton, AnonymousDelegate> dic=new Dictionary<GuiButton, AnonymousDelegate>();
		
		
		protected Texture2D lefttab_normal=ResourceLoader.Load<Texture2D>("GUI/Common/Tabs/lefttab_normal");
		protected Texture2D lefttab_over=ResourceLoader.Load<Texture2D>("GUI/Common/Tabs/lefttab_over");
		protected Texture2D lefttab_pressed=ResourceLoader.Load<Texture2D>("GUI/Common/Tabs/lefttab_pressed");
		protected Texture2D middletab_normal=ResourceLoader.Load<Texture2D>("GUI/Common/Tabs/middletab_normal");
		protected Texture2D middletab_over=ResourceLoader.Load<Texture2D>("GUI/Common/Tabs/middletab_over");
		protected Texture2D middletab_pressed=ResourceLoader.Load<Texture2D>("GUI/Common/Tabs/middletab_pressed");
		protected Texture2D righttab_normal=ResourceLoader.Load<Texture2D>("GUI/Common/Tabs/righttab_normal");
		protected Texture2D righttab_over=ResourceLoader.Load<Texture2D>("GUI/Common/Tabs/righttab_over");
		protected Texture2D righttab_pressed=ResourceLoader.Load<Texture2D>("GUI/Common/Tabs/righttab_pressed");

		public GuiTabsSimple ()
		{
			this.ContainerAutoSize=true;
		}

		public GuiButton AddTab(string name, AnonymousDelegate action)
		{
			GuiButton b=new GuiButton(name);
			// A press on the tab goes through SelectButton.
			b.PressedAction= this.SelectButton;
		
			this.AddChild(b);
			dic.Add(b, action);
			UpdateTabs();
			return b;
		}

		public void SelectButtonWithText(string name)
		{
			foreach (var theChild in this.Children) {
				// The first child whose text matches is selected; with no match nothing changes.
				if((theChild as GuiButton).Text == name)
				{
					SelectButton(theChild as GuiButton);
					return;
				}

			}
		}
		public void  Select (GuiElementBase el)
		{
			if (!(el is GuiButton)) 
			{
				throw new Exception("Wrong element in tabs requested.");
			}
			SelectButton(el as GuiButton);
		}
		

		public void SelectNext()
		{
			List<GuiElementBase> children=new List<GuiElementBase>(this.Children);
			int nextPos=children.IndexOf(selected)+1;
			// Past the end the last tab is chosen again, so for 3 tabs with index 2 selected
			// SelectButton gets the same button and returns; with nothing selected IndexOf gives
			// -1 and the first tab is chosen.
			GuiButton next=(nextPos<children.Count) ? (children[nextPos] as GuiButton) : (children[children.Count-1] as GuiButton);
			this.SelectButton(next);
		}
		
		public void SelectPrevious()
		{
			List<GuiElementBase> children=new List<GuiElementBase>(this.Children);
			int prevPos=children.IndexOf(selected)-1;
			// Before the start the first tab is chosen; with nothing selected prevPos is -2, which
			// also gives the first tab.
			GuiButton prev=(prevPos>=0) ? (children[prevPos] as GuiButton) : (children[0] as GuiButton);
			this.SelectButton(prev);
		}
		
		public void SelectButton(GuiButton button)
		{
			// Choosing the already selected tab does nothing and does not run its action again.
			if (selected==button) return;
			if (selected!=null) selected.IsPressedManual=false;
			selected=button;
			selected.IsPressedManual=true;
			AnonymousDelegate del=dic[selected];
			// A tab may have been added with a null action.
			if (del!=null) del();
		}
		
		public void SelectIndex(int index)
		{
			GuiButton target=this.Children[index] as GuiButton;
			this.SelectButton(target);
		}
		
		public GuiButton GetSelected()
		{
			return selected;
		}
		
		public string GetSelectedText()
		{
			if (selected==null) return null;
			return selected.Text;
		}
		
		public GuiButton GetButton(string text)
		{
			foreach (var theChild in this.Children) {
				if((theChild as GuiButton).Text == text)
				{
					return theChild as GuiButton;
				}

			}
			return null;
		}
		

		


		protected void UpdateTabs()
		{
			List<GuiElementBase> children=new List<GuiElementBase>(this.Children);
			GuiButton first=null;
			GuiButton last=null;
			foreach (GuiElementBase child in children) {
				GuiButton childButton=child as GuiButton;
				// Hidden tabs are skipped, so the left and right textures go to the first and last
				// visible tabs.
				if (!child.IsRendered) continue;
				if (first==null) first=childButton;
				last=childButton;
				childButton.NormalTexture=middletab_normal;
				childButton.OverTexture=middletab_over;
				childButton.PressedTexture=middletab_pressed;
				// Every rendered tab gets the middle texture's size, including the first and last.
				childButton.Size=new Vector2(middletab_normal.width,middletab_normal.height);
				
			}

			if (first!=null) {
				first.NormalTexture=lefttab_normal;
				first.OverTexture=lefttab_over;
				first.PressedTexture=lefttab_pressed;
			}

			// With a single visible tab, first and last are the same button, and the right
			// textures win because they are assigned last.
			if (last!=null) {
				last.NormalTexture=righttab_normal;
				last.OverTexture=righttab_over;
				last.PressedTexture=righttab_pressed;
			}
			
		}


	}
}
