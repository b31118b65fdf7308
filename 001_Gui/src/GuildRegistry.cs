/*
 * Sends guild management requests through CommunityProtocol without changing local state.
 * Promotion and kicking are checked locally against role order. Invites are throttled per player
 * by an InviteTimeoutManager that Update advances.
 */
using Gui;
using UnityEngine;

public class GuildRegistry {
	InviteTimeoutManager inviteTimeout = new InviteTimeoutManager();

	public GuildRegistry() {
	}

	public void Update() {
		this.inviteTimeout.Update();
	}

	public void StartGuild(string name) {
		name = Tools.MakeFirstLetterCapital(name);
		CommunityProtocol.GetProtocol().RequestGuildStart(name);
	}
	
	public void PromoteDemote(Player player, GuildRole role) {
		// The request is sent only when the local role compares higher than the target's current
		// role; otherwise nothing happens.
		if (Game.Me.Guild.GuildRole > player.GuildRole) {
			CommunityProtocol.GetProtocol().RequestGuildPromote(player.ServerID, role);
		}
	}
	
	public void KickPlayer(Player player) {
		if (Game.Me.Guild.GuildRole > player.GuildRole) {
			CommunityProtocol.GetProtocol().RequestGuildKick(player.ServerID);
		}
	}
	
	public void LeaveGuild() {
		CommunityProtocol.GetProtocol().RequestGuildLeave();
	}

	public void AddPlayer(Player player) {
		// A player still in timeout gets a notice; otherwise the timeout restarts and the invite
		// is sent.
		if (this.inviteTimeout.IsTimeout(player)) {
			FacadeFactory.GetInstance().SendMessage(Message.ShowOnScreenNotification,
				new PlainNotification("%$bgo.guild.cant_invite_often%", NotificationCategory.Neutral));
			return;
		}

		this.inviteTimeout.DeleteTimeout(player);
		this.inviteTimeout.AddTimeout(player);

		CommunityProtocol.GetProtocol().RequestGuildInvite(player.ServerID);
	}
	
	public void ChangeRankName(GuildRole role, string name) {
		CommunityProtocol.GetProtocol().RequestGuildChangeRankName(role, name);
	}
	
	public void ChangeRankPermissions(GuildRole role, ulong permissions) {
		CommunityProtocol.GetProtocol().RequestGuildChangeRankPermissions(role, permissions);
	}
}
