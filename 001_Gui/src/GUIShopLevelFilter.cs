/*
 * Shows a vertical column of level-filter toggle buttons, "all" at key 0 followed by levels 1 to
 * 10, built from the gui_levelfilter_layout description. Every button shares one click handler
 * that picks the button under the mouse, makes it the only pressed one and records its key as
 * SelectedFilter.
 */
using System.Collections.Generic;
using System;
using BsgoEditor.GUIEditor;
using UnityEngine;
using Object = UnityEngine.Object;

public class GUIShopLevelFilter : GUIPanel
{
	private const int             COUNT_BUTTONS = 10;
	private const float           SPACE_BUTTONS = 20.0f;
	
	private int                   selectedFilter	= 0;
	/// <summary>
	/// Key 0 is the "all" button; keys 1 to COUNT_BUTTONS are level buttons labelled with their
	/// number.
	/// </summary>
	private Dictionary<int, GUIButtonNew> buttons	=	new Dictionary<int, GUIButtonNew>();
	
	
	public GUIShopLevelFilter(SmartRect parent)
	{
		IsRendered						=	true;
		
		JWindowDescription wd			=	BsgoEditor.GUIEditor.Loaders.LoadResource("GUI/EquipBuyPanel/gui_levelfilter_layout");
		
		buttons[0]						=	(wd["button"] as JButton).CreateGUIButtonNew(root);
		buttons[0].Handler				=	OnFilterLevel;
		buttons[0].TextLabel.Text		=	"%$bgo.shop.all%";
		buttons[0].TextLabel.MakeCenteredRect();
		
		root.Width						=	buttons[0].SmartRect.Width;
		// Height is COUNT_BUTTONS button heights plus the gaps between them. For example, a button
		// 30 high gives (20 + 30) * 10 - 20 = 480.
		root.Height						=	(SPACE_BUTTONS + buttons[0].SmartRect.Height) * COUNT_BUTTONS - SPACE_BUTTONS;
		
		// The first button is centred horizontally and its top sits at the top edge of the panel;
		// each later button is placed 20 below the one before.
		buttons[0].Position				=	new float2(0, -root.Height/2 + buttons[0].SmartRect.Height/2);
		AddPanel(buttons[0]);
		
		for(int index = 1; index <= COUNT_BUTTONS; index++)
		{
			buttons[index]				=	(wd["button"] as JButton).CreateGUIButtonNew(root);
			buttons[index].PlaceBelowOf(buttons[index - 1], SPACE_BUTTONS);
			buttons[index].Handler		=	OnFilterLevel;
			buttons[index].TextLabel.Text	=	index.ToString();
			buttons[index].TextLabel.MakeCenteredRect();
			AddPanel(buttons[index]);
		}
		RecalculateAbsCoords();
		
		// "all" starts pressed, which matches selectedFilter's initial value of 0.
		buttons[0].IsPressed	=	true;
	}
	
	public int SelectedFilter
	{
		get
		{
			return	selectedFilter;
		}
	}
	
	/// <summary>
	/// Only the button under the mouse stays pressed and its key becomes the selection. If the
	/// mouse is over none of them, every button is released and selectedFilter keeps its previous
	/// value.
	/// </summary>
	protected void OnFilterLevel()
	{
		foreach(KeyValuePair<int, GUIButtonNew> item in buttons)
		{
			if(item.Value.Contains(MouseSetup.MousePositionGui))
			{
				selectedFilter	=	item.Key;
				item.Value.IsPressed = true;	
			}
			else
			{
				item.Value.IsPressed = false;	
			}
		}
	}
}
