/*
 * Mirrors the player's guild: its id, name, member list, rank definitions and the local player's
 * role. The underscore methods apply state sent from outside, and each membership change posts
 * PlayerChangedGuildStatus for that player. Permissions are stored per rank as a 64-bit mask,
 * which the setter edits and then sends to the server.
 */
using Gui;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

public class Guild {
	uint serverID;
	GuildRole guildRole = GuildRole.Recruit;
	string name = string.Empty;
	List<Player> players = new List<Player>();
	List<RankDefinition> ranks = new List<RankDefinition>();
	
	public Guild() {
	}

	ulong Permission(GuildRole role) {
		RankDefinition rank = this.ranks.Find((item) => item.Id == role);
		// A role with no rank definition has no permissions.
		return rank != null ? rank.Permissions : 0;
	}

	public bool GetPermissionFor(GuildRole role, GuildOperation permission) {
		// Operation n maps to bit n-1: for operation 3 the shift is 2 and the mask is 4.
		int bitShift = (ushort)permission - 1;
		ulong permissionBit = 1ul << bitShift;
		return (Permission(role) & permissionBit) != 0;
	}

	public void SetPermissionFor(GuildRole role, GuildOperation permission, bool isChecked) {
		var rank = this.ranks.Find((item) => item.Id == role);

		if (rank != null)
		{
			int bitShift = (ushort) permission - 1;
			ulong permissionBit = 1ul << bitShift;

			if (isChecked)
			{
				rank.Permissions |= permissionBit;
			}
			else
			{
				// Clearing ANDs with the inverted mask, so every other bit keeps its value.
				permissionBit = ~permissionBit;
				rank.Permissions &= permissionBit;
			}

			// The local mask is changed before the request goes out.
			CommunityProtocol.GetProtocol().RequestGuildChangeRankPermissions(role, rank.Permissions);
		}
		else
		{
			UnityEngine.Debug.LogError("The Role, " + role + " was not found when setting the permission, " + permission + ", to " + isChecked);
		}
	}

	/// <summary>
	/// A server id of 0 means the player has no guild.
	/// </summary>
	public bool Has { get { return serverID != 0; } }
	public uint ServerID { get { return serverID; } }
	public GuildRole GuildRole { get { return guildRole; } }
	public string Name { get { return name; } }
	
	public ReadOnlyCollection<Player> Players { get { return players.AsReadOnly(); } }

	public void _RemovePlayer(Player player, bool leave) {
		players.Remove(player);
		FacadeFactory.GetInstance().SendMessage(Message.PlayerChangedGuildStatus, player);
		string text;
		// When the local player leaves or is kicked, the whole guild state is reset.
		if (player.IsMe) {
			_Reset();
			if (leave) {
				text = BsgoLocalization.Get("%$bgo.chat.message_left_guild%");
			} else {
				text = BsgoLocalization.Get("%$bgo.chat.message_kicked_guild%");
			}
		} else {
			if (leave) {
				text = BsgoLocalization.Get("%$bgo.chat.message_left_guildmate%", player.Name);
			} else {
				text = BsgoLocalization.Get("%$bgo.chat.message_kicked_guildmate%", player.Name);
			}
		}
		Game.ChatStorage.SystemSays(text);
	}
	
	public void AddOrUpdatePlayer(Player player)
	{
		// Players who are already listed are skipped, so no join message repeats.
		if (this.players.Contains(player))
		{
			return;
		}

		this._AddPlayer(player);
	}

	public void _AddPlayer(Player player) {
		// The local player's role is taken from their Player record, and the wings panel, if open,
		// is told to add them.
		if (player.IsMe) {
			this.guildRole = player.GuildRole;

			GuiWingsMainPanel guiPanel = Game.GUIManager.Find<GuiWingsMainPanel>();
			if (guiPanel != null)
			{
				guiPanel.AddMeToWing();
			}
		} else {
			string text = BsgoLocalization.Get("%$bgo.chat.message_new_guildmate%", player.Name);
			Game.ChatStorage.SystemSays(text);
		}
		
		// Guards against duplicates when this method is called directly rather than through
		// AddOrUpdatePlayer.
		if (!players.Contains(player)) {
			players.Add(player);
			FacadeFactory.GetInstance().SendMessage(Message.PlayerChangedGuildStatus, player);
			
		}
	}
	
	public void _SetGuildRole(GuildRole role) {
		this.guildRole = role;
	}
	
	public void _SetInfo(uint serverID, string name, List<Player> players, List<RankDefinition> ranks) {
		this.serverID = serverID;
		this.name = name;
		// The caller's lists are kept, not copied.
		this.players = players;
		this.ranks = ranks;
		for (int i=0; i<players.Count; i++) {
			Player player = players[i];
			// Null entries are skipped, and the local player's entry sets guildRole.
			if (player != null) {
				FacadeFactory.GetInstance().SendMessage(Message.PlayerChangedGuildStatus, player);
				if (player.IsMe) {
					this.guildRole = player.GuildRole;
				}
			}
		}
	}
	
	public void _Reset() {
		serverID = 0;
		name = string.Empty;
		guildRole = GuildRole.Recruit;
		// Members are removed one at a time so each gets its own status message after leaving the
		// list.
		while (players.Count > 0) {
			Player player = players[0];
			players.RemoveAt(0);
			FacadeFactory.GetInstance().SendMessage(Message.PlayerChangedGuildStatus, player);
		}
	}

	public string _RankName(GuildRole rank) {
		RankDefinition found = this.ranks.Find(item => item.Id == rank);
		if (found != null) {
			return found.Name;
		}

		// Unknown ranks give an empty name.
		return string.Empty;
	}

	public void _UpdateRankName(GuildRole rank, string name) {
		RankDefinition found = this.ranks.Find(item => item.Id == rank);
		if (found != null) {
			found.Name = name;
		}
	}

	public void _UpdateRankPermissions(GuildRole rank, ulong permissions) {
		RankDefinition found = this.ranks.Find(item => item.Id == rank);
		if (found != null) {
			found.Permissions = permissions;
		}
	}
}
