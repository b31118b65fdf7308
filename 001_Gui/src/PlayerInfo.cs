/*
 * A dialog showing a player's profile: name, title, rank, level, wing and role, and ship, with its
 * controls loaded from a GUI layout. The constructor requests the profile, adds a Timer child and
 * calls PeriodicUpdate once, and PeriodicUpdate rewrites the labels. The avatar view and the
 * owned-ship list are each built once, on the first update where the player's AvatarDesc or
 * ShipCards is no longer null. Closing deletes the avatar model and unregisters the dialog.
 */
using Gui;
using Gui.Common;
using UnityEngine;

public class PlayerInfo : GuiDialog
{	
	
	/// <summary>
	/// Returns the faction, owned cards and active ship given at construction.
	/// </summary>
	public class ShipsAreaPlayer : ShipsArea
	{
        private Faction faction;
        private ShipCard[] ownedCards;
        private ShipCard activeShip;

        public ShipsAreaPlayer(Faction faction, ShipCard[] ownedShips, ShipCard activeShip)
        {
            this.faction = faction;
            this.ownedCards = ownedShips;
            this.activeShip = activeShip;
        } 

        protected override Faction GetFaction()
        {
            return faction;
        }

        protected override ShipCard[] GetOwnedCards()
        {
            return ownedCards;
        }

        protected override ShipCard GetActiveShip()
        {
            return activeShip;
        }
	}
	
	private Player player;
	private bool avatarCreated;
	private bool shipListCreated;
	private GuiLabel tournamentPointsField;
	
	public PlayerInfo(Player player)
	{
		this.player = player;
		
		Align = Align.MiddleCenter;
		OnClose = delegate {
			IsRendered = false;
			AvatarView av = Find<AvatarView>();
			if (av != null) av.DeleteModel();
            Game.UnregisterDialog(this);
		};
		Gui.Loaders.Load(this, "GUI/gui_playerInfo");
		(Find<GuiImage>(mc_backgroundElementName)).IsRendered = false;
        (Find<GuiImage>("ShipOwnedRect")).IsRendered = false;
        CloseButton.Position = new Vector2(0, -1);
        BringToFront(CloseButton);
        AddChild(new Gui.Timer(0.3f));
		
		// Profile data may not be there yet, so the avatar and ship list checks in PeriodicUpdate
		// wait for it.
		this.player.Request(Player.InfoType.ProfileRequest);
		PeriodicUpdate();
	}
	
	public override void PeriodicUpdate()
	{
		Find<GuiLabel>("nameLabel").Text = player.Name;
		Find<GuiLabel>("titleLabel").Text = player.Title;
        Find<GuiLabel>("rankLabel").Text = player.Rank;
        Find<GuiLabel>("levelLabel").Text = "%$bgo.pilot_log.level%%t%" + player.Level;
		// Recruits are shown as having no wing.
		bool hasGuild = player.HasGuild && !(player.GuildRole == GuildRole.Recruit);
        string wingName = hasGuild ? player.guildName : "%$bgo.pilot_log.none%";
        string wingRole = hasGuild ? Tools.FormatWingRole(player.GuildRole) : "%$bgo.pilot_log.none%";
		Find<GuiLabel>("wingLabel").Text = "%$bgo.gui_playerInfo.wingLabel% %t%" + Tools.SubStr(wingName, 20);
        Find<GuiLabel>("wingPositionLabel").Text = "%$bgo.gui_playerInfo.wingPositionLabel% %t%" + wingRole;
        Find<GuiLabel>("shipTypeLabel").Text = "%$bgo.gui_playerInfo.shipLabel% " + ShownShip.Name;
        Find<GuiLabel>("shipNameLabel").Text = "%$bgo.InfoJournal.infoJournalPanel.shipNameLabel% %t%" + player.ShipName;
		CheckAvatar();
        CheckShipList();
		base.PeriodicUpdate();
	}

	// The shown player's ship: one loaded in space, or for the player's own pilot log the active
	// ship, which in the room is the only one there is.
	private GUICard ShownShip
	{
		get { return player.IsMe ? Game.Me.ActiveShip.GUICard : player.PlayerShip.GUICard; }
	}

	public void CheckAvatar()
	{
		// The flag makes this run once, and it waits while AvatarDesc is null.
		if (avatarCreated) return;
		if (player.AvatarDesc == null) return;
		
		var frame = Find<GuiImage>("avatar");
		AvatarView av = new AvatarView(player.AvatarDesc);		
		frame.IsRendered = true;
		av.Size = frame.Size;
        av.Position = frame.Position;
        AddChild(av);
		avatarCreated = true;
	}
	
	public void CheckShipList()
	{
        if (shipListCreated) return;
        if (player.ShipCards == null) return;
        GuiImage frame = Find<GuiImage>("ShipOwnedRect");
        frame.IsRendered = true;
        // The frame is moved up 40 and stretched 1.85 times in height (for example, 100 becomes
        // 185) before the area copies its geometry; the frame itself is then removed.
        frame.PositionY -= 40;
        frame.SizeY *= 1.85f; 
        Log.Add(player.ShipCards == null ? "Null" : player.ShipCards.Length.ToString());
        // The active entry is the owned card whose CardGUID matches the shown ship, or index 0
        // when none matches, so ShipCards needs at least one entry.
        int num = findShipIndex(ShownShip, player.ShipCards);
	    var area = new ShipsAreaPlayer(player.Faction, player.ShipCards, player.ShipCards[num])
	    {
	        isMe = false,
	        Position = frame.Position,
	        Size = frame.Size
	    };
	    RemoveChild(frame);
        AddChild(area); 
		shipListCreated = true;

	}

    private int findShipIndex(GUICard ship, ShipCard[] cards)
    {
        for (int i = 0; i < cards.Length; i++)
        {
            if (cards[i].CardGUID == ship.CardGUID)
                return i;
        }
        return 0;
    }
}
