/*
 * Holds the local friend, recruit and ignore lists of Player objects. Requests to change them go
 * out through CommunityProtocol. The lists are rewritten only when SetFriends, SetRecruits,
 * SetIgnore, RemoveFriend(uint) and RemoveIgnore are called with the results. Friend invites are
 * throttled per player by an InviteTimeoutManager, which Update must advance.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using UnityEngine;

public class Friends {
	readonly CommunityProtocol communityProtocol;
	readonly List<Player> players = new List<Player>();
	readonly List<Player> ignored = new List<Player>();
	readonly List<Player> recruits = new List<Player>();
	readonly InviteTimeoutManager inviteTimeout = new InviteTimeoutManager();
	int requiredRecruitLevel = 10;
	/// <summary>
	/// Stays false until the first SetIgnore call, so the initial ignore list loads without chat
	/// messages.
	/// </summary>
	private bool ignoreListInit = false;
	
	public Friends() {
		communityProtocol = CommunityProtocol.GetProtocol();
	}
	
	public void Update() {
		inviteTimeout.Update();
	}
	
	public ReadOnlyCollection<Player> Ignore { get { return ignored.AsReadOnly(); } }
	public ReadOnlyCollection<Player> Players { get { return players.AsReadOnly(); } }
	public ReadOnlyCollection<Player> Recruits { get { return recruits.AsReadOnly(); } }

	public int RequiredRecruitLevel {
		get {
		return requiredRecruitLevel;
		}
		set {
		requiredRecruitLevel = value;
		}
	}
	
	public void AddToIgnored(string playerName) {
		communityProtocol.RequestAddToIgnore(playerName);
	}

	/// <summary>
	/// Toggles by name via IsIgnored, so an ignored moderator is sent an add request rather than a
	/// removal.
	/// </summary>
	public void ToggleIsIgnored(string playerName) {
		if (IsIgnored(playerName)) {
			RemoveFromIgnored(playerName);
		} else {
			AddToIgnored(playerName);
		}
	}

	public bool IsOnIgnoreList(Player player)
	{
		return this.ignored.Contains(player);
	}

	public bool IsIgnored(string playerName)
	{
		foreach (Player p in ignored)
		{
			// Moderators never count as ignored by name, even when they are on the list.
			if (!p.IsModerator &&
				p.Name == playerName)
			{
				return true;
			}
		}

		return false;
	}

	public void ClearIgnore() {
		CommunityProtocol.GetProtocol().RequestClearIgnore();
	}

	public void RemoveFromIgnored(string playerName) {
		communityProtocol.RequestRemoveFromIgnore(playerName);
	}
	
	public void AddFriend(Player player) {
		// A player still in timeout gets a notice instead of a request; otherwise the timeout is
		// restarted before the request is sent.
		if (this.inviteTimeout.IsTimeout(player)) {
			FacadeFactory.GetInstance().SendMessage(Message.ShowOnScreenNotification,
				new PlainNotification("%$bgo.friends_invites.cant_invite_often%", NotificationCategory.Neutral));
			return;
		}

		this.inviteTimeout.DeleteTimeout(player);
		this.inviteTimeout.AddTimeout(player);

		communityProtocol.RequestAddFriend(player.ServerID);
	}
	
	public void RemoveFriend(Player player) {
		communityProtocol.RequestRemoveFriend(player.ServerID);
	}

	public bool IsFriend(Player player)
	{
		return this.players.Contains(player);
	}
	
	public void SetFriends(List<FriendDesc> friends) {
		// Old entries are unsubscribed before the list is cleared, except for party members.
		for (int i = 0; i < players.Count; i++) {
			Player player = players[i];
			UnsubscribeFriend(player);
		}
		players.Clear();
		
		for (int i = 0; i < friends.Count; i++) {
			FriendDesc playerInfo = friends[i];
			// Each id is resolved through Game.Players, and the descriptor's name overwrites the
			// player's current name.
			Player player = Game.Players[playerInfo.id];
			player.Name = playerInfo.name;
			player.Subscribe(Player.InfoType.FriendWindowInfo);
			players.Add(player);
		}
	}
	
	public void RemoveFriend(uint friendID) {
		Player player = Game.Players.GetPlayer(friendID);
		UnsubscribeFriend(player);
		players.Remove(player);
	}
	
	public void SetRecruits(List<RecruitDesc> friendRecruits) {
		for (int i = 0; i < recruits.Count; i++) {
			Player recruit = recruits[i];
			UnsubscribeFriend(recruit);
		}
		recruits.Clear();
		
		if (friendRecruits.Count > 0)
		{
			// Any non-empty recruit list queues a single RecruitInvited request on the delayed
			// action queue.
			DelayedActions.Predicate action = () =>
			{
				CommunityProtocol.GetProtocol().RequestRecruitInvited();
				return true;
			};

			Game.DelayedActions.Add(action);
		}

		for (int i = 0; i < friendRecruits.Count; i++) {
			RecruitDesc recruitInfo = friendRecruits[i];
			Player recruit = Game.Players[recruitInfo.id];
			
			// Ids that resolve to no player are skipped.
			if (recruit != null)
			{
				recruit.Level = recruitInfo.level;
				recruit.Name = recruitInfo.name;
				recruit.Subscribe(Player.InfoType.FriendWindowInfo);
				recruits.Add(recruit);
			}
		}
	}

	public void SetIgnore(IEnumerable<uint> ignoreIDs, string[] ignoreNames) {
		// Players are appended rather than replacing the list, and names pair with ids by
		// position.
		Player[] ignoredPlayers = Game.Players.GetPlayers(ignoreIDs);
		ignored.AddRange(ignoredPlayers);

		int i = 0;
		foreach (Player player in ignoredPlayers) {
			player.Subscribe(Player.InfoType.Name);
			
			// With fewer names than ids, the extra players stay listed and subscribed but keep
			// their current name.
			if (i >= ignoreNames.Length) {
				Debug.LogWarning("List of ignored playerIds is longer than supplied player names");
				continue;
			}
			
			player.Name = ignoreNames[i++];

			if (this.ignoreListInit)
			{
				string message = Gui.BsgoLocalization.Get("bgo.chat.ignore_add", player.Name);
				Game.ChatStorage.SystemSays(message);
			}
		}

		this.ignoreListInit = true;
	}
	
	public void RemoveIgnore(uint ignoreID) {
		// Id 0 only produces a chat message and leaves the list untouched.
		if (ignoreID == 0) {
			Game.ChatStorage.SystemSays("This user does not exist");
			return;
		}
		
		Player oldPlayer = Game.Players.GetPlayer(ignoreID);
		ignored.Remove(oldPlayer);
		string text = Gui.BsgoLocalization.Get("bgo.chat.ignore_remove", oldPlayer.Name);
		Game.ChatStorage.SystemSays(text);
	}
	
	void UnsubscribeFriend(Player player) {
		// Party members stay subscribed; only non-members are unsubscribed.
		if (!Game.Me.Party.IsMember(player))
			player.Unsubscribe(Player.InfoType.FriendWindowInfo);
	}
	
}
