/*
 * Tracks the local player's party on the client: the leader, the other members, and which members
 * are anchored to which carrier. The server's party state arrives through SetParty, which first
 * clears and unsubscribes the previous members and then rebuilds the lists and subscriptions,
 * while anchor changes arrive through SetAnchor. Invite, Dismiss, Leave and AppointLeader only
 * send protocol requests, so the local lists change only when the server answers. Update passes
 * time on to the invite timeout tracker that Invite feeds.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using UnityEngine;

public class Party {
	/// <summary>
	/// A leader id of NO_PARTY in SetParty means the player is in no party; the old state is still
	/// cleared first.
	/// </summary>
	public const uint NO_PARTY = 0;
	private const float INVITE_RANGE_LIMIT = 1000f;
	private InviteTimeoutManager inviteTimeout = new InviteTimeoutManager();
	public bool inGroupJump = false;


	public Player Leader;
	
	public uint PartyId;
	private readonly List<Player> members = new List<Player>();

	/// <summary>
	/// Keys are carriers, meaning the ids in carrierIDs plus the local player when flying a
	/// carrier; values are the ids docked to each. NonAnchored lists the non-carrier members that
	/// are not docked.
	/// </summary>
	public readonly Dictionary<uint, List<uint>> Anchored = new Dictionary<uint, List<uint>>();
	public readonly List<uint> NonAnchored = new List<uint>();

	public Party() {
	}
	
	public bool HasParty {
		get {
			// The local player is removed from members in SetParty, so this counts only other
			// players.
			return members.Count > 0;
		}
	}

	public bool IsLeader {
		get {
			if (Leader == null) {
				return false;
			}
			return Game.Me.ServerID == Leader.ServerID;
		}
	}
	
	public bool IsMember(Player player) {
		return members.Contains(player);
	}

	public bool IsIdMemberOrMe(uint playerId) {
		return playerId == Game.Me.ServerID || members.FirstOrDefault(player => player.ServerID == playerId) != null;
	}

	public bool ArenaSuitable {
		get {
			if (!HasParty) {
				return false;
			}
            // Arena requests from non-leaders are being handled on the server.
			if (!IsLeader) {
				return false;
			}
			// Uses each member's first ship tier, 0 when ships are unknown, plus the local active
			// ship. It passes only for exactly tiers 1, 2 and 3: members at 3 and 1 with own tier
			// 2 sort to 1,2,3 and pass; 1,1,3 fails.
			List<byte> levels = members.ConvertAll(p => p.ShipCards == null ? (byte)0 : p.ShipCards[0].Tier);
			levels.Add(Game.Me.ActiveShip.Card.Tier);
			levels.Sort();
			if (levels.Count != 3) {
				return false;
			} else if (levels[0] != 1 || levels[1] != 2 || levels[2] != 3) {
				return false;
			}
			return true;
		}
	}

	public List<Player> GetGroupJumpParty() {
		if (!IsLeader) {
			return null;
		}
		List<Player> jumpParty = new List<Player>();
		// Null for non-leaders. The local player is not in members, so only online members in
		// space in the same sector are returned.
		foreach (Player p in Members) {
			// temporary not checking for player equipment, because then I couldn't jump with a party if other player's ship is over capacity
			if (p.Online && p.Location == GameLocation.Space && p.IsSameSector) {
				jumpParty.Add(p);
			}
		}
		return jumpParty;
	}
	
	public ReadOnlyCollection<Player> Members {
		get {
			return members.AsReadOnly();
		}
	}
	
	public void Update() {
		inviteTimeout.Update();
	}
	
	public void Invite(Player player) {
		if (player == null) {
			return;
		}
		// Deleting before adding restarts the timeout when the same player is invited again.
		inviteTimeout.DeleteTimeout(player);
		inviteTimeout.AddTimeout(player);
		CommunityProtocol.GetProtocol().RequestInviteToParty(player.ServerID);
	}
	
	public void Dismiss(Player player) {
		CommunityProtocol.GetProtocol().RequestDismissFromParty(player.ServerID);
	}

	public void Leave()
	{
        if (Game.Me.Party.inGroupJump)
        {
            JumpActionsHandler.CancelJumpSequence();
        }
        CommunityProtocol.GetProtocol().RequestLeaveParty();
	}

	
	public void AppointLeader(Player newLeader) {
		CommunityProtocol.GetProtocol().PartyAppointLeader(newLeader.ServerID);
	}
	
	public void SetParty(uint leaderId, uint[] partyIDs, HashSet<uint> carrierIDs) 
	{
		// Clearing first makes every previous member get unsubscribed and reported before the new
		// list is built.
		ClearParty();

        SpaceLevel level = SpaceLevel.GetLevel();

        if (level != null
            && level.GetActualPlayerShip() != null
            && level.GetActualPlayerShip().ShipCardLight.ShipRoleDeprecated == ShipRoleDeprecated.Carrier)
        {
            // Carrier pilots have the launch-strikes control hidden here; SetAnchor shows it again
            // once someone docks to them.
            FacadeFactory.GetInstance().SendMessage(Message.ShowLaunchStrikes, false);
        }
		
		if (leaderId == NO_PARTY) {
			return;
		}
		
		Leader = Game.Players.GetPlayer(leaderId);
		members.Add(Leader);
		members.AddRange(Game.Players.GetPlayers(partyIDs));
		// The registry hands out one Player per id, so removing by reference takes the local
		// player out of the list.
		members.Remove(Game.Players.GetPlayer(Game.Me.ServerID));
		// The local player becomes a carrier key when listed in carrierIDs or when currently
		// flying a carrier.
		if (carrierIDs.Contains(Game.Me.ServerID)) 
		{
			if (!Anchored.ContainsKey(Game.Me.ServerID)) 
			{
				Anchored.Add(Game.Me.ServerID, new List<uint>());
			}
		} 
		else if (
                 level != null
                 && level.GetActualPlayerShip() != null 
                 && level.GetActualPlayerShip().ShipCardLight.ShipRoleDeprecated == ShipRoleDeprecated.Carrier
                 && !Anchored.ContainsKey(Game.Me.ServerID)
        )
        {
			Anchored.Add(Game.Me.ServerID, new List<uint>());
		}
		foreach (Player player in members) {
			// Each member is announced to the UI, requested once for party info, and subscribed to
			// party updates and stats.
			FacadeFactory.GetInstance().SendMessage(Message.PlayerChangedPartyStatus, player);
			player.Request(Player.InfoType.PartyMemberRequest);
			player.Subscribe(Player.InfoType.PartyMemberSubscription);
			SubscribeProtocol.GetProtocol().SubscribeStats(player.ServerID);

			if (carrierIDs.Contains(player.ServerID)) 
			{
				if (!Anchored.ContainsKey(player.ServerID)) 
				{
					Anchored.Add(player.ServerID, new List<uint>());
				}
				
			} 
			else if (!NonAnchored.Contains(player.ServerID)) 
			{
				NonAnchored.Add(player.ServerID);
			}
		}
	}
	
	// Puts the player under the party carrier it is anchored to, or back among the non-anchored
	// members when the carrier is 0. A carrier that carries anyone may launch strikes.
	public void SetAnchor(uint playerId, uint carrierId) {
		bool wasAnchored = false;
		foreach (List<uint> carried in Anchored.Values) {
			// The player is taken out of every carrier's list; wasAnchored records whether it was
			// in any of them.
			wasAnchored |= carried.Remove(playerId);
		}
		if (carrierId != 0 && Anchored.ContainsKey(carrierId)) {
			NonAnchored.Remove(playerId);
			Anchored[carrierId].Add(playerId);
		} else if (wasAnchored && playerId != Game.Me.ServerID) {
			NonAnchored.Add(playerId);
		}
		if (Anchored.ContainsKey(Game.Me.ServerID)) {
			// Example: after one member docks to the local carrier its list holds one id and the
			// control is shown; when it leaves the count is 0 and it is hidden.
			FacadeFactory.GetInstance().SendMessage(Message.ShowLaunchStrikes, Anchored[Game.Me.ServerID].Count > 0);
		}
	}

	private void ClearParty() {
		Leader = null;
		foreach (Player member in members) {
			// Same-sector members keep their space-subscription bits so their ships stay on the
			// surveying list.
			if (member.IsSameSector) {
				// if Player is loaded we don't unsubscribe from stats subscription, because then ship is not removed from surveying list
				// this protocol is better, because for example, when you are moving from one sector to another you are still subscribed to a friend stats
				Player.InfoType type = GetUnsubscriptionFlags(member) & ~Player.InfoType.SpaceSubscription;
				member.Unsubscribe(type);
			} else {
				member.Unsubscribe(GetUnsubscriptionFlags(member));
				SubscribeProtocol.GetProtocol().UnsubscribeStats(member.ServerID);
			}
		}
		// Removing before each message lets handlers see the list without that player.
		while (members.Count > 0) {
			var player = members[0];
			members.RemoveAt(0);
			FacadeFactory.GetInstance().SendMessage(Message.PlayerChangedPartyStatus, player);
		}
		Anchored.Clear();
		NonAnchored.Clear();
	}

	private Player.InfoType GetUnsubscriptionFlags(Player p) {
		// A friend only loses Ships, keeping Location and Level, the bits FriendWindowInfo uses;
		// others lose all of PartyMemberSubscription.
		if (Game.Me.Friends.IsFriend(p)) {
			return Player.InfoType.Ships;
		}
		return Player.InfoType.PartyMemberSubscription;
	}

	
}
