/*
 * Client record for one player, filled piece by piece by the server through the _Set methods.
 * Request and Subscribe keep bitmasks of what was asked for, so repeated calls send only missing
 * bits, and each _Set method clears its bit from the pending-request mask through InfoReceived so
 * it can be asked for again. Changes to another player's medals, nemesis flag, title or wing are
 * broadcast as facade messages, while the local player's own changes are not broadcast this way.
 * Name and faction arrivals set IsLoaded, and SetPlayerShip feeds the ship-loaded flag that
 * IsLoaded is linked to.
 */
using System;
using UnityEngine;

public class Player {
	
	/// <summary>
	/// Single bits are combined into the sets callers pass. Example: PartyMemberRequest = Name 1 |
	/// Faction 2 | Ships 16 | Level 64 | Location 256 = 339.
	/// </summary>
	public enum InfoType : uint {
		// for subscription
		Name = 1 << 0,
		Faction = 1 << 1,
		Avatar = 1 << 2,
		Wing = 1 << 3,
		Ships = 1 << 4,
		[Obsolete("@deprecated: use Location instead")]
		Status = 1 << 5,
		Level = 1 << 6,
		Title = 1 << 7,
		Location = 1 << 8,
		Medal = 1 << 9,
		Stats = 1 << 10,
		Logout = 1 << 11,
		[Obsolete("@deprecated: implemented in ZoneProtocol")]
		TournamentIndicator = 1 << 12,

		// requests
		SpaceRequest = Name | Faction | Wing | Ships | Level | Title | Medal,
		ProfileRequest = Name | Faction | Avatar | Wing | Ships | Level | Title | Medal,

		//additive
		PartyMemberRequest = Name | Faction | Ships | Location | Level,
		FriendWindowInfo = Location | Level,
		PartyMemberSubscription = Ships | Location | Level,
		SpaceSubscription = Wing | Level | Title | Medal,
	}
	
	public string Name = string.Empty;
	private uint serverID;
	
	/// <summary>
	/// requestSent holds bits asked for and not yet answered; subscriptions holds bits currently
	/// subscribed.
	/// </summary>
	private uint requestSent;
	private uint subscriptions;
	private PlayerShip playerShip;
	
	public BgoAdminRoles Roles; 
	public Flag IsLoaded;
	public Flag NameLoaded;
	
	public Faction Faction;
	public string ShipName = string.Empty;
	public DateTime lastLogout;
	public AvatarDescription AvatarDesc;
	public uint guildId;
	public string guildName;
	public GuildRole GuildRole;
	public ShipCard[] ShipCards;
	public bool Online;
	public byte Level;
	public TitleCard ActiveTitleCard;
	private bool nemesis;
	private TournamentIndicator tournamentIndicator;
	public SpaceSubscribeInfo Stats;

	public GameLocation Location;
	public GUICard Sector;
	public GUICard Room;

	// Carrier
	private uint anchorTargetPlayerId;
	public bool IsAnchored {
		get {
			return anchorTargetPlayerId != 0;
		}
	}

	// PlayerShip
	private Flag isPlayerShipLoaded;
	public PlayerShip PlayerShip {
		get {
			return playerShip;
		}
	}

	public PvpMedal PvpMedal { get; private set; }
	public TournamentMedal TournamentMedal { get; private set; }
	public KillerMedal KillerMedal { get; private set; }
	public AssistMedal AssistMedal { get; private set; }
	public bool Nemesis {
		get {
			return nemesis;
		}
		set {
			// Only a real change on another player sends the message; setting the same value again
			// is silent.
			bool changed = nemesis != value;
			nemesis = value;
			if (!IsMe && changed) {
				FacadeFactory.GetInstance().SendMessage(Message.PlayersMedalsChanged, this);
			}
		}
	}
	public TournamentIndicator TournamentIndicator {
		get {
			return tournamentIndicator;
		}
		set {
			bool changed = tournamentIndicator != value;
			tournamentIndicator = value;
			if (!IsMe && changed) {
				FacadeFactory.GetInstance().SendMessage(Message.PlayersMedalsChanged, this);
			}
			// The pending Tournament bit is cleared even when the value did not change.
			InfoReceived(InfoType.TournamentIndicator);
		}
	}
	
	public Player(uint serverID) {
		this.serverID = serverID;
		IsLoaded = new Flag();
		NameLoaded = new Flag();
		isPlayerShipLoaded = new Flag();
		// IsLoaded is linked through Depend to isPlayerShipLoaded, which SetPlayerShip sets once
		// the ship reports loaded.
		IsLoaded.Depend(isPlayerShipLoaded);
		IsLoaded.Set();
		Stats = new SpaceSubscribeInfo(serverID);
	}

	public void SetPlayerShip(PlayerShip playerShip) {
		this.playerShip = playerShip;
		playerShip.IsLoaded.AddHandler(() => isPlayerShipLoaded.Set());
		playerShip.IsLoaded.Set();
	}

	public void AnchorTo(uint carrierId) {
		anchorTargetPlayerId = carrierId;
		// Hiding waits on IsLoaded, so it can happen after the ship arrives; Unanchor shows the
		// ship at once and needs PlayerShip set.
		IsLoaded.AddHandler(() => this.PlayerShip.ChangeVisibility(false, ChangeVisibilityReason.Anchor));
		IsLoaded.Set();
	}

	public void Unanchor() {
		anchorTargetPlayerId = 0;
		this.PlayerShip.ChangeVisibility(true, ChangeVisibilityReason.Anchor);
	}
	
	public bool HasGuild {
		get {
			return guildId != 0;
		}
	}

	public string Guild {
		get {
			return HasGuild ? guildName : null;
		}
	}

	public string GetTaggedName(string origName) {
		// The first matching role wins: Developer before CommunityManager before Mod.
		if ((Roles & BgoAdminRoles.Developer) == BgoAdminRoles.Developer) {
			return "(DEV) " + origName;
		}
		if ((Roles & BgoAdminRoles.CommunityManager) == BgoAdminRoles.CommunityManager) {
			return "(CM) " + origName;
		}
		if ((Roles & BgoAdminRoles.Mod) == BgoAdminRoles.Mod) {
			return "(MOD)" + origName;
		}
		return origName;
	}
	
	public bool IsMe {
		get {
			return serverID == Game.Me.ServerID;
		}
	}

	public bool IsModerator {
		get {
			return (Roles & BgoAdminRoles.Mod) == BgoAdminRoles.Mod;
		}
	}

	public bool IsSameSector {
		get {
			SpaceLevel level = SpaceLevel.GetLevel();
			// False when there is no space level or the sector is unknown; otherwise the sector
			// card is compared to the level card.
			if (Sector != null && level != null) {
				return Sector.CardGUID == level.Card.CardGUID;
			}
			return false;
		}
	}

	public void SetMyTarget() {
		SpaceLevel spaceLevel = SpaceLevel.GetLevel();
		if (spaceLevel != null) {
			foreach (PlayerShip playerShip in spaceLevel.GetObjectRegistry().GetLoaded<PlayerShip>()) {
				// Ships are matched to this object by reference, which works because the registry
				// keeps one Player per id.
				if (playerShip.Player == this) {
					TargetSelector.SelectTargetRequest(playerShip, false);
				}
			}
		}
	}

	public uint ServerID {
		get {
			return serverID;
		}
	}
	
	public string Title {
		get {
			if (ActiveTitleCard != null && ActiveTitleCard.IsLoaded) {
				return ActiveTitleCard.Name;
			}
			return string.Empty;
		}
	}
	
	public string Rank {
		get {
			return Gui.BsgoLocalization.GetForLevel("bgo.common.rank." + (Faction == Faction.Colonial ? "colonial" : "cylon"),Level);
		}
	}
	
	public void Request(InfoType types) {
		// Only bits not already pending are sent. Example: with Name pending, PartyMemberRequest
		// (339) sends 338 and requestSent becomes 339.
		uint t = (uint)types & ~requestSent;
		SubscribeProtocol.GetProtocol().RequestInfo(ServerID, t);
		requestSent |= t;
	}
	
	public void Subscribe(InfoType types) {
		uint t = (uint)types & ~subscriptions;
		SubscribeProtocol.GetProtocol().SubscribeInfo(ServerID, t);
		subscriptions |= t;
	}

	public void Unsubscribe(InfoType types) {
		// Only bits now subscribed are sent and cleared, so unsubscribing something never
		// subscribed sends nothing in the mask.
		uint t = (uint)types & subscriptions;
		SubscribeProtocol.GetProtocol().UnsubscribeInfo(ServerID, t);
		subscriptions &= ~t;
	}
	
	public void _SetName(string name) {
		Name = name;
		InfoReceived(InfoType.Name);
		IsLoaded.Set();
		NameLoaded.Set();
	}
	
	public void _SetFaction(Faction faction) {
		Faction = faction;
		InfoReceived(InfoType.Faction);
		IsLoaded.Set();
	}
	
	public void _SetAvatar(AvatarDescription desc) {
		AvatarDesc = desc;
		InfoReceived(InfoType.Avatar);
	}
	
	public void _SetLevel(byte level) {
		Level = level;
		InfoReceived(InfoType.Level);
	}

	public void _SetLogout(DateTime logout) {
		lastLogout = logout;
		InfoReceived(InfoType.Logout);
	}
	
	public void _SetTitle(uint titleGUID) {
		ActiveTitleCard = (TitleCard)Game.Catalogue.FetchCard(titleGUID, CardView.Title);
		// For other players the title message waits until the title card loads.
		if (ActiveTitleCard != null && !IsMe) {
			ActiveTitleCard.IsLoaded.AddHandler(() => {
				FacadeFactory.GetInstance().SendMessage(Message.PlayersTitleChanged, this);
			});
		}
		
		InfoReceived(InfoType.Title);
	}
	
	public void _SetShips(string shipName, uint[] shipGUIDs) {
		ShipName = shipName;
		// The array is rebuilt each time, in shipGUIDs order; Party reads ShipCards[0] as the main
		// ship.
		ShipCards = new ShipCard[shipGUIDs.Length];
		for (int i = 0; i < shipGUIDs.Length; ++i) {
			ShipCards[i] = (ShipCard)Game.Catalogue.FetchCard(shipGUIDs[i], CardView.Ship);
		}
		InfoReceived(InfoType.Ships);
	}
	
	public void _SetWing(uint wingID, string wingName, GuildRole role) {
		guildId = wingID;
		guildName = wingName;
		GuildRole = role;
		// The local player's own wing role goes to Me.Guild; other players trigger a guild status
		// message.
		if (IsMe) {
			Game.Me.Guild._SetGuildRole(role);
		} else {
			FacadeFactory.GetInstance().SendMessage(Message.PlayerChangedGuildStatus, this);
		}
		InfoReceived(InfoType.Wing);
	}
	
	public void _SetOnlineStatus(bool newOnlineStatus) {
		// Chat notes appear only on a real change for another player; one who is both friend and
		// wingmate produces two lines.
		if(Online != newOnlineStatus && !IsMe) {
			if (Game.Me.Friends.IsFriend(this)) {
				string message = newOnlineStatus ? 
					Gui.BsgoLocalization.Get("%$bgo.chat.message_friend_joined%", Name) :
						Gui.BsgoLocalization.Get("%$bgo.chat.message_friend_left%", Name);
				Game.ChatStorage.SystemSays(message);
			}
			if (Game.Me.Guild != null && Game.Me.Guild.Players.Contains(this)) {
				string message = newOnlineStatus ? 
					Gui.BsgoLocalization.Get("%$bgo.chat.message_guildmate_joined%", Name) :
						Gui.BsgoLocalization.Get("%$bgo.chat.message_guildmate_left%", Name);
				Game.ChatStorage.SystemSays(message);
			}
		}
		Online = newOnlineStatus;
		// Online status is recorded under the Status bit.
		InfoReceived(InfoType.Status);
	}

	public void _SetLocation(GameLocation location, uint sectorGUID, uint roomGUID) {
		Location = location;
		Sector = (GUICard)Game.Catalogue.FetchCard(sectorGUID, CardView.GUI);
		Room = (GUICard)Game.Catalogue.FetchCard(roomGUID, CardView.GUI);
		// Any location other than Disconnect or Unknown counts as online.
		var isOnline = location != GameLocation.Disconnect && location != GameLocation.Unknown;
		_SetOnlineStatus(isOnline);
		InfoReceived(InfoType.Location);
	}

	public void _SetMedals(
		PvpMedal arena, TournamentMedal tournament,
		KillerMedal killerMedal, AssistMedal assistMedal)
	{
		// I know, it's a dirty hack
		// but I don't want to change any view's logic either

		PvpMedal pvpMedal = Game.Me.IsInsideTournament ? PvpMedal.None : arena;

		bool medalsChanged = PvpMedal != pvpMedal ||
							TournamentMedal != tournament ||
							KillerMedal != killerMedal ||
							assistMedal != AssistMedal;

		PvpMedal = pvpMedal;
		TournamentMedal = tournament;
		KillerMedal = killerMedal;
		AssistMedal = assistMedal;

		if (!IsMe && medalsChanged) {
			FacadeFactory.GetInstance().SendMessage(Message.PlayersMedalsChanged, this);
		}
		InfoReceived(InfoType.Medal);
	}

	public void AddTournamentIndicator(TournamentIndicator ti) {
		// Going through the property setter sends the change message and clears the pending bit;
		// RemoveTournamentIndicator does the same.
		TournamentIndicator = TournamentIndicator | ti;
	}

	public bool HasTournamentIndicator(TournamentIndicator ti) {
		// True only when every bit of ti is set.
		return (TournamentIndicator & ti) == ti;
	}

	public bool IsTournamentLeader() {
		return Game.TournamentLeader == serverID;
	}

	public void RemoveTournamentIndicator(TournamentIndicator ti) {
		TournamentIndicator &= ~ti;
	}
	
	private void InfoReceived(InfoType type) {
		// Clearing the pending bit lets a later Request ask for this info again.
		requestSent &= ~(uint)type;
	}

	
}
