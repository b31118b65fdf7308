/*
 * Builds the on-screen slots for the local player, party members and the current target, each with
 * hull and power bars, buffs, level and avatar, plus a shared right-click popup menu.
 * GUISlotManager owns one player slot, ten party member slots, one target slot and the single
 * GUISlotPopup. On each Update it picks the target, then walks the party's anchored groups and
 * non-anchored members, positioning and updating one slot per player. Slots refresh buffs and text
 * on 0.1 second timers. A right press and release on an avatar fills, places and shows the popup,
 * which the manager closes on a later mouse up.
 */
using System;
using System.Collections.Generic;
using BsgoEditor.GUIEditor;
using UnityEngine;

/// <summary>
/// Slot bound to a Player taken from Game.Players by GUISlotManager; it adds a button that targets
/// whatever that player targets, and an overlay shown while the player is offline.
/// </summary>
public class GUISlotPartyMember : GUISlotWithBuffs
{
	private GUIButtonNew target;

	private GUIImageNew bgOffline;

	private GUILabelNew offline;

	private Player player;

	public Player Player
	{
		get
		{
			return player;
		}
		set
		{
			player = value;
			// A null Player keeps the previous name text; GUISlotManager assigns null when it
			// hides a slot it no longer uses.
			if (player != null)
			{
				base.NameString = player.GetTaggedName(player.Name);
			}
		}
	}

	private float Health
	{
		get
		{
			if (player.Stats != null)
			{
				// Gives the bar fill as a ratio, e.g. 300 of 1200 hull gives 0.25; with no
				// subscribed stats it gives 0.
				return player.Stats.HullPoints / player.Stats.MaxHullPoints;
			}
			return 0f;
		}
	}

	private float Shields
	{
		get
		{
			if (player.Stats != null)
			{
				return player.Stats.PowerPoints / player.Stats.MaxPowerPoints;
			}
			return 0f;
		}
	}

	public GUISlotPartyMember(SmartRect parent)
		: base(parent)
	{
		Texture2D image = (Texture2D)ResourceLoader.Load("GUI/Slots/playertarget");
		Texture2D imageOver = (Texture2D)ResourceLoader.Load("GUI/Slots/playertarget_over");
		Texture2D imageClick = (Texture2D)ResourceLoader.Load("GUI/Slots/playertarget_click");
		target = new GUIButtonNew(image, imageOver, imageClick, root);
		// The x offset is half the background width plus 5 plus half the button width, which puts
		// the button beside the slot on its right; Contains adds this area to the slot's hit test.
		target.Position = new float2(base.background.SmartRect.Width / 2f + 5f + (float)image.width / 2f, 0f);
		target.TextLabel.IsRendered = false;
		// The offline background and label come from a layout resource, and Update shows them only
		// while the player is offline.
		JWindowDescription layout = BsgoEditor.GUIEditor.Loaders.LoadResource("GUI/Slots/offline_layout");
		bgOffline = (layout["background"] as JImage).CreateGUIImageNew(root);
		offline = (layout["offline"] as JLabel).CreateGUILabelNew(root);
	}

	public override void Draw()
	{
		base.Draw();
		DrawTarget();
		DrawOffline();
	}

	private void DrawTarget()
	{
		if (Player == null || Player.PlayerShip == null)
		{
			return;
		}
		// The button stays hidden while the member's ship is dead, even when Update marked it
		// visible.
		if (target.IsRendered && !Player.PlayerShip.Dead)
		{
			target.Draw();
		}
	}

	private void DrawOffline()
	{
		if (offline.IsRendered)
		{
			bgOffline.Draw();
			offline.Draw();
		}
	}

	public override void Update()
	{
		base.Update();
		base.RedLevel = Health;
		base.BlueLevel = Shields;
		// An offline member shows only the offline overlay. An online member gets its bars back,
		// and the numeric texts follow the shared ShowStats flag.
		if (!player.Online)
		{
			base.background.IsRendered = false;
			base.redStrip.IsRendered = false;
			base.blueStrip.IsRendered = false;
			base.healthLevel.IsRendered = false;
			base.energyLevel.IsRendered = false;
			bgOffline.IsRendered = true;
			offline.IsRendered = true;
		}
		else
		{
			base.background.IsRendered = true;
			base.redStrip.IsRendered = true;
			base.blueStrip.IsRendered = true;
			base.healthLevel.IsRendered = GUISlot.ShowStats;
			base.energyLevel.IsRendered = GUISlot.ShowStats;
			bgOffline.IsRendered = false;
			offline.IsRendered = false;
		}
		SpaceSubscribeInfo stats = player.Stats;
		// Without subscribed stats, the target button, buffs, name and level below keep their last
		// values.
		if (stats == null)
		{
			return;
		}
		target.IsRendered = false;
		// The button appears only when the member targets something other than my own ship (either
		// reference) and is in my sector, so it never offers to target myself.
		if (stats.Target != null && stats.Target != Game.Me.Ship && stats.Target != Game.Me.ActualShip && player.IsSameSector)
		{
			target.IsRendered = true;
		}
		// Buffs and stat texts refresh every 0.1 s rather than every frame. At most 10 loaded
		// buffs with time left are kept, in DisplayedShipBuffs order.
		base.timeToUpdateBuffs -= Time.deltaTime;
		if (base.timeToUpdateBuffs <= 0f)
		{
			buffs.Clear();
			int count = 0;
			foreach (ShipBuff displayedShipBuff in stats.DisplayedShipBuffs)
			{
				if (displayedShipBuff.IsLoaded && displayedShipBuff.TimeLeft > 0f)
				{
					buffs.Add(displayedShipBuff);
					count++;
				}
				if (count >= 10)
				{
					break;
				}
			}
			if (base.healthLevel.IsRendered)
			{
				SetHealthString((int)stats.HullPoints, (int)stats.MaxHullPoints);
			}
			if (base.energyLevel.IsRendered)
			{
				SetEnergyString((int)stats.PowerPoints, (int)stats.MaxPowerPoints);
			}
			base.timeToUpdateBuffs = 0.1f;
		}
		// drawBuffs tracks the list on every Update, so a cleared list hides the buff row at once.
		drawBuffs = (buffs.Count > 0);
		base.timeToUpdateLevel -= Time.deltaTime;
		if (base.timeToUpdateLevel <= 0f)
		{
			// The leader mark, name and level refresh on their own 0.1 s timer.
			base.leaderMark.IsRendered = (Game.Me.Party.Leader == player);
			base.Name = player.Name;
			base.LevelString = player.Level.ToString();
			base.timeToUpdateLevel = 0.1f;
		}
	}

	/// <summary>
	/// Uses the first ship card's avatar texture. With no cards it falls back to the avatar for the
	/// player's faction. A null ShipCards array leaves the avatar unchanged.
	/// </summary>
	protected override void UpdateGUISlotAvatar(GUISlotAvatar avatar)
	{
		if (avatar == null || player == null || player.ShipCards == null)
		{
			return;
		}
		if (player.ShipCards.Length != 0)
		{
			avatar.Texture = player.ShipCards[0].ItemGUICard.GUIAvatarSlotTexture;
		}
		else
		{
			avatar.Texture = humanAvatar;
			if (player.Faction == Faction.Cylon)
			{
				avatar.Texture = cylonAvatar;
			}
		}
		avatar.IsRendered = true;
	}

	public override void RecalculateAbsCoords()
	{
		base.RecalculateAbsCoords();
		target.RecalculateAbsCoords();
		bgOffline.RecalculateAbsCoords();
		offline.RecalculateAbsCoords();
	}

	/// <summary>
	/// The hit area is the base slot plus the target button that sits outside it.
	/// </summary>
	public override bool Contains(float2 point)
	{
		if (!base.Contains(point))
		{
			return target.Contains(point);
		}
		return true;
	}

	/// <summary>
	/// A left press on the target button selects the member's target (but not when the member is
	/// me). A left press on the background is consumed here and acted on at release. A right press
	/// on the avatar arms avatarClicked for the popup.
	/// </summary>
	public override bool OnMouseDown(float2 mousePosition, KeyCode mouseKey)
	{
		if (mouseKey == KeyCode.Mouse0 && target.IsRendered && target.OnMouseDown(mousePosition, mouseKey))
		{
			target.IsPressed = true;
			if (player.Stats != null && !player.IsMe)
			{
				TargetSelector.SelectTargetRequest(player.Stats.Target, false);
			}
			return true;
		}
		if (mouseKey == KeyCode.Mouse0 && background.Contains(mousePosition))
		{
			return true;
		}
		if (mouseKey == KeyCode.Mouse1 && avatar.Contains(mousePosition))
		{
			avatarClicked = true;
			return true;
		}
		return false;
	}

	public override bool OnMouseUp(float2 mousePosition, KeyCode mouseKey)
	{
		if (mouseKey == KeyCode.Mouse0 && target.IsRendered && target.OnMouseUp(mousePosition, mouseKey))
		{
			return true;
		}
		// A left release on the background makes this member my target, except in a 1v1 duel arena
		// while their ship is cloaked; the click is still consumed then.
		if (mouseKey == KeyCode.Mouse0 && background.Contains(mousePosition))
		{
			if (player == null || player.PlayerShip == null)
			{
				Debug.LogError("[GuiSlotPartyMember.OnMouseUp] player or player.PlayerShip is NULL");
				return false;
			}
			if (Game.Me.Arena.ArenaType == ArenaType.Duel1vs1 && player.PlayerShip.IsCloaked)
			{
				return true;
			}
			player.SetMyTarget();
			return true;
		}
		// The popup opens only when the right button was both pressed and released over the
		// avatar, and never during a tournament.
		if (avatarClicked && avatar.Contains(mousePosition) && mouseKey == KeyCode.Mouse1)
		{
			if (SpaceLevel.GetLevel() != null && SpaceLevel.GetLevel().IsTournament)
			{
				return false;
			}
			GUISlotManager slotManager = Game.GUIManager.Find<GUISlotManager>();
			if (slotManager == null)
			{
				Debug.LogError("[GuiSlotPartyMember.OnMouseUp] SlotManager is NULL");
				return false;
			}
			GUISlotPopup popup = slotManager.Popup;
			if (popup == null)
			{
				Debug.LogError("[GuiSlotPartyMember.OnMouseUp] Popup is NULL");
				return false;
			}
			popup.Clear();
			popup.Player = player;
			// Duel is offered only while my active ship is not a capital ship.
			if (!Game.Me.ActiveShip.IsCapitalShip)
			{
				popup.AddDuel();
			}
			popup.AppendPartyMenu();
			// Parenting the popup to this avatar lets GUISlotManager.OnMouseUp tell a freshly
			// opened popup from one that was already open.
			popup.Parent = avatar.SmartRect;
			popup.PlaceRightDownCornerOf(avatar, -20f);
			popup.IsRendered = true;
			avatarClicked = false;
			return true;
		}
		return false;
	}

	public override bool OnShowTooltip(float2 mousePosition)
	{
		if (base.OnShowTooltip(mousePosition))
		{
			return true;
		}
		// A full-name tooltip is shown only when the displayed name was shortened.
		if (name.Contains(mousePosition) && nameWasCut)
		{
			name.SetTooltip(player.Name);
			Game.TooltipManager.ShowTooltip(name.AdvancedTooltip);
			return true;
		}
		return false;
	}
}
/// <summary>
/// Slot for the currently selected target object, fed by GUISlotManager.Update. It shows distance
/// and, for ships, level and buffs.
/// </summary>
public class GUISlotSpaceObject : GUISlotWithBuffs
{
	private SpaceObject spaceObject;

	public SpaceObject SpaceObject
	{
		get
		{
			return spaceObject;
		}
		set
		{
			spaceObject = value;
			if (spaceObject != null)
			{
				base.NameString = spaceObject.Name;
				// Strips depend on the object's type: cargo, debris and planets show neither
				// strip, a Planetoid loses the red strip and an Asteroid loses the blue one.
				base.redStrip.IsRendered = (!(spaceObject is CargoObject) && !(spaceObject is DebrisPile) && !(spaceObject is Planetoid) && !(spaceObject is Planet));
				// Numeric texts need both the global ShowStats flag and an object that does not
				// hide its stats.
				base.healthLevel.IsRendered = (GUISlot.ShowStats && !spaceObject.HideStats);
				base.blueStrip.IsRendered = (!(spaceObject is CargoObject) && !(spaceObject is DebrisPile) && !(spaceObject is Asteroid) && !(spaceObject is Planet));
				base.energyLevel.IsRendered = (GUISlot.ShowStats && !spaceObject.HideStats);
			}
		}
	}

	public GUISlotSpaceObject(SmartRect parent)
		: base(parent)
	{
		base.leaderMark.IsRendered = false;
	}

	public override void Update()
	{
		base.Update();
		if (SpaceObject != null)
		{
			base.RedLevel = spaceObject.Props.HullPoints / spaceObject.Props.MaxHullPoints;
			base.BlueLevel = spaceObject.Props.PowerPoints / spaceObject.Props.MaxPowerPoints;
			// Distance is the square root of the squared distance, truncated to whole units, e.g.
			// 2500 gives 50.
			int distanceValue = (int)Mathf.Sqrt(SpaceObject.GetSqrDistance());
			distance.Text = distanceValue.ToString();
		}
		base.timeToUpdateBuffs -= Time.deltaTime;
		if (base.timeToUpdateBuffs <= 0f)
		{
			// Level text and colour reset on each refresh, and only ships with a level set them
			// again below.
			base.LevelString = string.Empty;
			LevelColor(1f);
			if (base.healthLevel.IsRendered)
			{
				if (spaceObject.HideStats)
				{
					// Objects that hide their stats show a truncated percentage instead, e.g. 750
					// of 1000 hull gives "75%".
					float hullPercent = spaceObject.Props.HullPoints / spaceObject.Props.MaxHullPoints * 100f;
					SetHealthString((int)hullPercent + "%");
				}
				else
				{
					SetHealthString((int)spaceObject.Props.HullPoints, (int)spaceObject.Props.MaxHullPoints);
				}
			}
			if (base.energyLevel.IsRendered)
			{
				if (spaceObject.HideStats)
				{
					// A power maximum of zero or less shows 0% instead of dividing.
					float powerPercent = (spaceObject.Props.MaxPowerPoints <= 0f) ? 0f : (spaceObject.Props.PowerPoints / spaceObject.Props.MaxPowerPoints * 100f);
					SetEnergyString((int)powerPercent + "%");
				}
				else
				{
					SetEnergyString((int)spaceObject.Props.PowerPoints, (int)spaceObject.Props.MaxPowerPoints);
				}
			}
			buffs.Clear();
			Ship ship = SpaceObject as Ship;
			// Non-ship objects return before the timer is reset. This refresh therefore runs again
			// on the next Update, and the lines after this block are skipped for them.
			if (ship == null)
			{
				return;
			}
			int count = 0;
			foreach (ShipBuff displayedShipBuff in ship.Props.DisplayedShipBuffs)
			{
				if (displayedShipBuff.IsLoaded && displayedShipBuff.TimeLeft > 0f)
				{
					buffs.Add(displayedShipBuff);
					count++;
				}
				if (count >= 10)
				{
					break;
				}
			}
			base.NameString = spaceObject.Name;
			if (ship.HasLevel)
			{
				// The level number is blanked inside a tournament, but the colour still follows
				// the level ratio, e.g. level 12 against my level 10 passes 1.2 to LevelColor.
				base.LevelString = ((!Game.Me.IsInsideTournament) ? ship.Level.ToString() : string.Empty);
				float colorFactor = (float)ship.Level / (float)Game.Me.Level;
				LevelColor(colorFactor);
			}
			base.timeToUpdateBuffs = 0.1f;
		}
		drawBuffs = (buffs.Count > 0);
		Game.Me.Friends.Update();
		Game.Me.Party.Update();
		Game.Guilds.Update();
	}

	protected override void UpdateGUISlotAvatar(GUISlotAvatar avatar)
	{
		// Expects SpaceObject to be set; it always shows that object's avatar.
		avatar.Texture = spaceObject.Avatar;
		avatar.IsRendered = true;
	}

	public override bool OnMouseDown(float2 mousePosition, KeyCode mouseKey)
	{
		// Every press clears the flag, so only a right press on the avatar directly followed by
		// its release opens the popup.
		avatarClicked = false;
		if (mouseKey == KeyCode.Mouse1 && avatar.Contains(mousePosition))
		{
			avatarClicked = true;
		}
		return avatarClicked;
	}

	public override bool OnMouseUp(float2 mousePosition, KeyCode mouseKey)
	{
		if (avatarClicked && avatar.Contains(mousePosition) && mouseKey == KeyCode.Mouse1)
		{
			if (SpaceLevel.GetLevel() != null && SpaceLevel.GetLevel().IsTournament)
			{
				return false;
			}
			GUISlotPopup popup = Game.GUIManager.Find<GUISlotManager>().Popup;
			popup.Clear();
			if (spaceObject is Ship && spaceObject.IsPlayer && (SpaceObject as PlayerShip).Player != null)
			{
				popup.Player = (SpaceObject as PlayerShip).Player;
				if (spaceObject.PlayerRelation == Relation.Enemy || spaceObject.PlayerRelation == Relation.Friend)
				{
					popup.AddPlayerInfo();
				}
				if (!Game.Me.ActiveShip.IsCapitalShip)
				{
					popup.AddDuel();
				}
				if (spaceObject.PlayerRelation == Relation.Friend)
				{
					popup.AppendPartyMenu();
					// The follow handler reads ObjectID when clicked, so it must be set here
					// first.
					popup.ObjectID = spaceObject.ObjectID;
					popup.AddFollow();
				}
			}
			// An empty menu is not shown, but the click is still consumed.
			if (popup.Children.Count > 0)
			{
				popup.Parent = avatar.SmartRect;
				popup.PlaceRightDownCornerOf(avatar, -20f);
				popup.IsRendered = true;
			}
			return true;
		}
		return false;
	}

	public override bool OnShowTooltip(float2 mousePosition)
	{
		if (base.OnShowTooltip(mousePosition))
		{
			return true;
		}
		if (name.Contains(mousePosition) && nameWasCut)
		{
			name.SetTooltip(spaceObject.Name);
			Game.TooltipManager.ShowTooltip(name.AdvancedTooltip);
			return true;
		}
		return false;
	}
}
/// <summary>
/// Panel that draws a single texture over its whole rect.
/// </summary>
public class GUISlotAvatar : GUIPanel
{
	private Texture2D texture;

	/// <summary>
	/// This UV rectangle covers the full texture, so the whole image is stretched onto the slot.
	/// </summary>
	private Rect innerRect = new Rect(0f, 0f, 1f, 1f);

	public Texture2D Texture
	{
		get
		{
			return texture;
		}
		set
		{
			if (texture == value)
			{
				return;
			}
			texture = value;
		}
	}

	public GUISlotAvatar()
	{
		base.IsRendered = true;
	}

	public override void Draw()
	{
		// IMGUI calls Draw for layout and input events too; drawing only during Repaint keeps the
		// texture from being drawn more than once per frame.
		if (Event.current.type == EventType.Repaint && texture != null)
		{
			Graphics.DrawTexture(SmartRect.AbsRect, texture, innerRect, 0, 0, 0, 0);
		}
	}
}
/// <summary>
/// Owns all slots and the shared popup, and lays out the player and party slots in two columns.
/// </summary>
public class GUISlotManager : GUIPanel
{
	public GUISlotPlayer player;

	public GUISlotSpaceObject target;

	/// <summary>
	/// Holds ten member slots. Slot index i (from 1 up) maps to party[i - 1]; index 0 maps to
	/// party[0] only when that slot is not me.
	/// </summary>
	private List<GUISlotPartyMember> party;

	/// <summary>
	/// Ten screen positions for slot indexes 0 to 9.
	/// </summary>
	private List<float2> membersPosition;

	private GUIPanel partyPanel;

	public GUISlotPopup Popup = new GUISlotPopup();

	/// <summary>
	/// Global switch that Update pushes to every slot's numeric texts through RenderStats.
	/// </summary>
	public static bool ShowStats
	{
		get;
		set;
	}

	private bool RenderStats
	{
		set
		{
			player.RenderHealthLevel = value;
			player.RenderEnergyLevel = value;
			target.RenderHealthLevel = value;
			target.RenderEnergyLevel = value;
			foreach (GUISlotPartyMember item in party)
			{
				item.RenderHealthLevel = value;
				item.RenderEnergyLevel = value;
			}
		}
	}

	public GUISlotManager()
		: base(null)
	{
		player = new GUISlotPlayer(root);
		player.Position = new float2((float)player.Background.Rect.width / 2f + 20f, (float)player.Background.Rect.height + 20f);
		player.IsRendered = true;
		AddPanel(player);
		party = new List<GUISlotPartyMember>();
		partyPanel = new GUIPanel();
		for (int i = 0; i < 10; i++)
		{
			GUISlotPartyMember member = new GUISlotPartyMember(null);
			party.Add(member);
			partyPanel.AddPanel(member);
		}
		partyPanel.IsRendered = true;
		AddPanel(partyPanel);
		membersPosition = new List<float2>();
		float2 position = player.Position;
		membersPosition.Add(position);
		// Column one holds the player position plus four more, 65 px apart (indexes 0-4). Column
		// two holds five positions starting level with the player and 265 px to the right (indexes
		// 5-9).
		for (int j = 0; j < 4; j++)
		{
			position.y += 65f;
			membersPosition.Add(position);
		}
		position = player.Position;
		position.x += 265f;
		for (int k = 0; k < 5; k++)
		{
			membersPosition.Add(position);
			position.y += 65f;
		}
		// Initial positions skip index 0, which belongs to the player slot; PlaceSlot repositions
		// every slot it uses anyway.
		for (int l = 1; l < membersPosition.Count; l++)
		{
			party[l - 1].Position = membersPosition[l];
		}
		target = new GUISlotSpaceObject(null);
		target.IsRendered = false;
		// The target slot sits to the right of column two, level with the player slot.
		target.Position = new float2(membersPosition[6].x + 25f + target.SmartRect.Width, player.Position.y);
		AddPanel(target);
		AddPanel(Popup);
		// Toggling the squad window hides or shows all member slots together, but not the player
		// or target slot.
		base.handlers.Add(Action.ToggleSquadWindow, delegate
		{
			partyPanel.IsRendered = !partyPanel.IsRendered;
		});
	}

	public override void Update()
	{
		// A new live target replaces the slot's object. Losing the target clears it and closes the
		// popup if the popup hangs off the target slot. A target that died but is still selected
		// stays assigned and is only hidden below.
		SpaceObject playerTarget = SpaceLevel.GetLevel().GetPlayerTarget();
		if (playerTarget != null && !playerTarget.Dead && playerTarget != target.SpaceObject)
		{
			target.SpaceObject = playerTarget;
		}
		else if (playerTarget == null)
		{
			if (Popup.IsRendered)
			{
				if (Game.Me.ActiveShip.IsCapitalShip)
				{
					Popup.duel.IsRendered = false;
				}
				if (Popup.Parent == target.SmartRect)
				{
					target.RemovePanel(Popup);
					Popup.IsRendered = false;
				}
			}
			target.SpaceObject = null;
		}
		target.IsRendered = (target.SpaceObject != null && !target.SpaceObject.Dead);
		// The target slot is updated only while it is shown.
		target.IsUpdated = target.IsRendered;
		if (target.IsUpdated)
		{
			target.Update();
		}
		RenderStats = ShowStats;
		uint anchorOwnerId = 0u;
		int slotIndex = 0;
		if (Game.Me.Anchored)
		{
			PlayerShip playerShip = SpaceLevel.GetLevel().GetObjectRegistry().Get(Game.Me.AnchorTarget) as PlayerShip;
			if (playerShip == null)
			{
				// If the anchor target is not a player ship, nothing is placed or hidden on this
				// Update.
				return;
			}
			anchorOwnerId = playerShip.Player.ServerID;
			PlaceSlot(anchorOwnerId, slotIndex, false);
			slotIndex++;
			PlaceSlot(Game.Me.ServerID, slotIndex, true);
			slotIndex++;
			List<uint> anchoredIds = new List<uint>();
			if (Game.Me.Party.Anchored.TryGetValue(anchorOwnerId, out anchoredIds))
			{
				foreach (uint memberId in anchoredIds)
				{
					if (Game.Me.ServerID != memberId)
					{
						PlaceSlot(memberId, slotIndex, true);
						slotIndex++;
					}
				}
			}
		}
		else
		{
			PlaceSlot(Game.Me.ServerID, slotIndex, false);
			slotIndex++;
			List<uint> carriedIds;
			if (Game.Me.Ship != null && Game.Me.Ship.ShipCardLight != null && Game.Me.Ship.ShipCardLight.ShipRoleDeprecated == ShipRoleDeprecated.Carrier && Game.Me.Party.Anchored.TryGetValue(Game.Me.ServerID, out carriedIds))
			{
				foreach (uint memberId in carriedIds)
				{
					PlaceSlot(memberId, slotIndex, true);
					slotIndex++;
				}
			}
		}
		// The remaining anchored groups come next: each owner, then its members indented. The
		// group already shown and my own group are skipped.
		foreach (KeyValuePair<uint, List<uint>> anchoredGroup in Game.Me.Party.Anchored)
		{
			if (Game.Me.Anchored && anchorOwnerId == anchoredGroup.Key)
			{
				continue;
			}
			if (Game.Me.ServerID != anchoredGroup.Key)
			{
				PlaceSlot(anchoredGroup.Key, slotIndex, false);
				slotIndex++;
				foreach (uint memberId in anchoredGroup.Value)
				{
					PlaceSlot(memberId, slotIndex, true);
					slotIndex++;
				}
			}
		}
		// Non-anchored members go last, without indent.
		foreach (uint memberId in Game.Me.Party.NonAnchored)
		{
			PlaceSlot(memberId, slotIndex, false);
			slotIndex++;
		}
		// slotIndex now equals the number n of placed slots, and member slots party[0..n-2] were
		// used, so hiding starts at party[n-1]. For example, me plus two members gives n = 3 and
		// hides party[2] through party[9].
		slotIndex--;
		for (; slotIndex >= 0 && slotIndex < party.Count; slotIndex++)
		{
			party[slotIndex].IsRendered = false;
			party[slotIndex].Player = null;
		}
	}

	public override bool OnMouseUp(float2 mousePosition, KeyCode mouseKey)
	{
		// Records the popup state before the children handle the release. If the popup was open
		// and is still open under the same parent afterwards, it is closed. Clicks elsewhere, or
		// another right click on the same avatar, therefore dismiss it, while opening it on a
		// different avatar keeps it shown.
		bool isRendered = Popup.IsRendered;
		SmartRect parent = Popup.Parent;
		bool result = base.OnMouseUp(mousePosition, mouseKey);
		if (Popup.Parent == parent && Popup.IsRendered && isRendered)
		{
			Popup.IsRendered = false;
		}
		return result;
	}

	private void PlaceSlot(uint id, int index, bool indent)
	{
		// Indexes at 10 or past the list sizes are logged and dropped, so at most ten players are
		// placed.
		if (index >= party.Count || index >= membersPosition.Count || index >= 10)
		{
			Debug.LogError("ERROR! " + index + " " + party.Count + " " + membersPosition.Count);
			return;
		}
		// My own id always uses the player slot, whatever its index.
		if (Game.Me.ServerID == id)
		{
			PlaceSlotHelper(player, id, index, indent);
			return;
		}
		GUISlotPartyMember member = party[Math.Max(index - 1, 0)];
		// Game.Players is looked up by server id, and the member slot is rebound on every Update.
		member.Player = Game.Players[id];
		PlaceSlotHelper(member, id, index, indent);
	}

	private void PlaceSlotHelper(GUISlotWithBuffs slot, uint id, int index, bool indent)
	{
		// Indented slots shift 10 px right to mark ships anchored to the one above them.
		slot.Position = membersPosition[index] + ((!indent) ? new float2(0f, 0f) : new float2(10f, 0f));
		slot.RecalculateAbsCoords();
		slot.IsRendered = true;
		// Update runs right after placement so the slot shows current data in the same frame.
		slot.Update();
	}
}
/// <summary>
/// Context menu rebuilt on each opening: callers Clear it, set Player (and ObjectID for follow),
/// then add buttons through the Add methods.
/// </summary>
public class GUISlotPopup : GUIVerticalLayout
{
	private const float HEIGHT_OFFSET = 3f;

	private GUIButtonNew playerInfo;

	private GUIButtonNew invite;

	private GUIButtonNew mute;

	private GUIButtonNew dismiss;

	private GUIButtonNew makeLeader;

	private GUIButtonNew guildInvite;

	private GUIButtonNew friendInvite;

	private GUIButtonNew friendDismiss;

	private GUIButtonNew follow;

	private GUIButtonNew leave;

	public GUIButtonNew duel;

	private GUIButtonNew whisper;

	private Player player;

	public uint ObjectID;

	public override bool HandleKeyboardInput => false;

	/// <summary>
	/// Position setters recompute absolute coordinates at once, so the buttons follow
	/// PlaceRightDownCornerOf immediately.
	/// </summary>
	public override float2 Position
	{
		set
		{
			base.Position = value;
			RecalculateAbsCoords();
		}
	}

	public override float PositionX
	{
		set
		{
			base.PositionX = value;
			RecalculateAbsCoords();
		}
	}

	public override float PositionY
	{
		set
		{
			base.PositionY = value;
			RecalculateAbsCoords();
		}
	}

	public Player Player
	{
		get
		{
			return player;
		}
		set
		{
			player = value;
		}
	}

	public GUISlotPopup()
		: base(null)
	{
		Name = "SlotPopup";
		JWindowDescription layout = BsgoEditor.GUIEditor.Loaders.LoadResource("GUI/Slots/popup_layout");
		playerInfo = new GUIButtonNew(layout["button"] as JButton);
		playerInfo.TextLabel.AutoSize = true;
		// The other buttons copy playerInfo's layout; their texts are then set to localization
		// keys.
		invite = new GUIButtonNew(playerInfo);
		mute = new GUIButtonNew(playerInfo);
		dismiss = new GUIButtonNew(playerInfo);
		makeLeader = new GUIButtonNew(playerInfo);
		guildInvite = new GUIButtonNew(playerInfo);
		friendInvite = new GUIButtonNew(playerInfo);
		friendDismiss = new GUIButtonNew(playerInfo);
		follow = new GUIButtonNew(playerInfo);
		leave = new GUIButtonNew(playerInfo);
		duel = new GUIButtonNew(playerInfo);
		whisper = new GUIButtonNew(playerInfo);
		playerInfo.Text = "%$bgo.etc.slot_info%";
		invite.Text = "%$bgo.etc.slot_invite%";
		mute.Text = "%$bgo.etc.slot_mute%";
		dismiss.Text = "%$bgo.etc.slot_dismiss%";
		makeLeader.Text = "%$bgo.etc.slot_appoint_leader%";
		guildInvite.Text = "%$bgo.etc.slot_guild_invite%";
		friendInvite.Text = "%$bgo.etc.slot_friend_invite%";
		friendDismiss.Text = "%$bgo.etc.slot_friend_dismiss%";
		follow.Text = "%$bgo.etc.slot_follow%";
		leave.Text = "%$bgo.etc.slot_leave%";
		duel.Text = "%$bgo.etc.slot_duel%";
		whisper.Text = "%$bgo.Wings.player_context_menu.whisper%";
		// Handlers read player and ObjectID when clicked, not when the menu is built.
		playerInfo.Handler = delegate
		{
			PlayerInfo dialog = new PlayerInfo(player);
			Game.RegisterDialog(dialog, true);
		};
		invite.Handler = delegate
		{
			Game.Me.Party.Invite(player);
		};
		mute.Handler = delegate
		{
			Game.Me.Friends.ToggleIsIgnored(player.Name);
		};
		dismiss.Handler = delegate
		{
			Game.Me.Party.Dismiss(player);
		};
		makeLeader.Handler = delegate
		{
			Game.Me.Party.AppointLeader(player);
		};
		guildInvite.Handler = delegate
		{
			Game.Guilds.AddPlayer(player);
		};
		friendInvite.Handler = delegate
		{
			Game.Me.Friends.AddFriend(player);
		};
		friendDismiss.Handler = delegate
		{
			Game.Me.Friends.RemoveFriend(player);
		};
		follow.Handler = delegate
		{
			Game.Me.Follow(ObjectID);
		};
		leave.Handler = delegate
		{
			Game.Me.Party.Leave();
		};
		duel.Handler = delegate
		{
			ArenaProtocol.GetProtocol().RequestArenaDuelCheckIn(player.ServerID);
		};
		whisper.Handler = delegate
		{
			Game.GUIManager.Find<GUIChatNew>().StartWhisper(player.Name);
		};
		IsRendered = true;
	}

	public void AddPlayerInfo()
	{
		AddPanel(playerInfo);
	}

	public void AddInvite()
	{
		AddPanel(invite);
	}

	public void AddDismiss()
	{
		AddPanel(dismiss);
	}

	public void AddMakeLeader()
	{
		AddPanel(makeLeader);
	}

	public void AddLeave()
	{
		AddPanel(leave);
	}

	public void AddGuildInvite()
	{
		AddPanel(guildInvite);
	}

	public void AddFriendInvite()
	{
		AddPanel(friendInvite);
	}

	public void AddFriendDismiss()
	{
		AddPanel(friendDismiss);
	}

	public void AddFollow()
	{
		AddPanel(follow);
	}

	public void AddDuel()
	{
		AddPanel(duel);
	}

	public void AddWhisper()
	{
		AddPanel(whisper);
	}

	private void AddMute()
	{
		// The label reads unmute when the player is already ignored, and the handler toggles
		// either way.
		mute.Text = (Game.Me.Friends.IsOnIgnoreList(player) ? "%$bgo.etc.slot_unmute%" : "%$bgo.etc.slot_mute%");
		AddPanel(mute);
	}

	public void AppendPartyMenu()
	{
		if (Game.Me.Party.HasParty)
		{
			if (Game.Me.Party.IsLeader)
			{
				if (!Game.Me.Party.IsMember(Player))
				{
					AddInvite();
				}
				else
				{
					AddMakeLeader();
					AddDismiss();
				}
			}
		}
		else
		{
			AddInvite();
		}
		AddMute();
		if (Game.Me.Guild.Has)
		{
			AddGuildInvite();
		}
		if (!Game.Me.Friends.IsFriend(Player))
		{
			AddFriendInvite();
		}
		if (Game.Me.Friends.IsFriend(Player))
		{
			AddFriendDismiss();
		}
		AddWhisper();
	}
}
