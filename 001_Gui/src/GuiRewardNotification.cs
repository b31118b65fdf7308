using System.Collections.Generic;
using UnityEngine;
using Gui;

public class GuiRewardNotification : GuiDialog
{		
	/// <summary>
	/// The chained constructor builds the item list first, then appends the experience row with no
	/// icon card. The height is then set to the scroll's bottom plus 60, which replaces the height
	/// Fill chose.
	/// </summary>
	public GuiRewardNotification(string text, RewardCard reward, AnonymousDelegate onCloseDelegate)
		: this(text, reward.Items, onCloseDelegate)
	{
		GuiItem exp = new GuiItem(null, reward.Experience.ToString() + " %$bgo.etc.rewards_experience%");
		scroll.AddChild(exp);
		scroll.AddChild(new GuiSpaceY(5));
		SizeY = scroll.PositionY + scroll.SizeY + 60f;
	}
	
	/// <summary>
	/// These fields are initialised before either constructor body runs, so the chained constructor
	/// can use title and scroll.
	/// </summary>
	readonly GuiLabel title = new GuiLabel(Options.fontEurostileTBlaExt);
	readonly GuiPanelVerticalScroll scroll = new GuiPanelVerticalScroll();

	public GuiRewardNotification(string text, List<ShipItem> reward, AnonymousDelegate onCloseDelegate)
	{
		Size = new Vector2(430, 560);
		Align = Align.MiddleCenter;
		
		title.WordWrap = true;
		title.Alignment = TextAnchor.UpperCenter;
		title.SizeX = SizeX - 60f;
		title.Text = text;
		title.FontSize = 14;
		AddChild(title, Align.UpCenter, new Vector2(0f, 20f));
		AddChild(new GuiLabel("%$bgo.etc.assignment_completed_reward%", Options.fontEurostileTRegCon), Align.UpCenter, new Vector2(0f, 20f + title.SizeY + 20f));
		
		scroll.Size = new Vector2(400f, 400f);
		AddChild(scroll, Align.UpCenter);
		
		// Closing unregisters the dialog before the caller's delegate runs. The OK button shares
		// this handler.
		OnClose = () =>
		{
			Game.UnregisterDialog(this);
			
			if(onCloseDelegate != null)
				onCloseDelegate();
		};

		GuiButton okButton = new GuiButton("%$bgo.common.ok%");
		okButton.SizeY = 30;
		okButton.Label.Font = Options.fontEurostileTRegCon;
		okButton.Pressed = OnClose;
		AddChild(okButton, Align.DownCenter, new Vector2(0f, -15f));
		
		Fill(reward);
	}

	private void Fill(List<ShipItem> reward)
	{
		// The scroll starts 50 pixels below the title, leaving room for the subtitle placed 20
		// pixels under it.
		scroll.PositionY = title.PositionY + title.SizeY + 20f + 30f;
		float contentHeight = 0f;
		foreach (ShipItem i in reward)
		{
			GuiItem item = new GuiItem(i);
			scroll.AddChild(item);
			scroll.AddChild(new GuiSpaceY(4f));
			contentHeight += item.SizeY + 4f;
		}
		// When the content is shorter than the 400-pixel scroll, the dialog shrinks by the
		// difference and the scroll lines are hidden. For example, three 40-pixel items give 132,
		// so the height becomes 560 - 400 + 132 = 292.
		if (contentHeight < scroll.SizeY)
		{
			scroll.RenderDelimiters = scroll.RenderScrollLines = false;
			SizeY = SizeY - scroll.SizeY + contentHeight;
		}
	}
	
	[Gui2Editor]
	public static void Show1(int i)
	{
		Game.RegisterDialog(new GuiRewardNotification("You Got a Reward!", Game.Me.MissionBook.GetByID(Game.Me.MissionBook.IDs[i]).missionCard.RewardCard.Items, null), true);
	}
	
	[Gui2Editor]
	public static void Show2()
	{
		// The call is deferred through DelayedActions instead of opening the dialog immediately.
		Game.DelayedActions.Add(() => { Show1(0); return true; });
	}
}
