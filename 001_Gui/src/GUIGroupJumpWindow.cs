/*
 * Dialog that lets the player pick which party members join a group FTL jump to sectorId. The
 * constructor and each PeriodicUpdate ask the community protocol for the FTL states of the group
 * jump party. SetPlayerFtlState, fed with the answer, rebuilds the panel with one checkbox per
 * Ready member plus Ready and Cancel buttons. finalJumpList holds the checked players of the
 * current build, while excludedPlayers keeps unchecked server ids across rebuilds, so a refresh
 * keeps the user's choices; Ready sends the jump with the stored request, flags the party as in
 * group jump and hides.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Gui;

public class GUIGroupJumpWindow : GuiPanel
{
	/// <summary>
	/// Assigned from outside this class; Ready sends whatever value it holds at that moment.
	/// </summary>
	public uint sectorId;
	private readonly GameProtocol.Request request;
	private readonly List<Player> finalJumpList = new List<Player>();
	/// <summary>
	/// Server ids the user unchecked; this set survives rebuilds, so each member starts checked
	/// unless listed here.
	/// </summary>
	private readonly HashSet<uint> excludedPlayers = new HashSet<uint>();

	public GUIGroupJumpWindow(GameProtocol.Request request)
	{
		this.request = request;
		var players = Game.Me.Party.GetGroupJumpParty();
		// With an empty group jump party the player gets a NoMembers notification, and the
		// constructor returns before turning on updating and rendering.
		if (players.Count == 0)
		{
			FacadeFactory.GetInstance().SendMessage(Message.ShowOnScreenNotification,
				new GroupJumpNotification(GroupJumpNotification.GroupJumpState.NoMembers, null));
			return;
		}

		IsUpdated = IsRendered = true;
		PeriodicUpdate();
	}

	public override void PeriodicUpdate()
	{
		var players = Game.Me.Party.GetGroupJumpParty();
		if (players == null)
		{
			UnityEngine.Debug.LogError("[GUIGroupJumpWindow.PeriodicUpdate] players is NULL");
			Hide();
			return;
		}

		var serverPlayerIds = players.Select(player => player.ServerID).ToArray();
		CommunityProtocol.GetProtocol().RequestPartyMemberFtlState(serverPlayerIds);
	}

	public void SetPlayerFtlState(List<Tuple<Player, PartyMemberFtlState>> players)
	{
		// Rebuilds from scratch on each state reply, so the previous checkboxes and buttons are
		// dropped first.
		EmptyChildren();
		AddChild(new Gui.Timer(3));
		finalJumpList.Clear();
		var textColor = Color.white;
		var back = new GuiImage("GUI/Gui2/tooltip");
		back.NineSliceEdge = new Rect(10, 10, 10, 10);
		AddChild(back);

		QueueHorizontal GroupJumpButtons = null;
		var groupJumpPanel = new QueueVertical();
		groupJumpPanel.ContainerAutoSize = true;
		var GroupJump_txt1 = new GuiLabel("%$bgo.group_jump.select_group%",
										  textColor, textColor, Gui.Options.FontBGM_BT);
		GroupJump_txt1.FontSize = 15;
		groupJumpPanel.AddChild(GroupJump_txt1);
		foreach (var tuple in players)
		{
			var player = tuple.First;
			var state = tuple.Second;
			if (state != PartyMemberFtlState.Ready)
				continue;

			var newcheck = new GuiCheckbox(player.Name);
			// Assignment inside the condition: the box is checked, and the player added, unless
			// the player was excluded earlier.
			if (newcheck.IsChecked = !excludedPlayers.Contains(player.ServerID))
				finalJumpList.Add(player);

			newcheck.OnCheck = delegate(bool value) {
				if (value)
				{
					finalJumpList.Add(player);
					excludedPlayers.Remove(player.ServerID);
				}
				else
				{
					finalJumpList.Remove(player);
					excludedPlayers.Add(player.ServerID);
				}
			};
			newcheck.Size = new Vector2(30, 30); 
			groupJumpPanel.AddChild(newcheck);
		}

		var moveButton = new GuiButton("%$bgo.group_jump.ready%");
		var cancelButton = new GuiButton("%$bgo.group_jump.cancel%");

		moveButton.Pressed = delegate {
			GameProtocol.GetProtocol().RequestGroupFTLJump(sectorId, finalJumpList, request);
			finalJumpList.Clear();
			Game.Me.Party.inGroupJump = true;
			Hide();
		};

		cancelButton.Pressed = delegate { Hide(); };

		moveButton.Font = Gui.Options.FontBGM_BT;
		moveButton.FontSize = 15;
		moveButton.Size = new Vector2(140, 30);

		cancelButton.Font = Gui.Options.FontBGM_BT;
		cancelButton.FontSize = 15;
		cancelButton.Size = new Vector2(140, 30);

		GroupJumpButtons = new QueueHorizontal();
		GroupJumpButtons.ContainerAutoSize = true;
		GroupJumpButtons.AddChild(moveButton, new Vector2(-2, 0));
		GroupJumpButtons.AddChild(cancelButton, new Vector2(+2, 0));
		groupJumpPanel.AddChild(GroupJumpButtons);
		AddChild(groupJumpPanel);

		Size = groupJumpPanel.Size;
		Align = Align.MiddleCenter;
		back.Size = Size + new Vector2(20, 20);
		back.PositionX -= 10;
		back.PositionY -= 10;
	}

	public void Hide()
	{
		IsRendered = false;
		EmptyChildren();
		Game.UnregisterDialog(this);
	}
}
