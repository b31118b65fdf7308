/*
 * Builds a dialog with three columns: an invite button that leaves fullscreen and calls a function
 * on the hosting web page, a scrolling list of recruited friends, and reward icons. The reward
 * icons are built once the global card has loaded. The constructor asks the server for the recruit
 * bonus level. PeriodicUpdate then refreshes the bonus text, the recruit rows and the level label.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

using Gui;

using Bigpoint.Core.Mvc.Messaging;


public class GuiFriendInvites : GuiDialog {

	private readonly GuiLabel bonus = new GuiLabel(Options.FontBGM_BT, 12);
	private readonly Texture2D imagePlate;
	private readonly GuiPanelVerticalScroll scroll = new GuiPanelVerticalScroll();
	private readonly GuiLabel waitForRecruitLevel;
	/// <summary>
	/// Stays -1, so SetRecruitBonusLevel rewrites the label unless the required level is -1.
	/// </summary>
	private readonly int currentRecruitBonusLevel = -1;
	/// <summary>
	/// Each extra stacked copy is shifted left and up by these amounts per step; the second copy
	/// sits at (-16, -4).
	/// </summary>
	private float stackOffsetX = 8.0f;
	private float stackOffsetY = 2.0f;

	public GuiFriendInvites()
	{
		Size = new Vector2(925, 445);

		Position = new Vector2(0.0f, 0.0f);

		imagePlate = Resources.Load<Texture2D>("GUI/InfoJournal/InviteFriends/Hex_Panle");
		AddChild(new GuiImage("GUI/InfoJournal/InviteFriends/invite_friends_background"));

		// Keeps the close button above the background image just added.
		BringToFront(CloseButton);

		#region invite to friends
		var invite = new GuiLabel("%$bgo.friends_invites.invite_friends%", Options.FontBGM_BT, 14);
		invite.WordWrap = true;
		invite.SizeX = 190;
		AddChild(invite, new Vector2(75, 18));

		var inviteButton = new GuiButton("%$bgo.friends_invites.invite_friends_button%", "GUI/InfoJournal/InviteFriends/btn_main_idle",
			"GUI/InfoJournal/InviteFriends/btn_main_hover", "GUI/InfoJournal/InviteFriends/btn_main_press");
		inviteButton.Label.AllColor = Color.black;
		inviteButton.Font = Options.FontVerdana;
		inviteButton.FontSize = 12;
		inviteButton.Size = new Vector2(184, 42);
		// Asks to leave fullscreen first, then calls the page's invite function.
		inviteButton.Pressed = delegate {
			FacadeFactory.GetInstance().SendMessage(Message.SetFullscreen, false);
			ExternalApi.EvalJs("window.openSocialInvite();");
		};

		AddChild(inviteButton, new Vector2(45, 227));

		var inviteInfo = new GuiLabel("%$bgo.friends_invites.invite_info%", Options.FontBGM_BT, 12);
		AddChild(inviteInfo, new Vector2(16, 90));

		var webLink = new GuiLabel("%$bgo.friends_invites.click_here_to%", Options.FontBGM_BT);
		webLink.AllColor = new Color(255.0f / 255, 94.0f / 255, 22.0f / 255);
		webLink.Alignment = TextAnchor.MiddleCenter;
		webLink.SizeX = 240;
		webLink.WordWrap = true;
		AddChild(webLink, new Vector2(15,207));

		webLink = new GuiLabel("%$bgo.friends_invites.why_play_alone%", Options.FontBGM_BT, 12);
		webLink.AllColor = new Color(255.0f / 255, 94.0f / 255, 22.0f / 255);
		webLink.Alignment = TextAnchor.MiddleCenter;
		webLink.SizeX = 240;
		webLink.WordWrap = true;
		AddChild(webLink, new Vector2(15, 277));

		#endregion

		#region accepted

		CommunityProtocol.GetProtocol().RequestRecruitBonusLevel();

		waitForRecruitLevel = new GuiLabel(Options.FontBGM_BT, 14);
		// Filled from the current required level now; PeriodicUpdate rewrites it later.
		SetRecruitBonusLevel();
		waitForRecruitLevel.WordWrap = true;
		waitForRecruitLevel.SizeX = 190;
		AddChild(waitForRecruitLevel, new Vector2(370, 18));

		var accepted = new GuiLabel("%$bgo.friends_invites.accepted%", Options.FontBGM_BT, 12);
		AddChild(accepted, new Vector2(307, 90));

		scroll.Size = new Vector2(185, 280);
		scroll.RenderScrollLines = false;
		AddChild(scroll, new Vector2(312, 126));
		#endregion

		#region collect rewards
		AddChild(new GuiLabel("%$bgo.friends_invites.collect_rewards%", Options.FontBGM_BT, 14), new Vector2(644, 33));

		var promt = new GuiLabel("%$bgo.friends_invites.bonus_received%", Options.FontBGM_BT, 12);
		AddChild(promt, new Vector2(572, 90));

		// The four reward rows are built only when the handler runs, each at a fixed x with 85
		// pixels between rows.
		StaticCards.GlobalCard.IsLoaded.AddHandler(() =>
			{
				GenerateStackedIcon("%$bgo.friends_invites.1_friends%", new Vector2(662, 125), StaticCards.GlobalCard.FriendBonus);
				GenerateStackedIcon("%$bgo.friends_invites.5_friends%", new Vector2(662, 210), StaticCards.GlobalCard.SpecialFriendBonus[5]);
				GenerateStackedIcon("%$bgo.friends_invites.10_friends%", new Vector2(662, 295), StaticCards.GlobalCard.SpecialFriendBonus[10]);
				GenerateStackedIcon("%$bgo.friends_invites.25_friends%", new Vector2(662, 380), StaticCards.GlobalCard.SpecialFriendBonus[25]);
			});
		#endregion
	}

	/// <summary>
	/// Groups the reward's items by atlas frame index and adds one panel per distinct frame to a
	/// horizontal row, with up to two copies drawn behind it as a stack.
	/// </summary>
	private void GenerateStackedIcon(string toolTip, Vector2 pos, RewardCard rewardItem)
	{
		// First pass counts per frame. The first item with a frame starts the total at its Count,
		// and each later one adds 1 plus its Count; counts 3 and 2 give 3, then 6.
		Dictionary<ushort, int> itemsInStackCount = new Dictionary<ushort, int>();

		var wrapper = new QueueHorizontal();
		wrapper.Size = new Vector2(265, 57);
		if (rewardItem != null)
		{
			rewardItem.GUICard.IsLoaded.AddHandler(() =>
				{
					wrapper.SetTooltip(rewardItem);
				});

		}
		AddChild(wrapper, pos);

		GuiPanel stackWrapper = null;
		for (int i = 0; i < rewardItem.Items.Count; i++)
		{
			ShipItem item = rewardItem.Items[i];
			if (itemsInStackCount.ContainsKey(item.ItemGUICard.FrameIndex))
			{
				itemsInStackCount[item.ItemGUICard.FrameIndex]++;
				itemsInStackCount[item.ItemGUICard.FrameIndex] += (int)(item as ItemCountable).Count;
			}
			else
			{
				itemsInStackCount.Add(item.ItemGUICard.FrameIndex, 0);
				itemsInStackCount[item.ItemGUICard.FrameIndex] += (int)(item as ItemCountable).Count;
			}
		}

		// Second pass: the frame's entry is removed once its panel is made, so later items with
		// the same frame are skipped here.
		for (int i = 0; i < rewardItem.Items.Count; i++)
		{
			ShipItem item = rewardItem.Items[i];
			if (!itemsInStackCount.ContainsKey(item.ItemGUICard.FrameIndex))
			{
				continue;
			}


			GuiPanel stackPanel = new GuiPanel();
			stackPanel.AddChild(new GuiImage(imagePlate));
			GuiAtlasImage image = new GuiAtlasImage();
			image.GuiCard = item.ItemGUICard;
			stackPanel.AddChild(image);
			// Number of extra copies: 0 for a total of 0, 1 for 1, and 2 for anything larger.
			int itemsInStack = Mathf.Min(2, itemsInStackCount[item.ItemGUICard.FrameIndex]);
			for (int j = 0; j < itemsInStack; j++)
			{
				GuiPanel stackElementExtension = new GuiPanel();
				stackElementExtension.AddChild(new GuiImage(imagePlate));
				GuiAtlasImage secondImage = new GuiAtlasImage();
				secondImage.GuiCard = item.ItemGUICard;
				stackElementExtension.AddChild(secondImage);
				stackElementExtension.SizeX = image.SizeX + 5;
				stackElementExtension.SizeY = image.SizeY;

				stackPanel.AddChild(stackElementExtension, new Vector2(-stackOffsetX * (j + 1), -stackOffsetY * (j + 1)));
			}

			// Sets the width of the panel made on the previous pass, using this item's image width
			// and stack count.
			if (stackWrapper != null)
			{
				stackWrapper.SizeX = image.SizeX + stackOffsetX * itemsInStack;
			}
			stackPanel.SizeY = image.SizeY;
			wrapper.AddChild(stackPanel);

			wrapper.AddChild(new GuiSpaceX(10));

			stackWrapper = stackPanel;
			itemsInStackCount.Remove(item.ItemGUICard.FrameIndex);
		}
	}

	#region friend items classes
	/// <summary>
	/// One row in the recruit list: an icon, the player's name and a localized level line.
	/// </summary>
	class FriendItem : GuiPanel
	{
		private readonly GuiImage avatar = new GuiImage("GUI/InfoJournal/InviteFriends/friend_icon");
		private readonly GuiLabel name = new GuiLabel(Options.FontBGM_BT, 12);
		private readonly GuiLabel level = new GuiLabel(Options.ColorDarkened, Options.FontBGM_BT, 12);

		public FriendItem()
		{
			Size = new Vector2(150, 38);

			AddChild(avatar, Align.MiddleLeft, new Vector2(20, 0));
			AddChild(name, new Vector2(60, 6));
			AddChild(level, new Vector2(60, 20));
		}

		public void SetPlayer(Player player)
		{
			name.Text = player.Name;
			level.Text = BsgoLocalization.Get("%$bgo.friends_invites.level%", player.Level);
		}

	}
	#endregion

    /// <summary>
    /// Rebuilds the bonus text with one line per FriendBonus item, joined by "%br%" and prefixed
    /// with the count for countable items. It then syncs the recruit rows and the level label.
    /// </summary>
    public override void PeriodicUpdate()
    {
        base.PeriodicUpdate();
        string text = string.Empty;
        for (int i = 0; i < StaticCards.GlobalCard.FriendBonus.Items.Count; i++)
        {
            text += (StaticCards.GlobalCard.FriendBonus.Items[i] is ItemCountable ? (StaticCards.GlobalCard.FriendBonus.Items[i] as ItemCountable).Count.ToString() + " " : string.Empty);
            text += StaticCards.GlobalCard.FriendBonus.Items[i].ItemGUICard.Name + "%br%";
        }
        bonus.Text = text;

        var recruits = new List<Player>(Game.Me.Friends.Recruits);

        int count = recruits.Count;
        // Rows are removed from the front or appended until their number matches the recruits;
        // existing rows are reused, not tied to a particular player.
        while (scroll.Children.Count > count)
        {
            scroll.RemoveChild(scroll.Children[0]);
        }
        while (scroll.Children.Count < count)
        {
            scroll.AddChild(new FriendItem());
        }

        // Rows are refilled by index, which assumes every child of the scroll panel is a
        // FriendItem.
        List<FriendItem> items = scroll.ChildrenOfType<FriendItem>();
        for (int i = 0; i < count; ++i)
        {
            items[i].SetPlayer(recruits[i]);
        }

        SetRecruitBonusLevel();
    }

    public void SetRecruitBonusLevel()
    {
        if (currentRecruitBonusLevel != Game.Me.Friends.RequiredRecruitLevel)
        {
            waitForRecruitLevel.Text = BsgoLocalization.Get("%$bgo.friends_invites.wait_for_friends%", Game.Me.Friends.RequiredRecruitLevel);
        }
    }
}
