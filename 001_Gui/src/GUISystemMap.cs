/*
 * Shows a 2D map of the current sector and lets the player pick targets or steer from it. The
 * constructor builds the widgets from a layout resource. Update turns the own-ship marker every
 * frame, and every UPDATE_INTERVAL seconds it refreshes the labels, the marker position and the
 * carrier markers, then calls PollObjects to rebuild every icon list from the loaded space
 * objects. Draw paints those lists in a fixed layer order. OnMouseUp hit-tests the same lists.
 * Update caches spaceLevel and player, and SpaceToMap, PollObjects and UpdateSharedDradisMarkers
 * read them, so polling relies on Update having run first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BsgoEditor.GUIEditor;
using UnityEngine;
using Object = UnityEngine.Object;

/// <summary>
/// Displays the sector map with its objects, lets the player filter them, select targets and move the ship
/// </summary>
public class GUISystemMap : GUIPanel
{
	// Atlas frame of the waypoint marker
	const int ATLAS_WAYPOINT_MARKER_ID = 11;

	/// <summary>
	/// Seconds between rebuilds of the icon lists; Update resets timeToUpdate to this after each
	/// poll.
	/// </summary>
	private const float UPDATE_INTERVAL = 1.5f; // interval between updates of galaxy and system information
	private GUIImageNew background;
	private GUILabelNew caption;

	private GUILabelNew systemName;
	private GUILabelNew location;
	private GUICheckBox friendly;
	private GUICheckBox hostile;
	private GUICheckBox neutral;
	private GUIButtonNew exit;

	/// <summary>
	/// Looks up icon textures by texture and frame index; its ElementSize is the width and height
	/// of every atlas-based icon rect.
	/// </summary>
	private AtlasCache atlasCache;

	//markers
	private List<MapIcon> ships;
	/// <summary>
	/// Holds targeted asteroids, planetoids and one representative icon per asteroid island; the
	/// other island members are left out.
	/// </summary>
	private List<MapIcon> asteroids;
	private List<MapIcon> debris;
	private List<MapIcon> jumpTargetTransponders;
	/// <summary>
	/// Holds an icon for every loaded object whose MarkerType is not None, whatever its type,
	/// relation filter or map range.
	/// </summary>
	private List<MapIcon> waypoints;
	private List<MapIcon> planets;
	private List<MapIcon> comets;
	/// <summary>
	/// Holds jump-ring icons derived from planets whose frame index is 19 or 20; they keep the
	/// planet as spaceObject so a click can select it.
	/// </summary>
	private List<MapIcon> hubs;
	/// <summary>
	/// Holds pairs of entries per sector event: the radius ring first, then the event icon, so the
	/// icon is drawn on top.
	/// </summary>
	private List<MapIcon> sectorEvents;

	//grid size
	private GUILabelNew[] gridMarkersX; //row
	/// <summary>
	/// Eight column letters A to H and eight row numbers 1 to 8 are laid out 70 units apart by
	/// FillGridMarkers.
	/// </summary>
	private GUILabelNew[] gridMarkersY; //column

	/// <summary>
	/// Chosen in the constructor from the player's faction; tints the selection frame drawn around
	/// party members.
	/// </summary>
	private Color partyColor;
	/// <summary>
	/// Marks the own ship; it is hidden and replaced by the arrow whenever its position falls
	/// outside the area.
	/// </summary>
	private PlayerMarker marker;
	/// <summary>
	/// Blinking arrow drawn on the area border, pointing toward the own ship, while the marker is
	/// off the map.
	/// </summary>
	private GUISystemMap.DirectionMarker arrow;
	/// <summary>
	/// Rebuilt on every poll: one marker per carrier in the player's party that lies within that
	/// carrier's visual detection radius.
	/// </summary>
	private List<PlayerMarker> sharedDradisMarkers; // markers for px-carriers
	/// <summary>
	/// The map region: every icon rect is parented to it, its Width and Height set the scale in
	/// SpaceToMap, and Contains is used to drop off-map icons.
	/// </summary>
	private GUIImageNew area;

	/// <summary>
	/// The colonial and cylon copies get alpha forced to 1 in the constructor before they tint
	/// target brackets.
	/// </summary>
	private Color colonialColor = TargetColorsLegacyBrackets.colonialColor;
	private Color cylonColor = TargetColorsLegacyBrackets.cylonColor;
	private Color ancientColor = TargetColorsLegacyBrackets.ancientColor;

	private Texture2D targetSelection;
	private Texture2D partySelection;

	private Texture2D tPlanet;
	private Texture2D cylonBasePlanet;
	private Texture2D colonialBasePlanet;
	private Texture2D sectorEventRadius;

	/// <summary>
	/// Panels that were visible when the map opened; the IsRendered setter hides them and shows
	/// them again when the map closes.
	/// </summary>
	private List<IGUIPanel> oldVisiblePanels;

	//temporary variables
	private Rect oneRect = new Rect(0, 0, 1, 1);
	/// <summary>
	/// Countdown in seconds; it starts at 0, so the first Update that finds a level polls at once.
	/// </summary>
	private float timeToUpdate;
	/// <summary>
	/// Next free id for asteroid islands formed from lone asteroids; it is never reset, so ids keep
	/// growing across polls.
	/// </summary>
	private int lastIslandID;

	/// <summary>
	/// Order matters here: the background sets root's size before the other widgets are added, and
	/// the tooltip dictionary is filled before the marker's tooltip is looked up. Game.Me and its
	/// ship are read at construction time.
	/// </summary>
	public GUISystemMap(AtlasCache atlasCache)
	{
		Name = "SystemMap";
		this.tPlanet = (Texture2D)ResourceLoader.Load("GUI/Map/SystemMap/planet");
		this.cylonBasePlanet = (Texture2D)ResourceLoader.Load("GUI/Map/SystemMap/planet");
		this.colonialBasePlanet = (Texture2D)ResourceLoader.Load("GUI/Map/SystemMap/planet");
		this.sectorEventRadius = (Texture2D)ResourceLoader.Load("GUI/Map/SystemMap/dynamic_event_radius");

		JWindowDescription loadedResource = BsgoEditor.GUIEditor.Loaders.LoadResource("GUI/Map/SystemMap/layout.txt");

		background = ((JImage)loadedResource["background"]).CreateGUIImageNew();
		root.Width = background.Width;
		root.Height = background.Height;
		AddPanel(background);
		FillGridMarkers();

		caption = ((JLabel)loadedResource["caption"]).CreateGUILabelNew();
		AddPanel(caption);

		area = ((JImage)loadedResource["area"]).CreateGUIImageNew();
		// The area is only a frame of reference for icon positions and bounds; it is not drawn
		// itself.
		area.IsRendered = false;
		AddPanel(area);

		systemName = new GUILabelNew((JLabel)loadedResource["systemName"]);
		AddPanel(systemName);

		location = new GUILabelNew((JLabel)loadedResource["location"]);
		AddPanel(location);

		friendly = new GUICheckBox((JButton)loadedResource["friendly"]);
		// Each filter checkbox pushes its state to the DradisManager, if one exists. PollObjects
		// reads IsPressed directly for the map's own filtering.
		friendly.Handler = () =>
			{
				DradisManager dradis = Game.GUIManager.Find<DradisManager>();
				if (dradis != null)
				{
					dradis.SetObjectFilterValue(MapAlignmentFilter.Friendly, friendly.IsPressed);
				}
			};
		AddPanel(friendly);
		// All three relation filters start enabled, so the first poll shows friends, enemies and
		// neutrals.
		friendly.IsPressed = true;

		hostile = new GUICheckBox((JButton)loadedResource["hostile"]);
		hostile.Handler = () =>
			{
				DradisManager dradis = Game.GUIManager.Find<DradisManager>();
				if (dradis != null)
				{
					dradis.SetObjectFilterValue(MapAlignmentFilter.Hostile, hostile.IsPressed);
				}
			};
		AddPanel(hostile);
		hostile.IsPressed = true;

		neutral = new GUICheckBox((JButton)loadedResource["neutral"]);
		neutral.Handler = () =>
			{
				DradisManager dradis = Game.GUIManager.Find<DradisManager>();
				if (dradis != null)
				{
					dradis.SetObjectFilterValue(MapAlignmentFilter.Neutral, neutral.IsPressed);
				}
			};
		AddPanel(neutral);
		neutral.IsPressed = true;

		exit = ((JButton)loadedResource["exit"]).CreateGUIButtonNew();
		exit.TextLabel.MakeCenteredRect();
		// The button is at least as wide as its text plus 8. For example, a background 600 wide
		// and an exit 80 wide give PositionX = 300 - (20 + 40) = 240.
		exit.Width = Mathf.Max(exit.Width, exit.TextLabel.Width + 8);
		exit.PositionX = background.Width/2 - (20 + exit.Width/2);
		exit.TextLabel.PositionY = -1;

		exit.Handler = () =>
			{
				// Closing through the IsRendered setter also brings back the panels that were
				// hidden when the map opened.
				this.IsRendered = false;
			};
		AddPanel(exit);

		marker = new PlayerMarker(Game.Me.Ship);
		arrow = new GUISystemMap.DirectionMarker();

		AddPanel(marker);
		sharedDradisMarkers = new List<PlayerMarker>();
		// Parenting to the area makes the marker's Position relative to the area center, which is
		// the coordinate system SpaceToMap produces.
		marker.Parent = area.SmartRect;

		AddPanel(arrow);
		arrow.Parent = area.SmartRect;

		this.atlasCache = atlasCache;
		ships = new List<MapIcon>();
		asteroids = new List<MapIcon>();
		debris = new List<MapIcon>();
		jumpTargetTransponders = new List<MapIcon>();
		waypoints = new List<MapIcon>();
		planets = new List<MapIcon>();
		comets = new List<MapIcon>();
		hubs = new List<MapIcon>();
		sectorEvents = new List<MapIcon>();

		targetSelection = ResourceLoader.Load<Texture2D>("GUI/Map/selection_target");
		partySelection = ResourceLoader.Load<Texture2D>("GUI/Map/selection_party");

		colonialColor.a = 1;
		cylonColor.a = 1;
		// Party-member frames use the party color of the player's own faction.
		partyColor = Game.Me.Faction == Faction.Colonial ? TargetColorsLegacyBrackets.colonialPartyColor : TargetColorsLegacyBrackets.cylonPartyColor;

		oldVisiblePanels = new List<IGUIPanel>();
		SetTooltipsDictionary();
		marker.SetTooltip(tooltipsDictonary[MapIconType.YourShip]);
	}

	/// <summary>
	/// Keys into tooltipsDictonary; GetShipType maps a ship to one of these values.
	/// </summary>
	private enum MapIconType : byte
	{
		YourShip,
		ColonialOutpost,
		ColonialMiningShip,
		CylonOutpost,
		CylonMiningShip,
		Basestar,
		Galactica,
		Pegasus,
		ColonialStrikeShip,
		ColonialEscortShip,
		ColonialLineShip,
		ColonialFreighterShip,
		ColonialCarrierShip,
		CylonStrikeShip,
		CylonEscortShip,
		CylonLineShip,
		CylonFreighterShip,
		CylonCarrierShip,
		Drone,
		DebrisPile,
		Planetoid,
		Comet,
		ColonialJumpBeacon,
		CylonJumpBeacon,
		NeutralJumpBeacon,
		ColonialLightPlatform,
		ColonialMediumPlatform,
		ColonialHeavyPlatform,
		CylonLightPlatform,
		CylonMediumPlatform,
		CylonHeavyPlatform,
		ColonialJumpTargetTransponder,
		CylonJumpTargetTransponder,
	}

	/// <summary>
	/// Static, so all instances share it; it is filled once, lazily, by SetTooltipsDictionary.
	/// </summary>
	private	static Dictionary<MapIconType, string> tooltipsDictonary = null;
	/// <summary>
	/// The null check makes later constructions skip filling, so Add never meets a duplicate key.
	/// </summary>
	private	void SetTooltipsDictionary()
	{
		if (tooltipsDictonary == null)
		{
			tooltipsDictonary = new Dictionary<MapIconType, string>();
			tooltipsDictonary.Add(MapIconType.YourShip, "%$bgo.etc.system_map_yourship_tooltip%");
			tooltipsDictonary.Add(MapIconType.ColonialOutpost, "%$bgo.etc.system_map_colonial_outpost_tooltip%");
			tooltipsDictonary.Add(MapIconType.ColonialMiningShip, "%$bgo.etc.system_map_colonial_miningship_tooltip%");
			tooltipsDictonary.Add(MapIconType.CylonOutpost, "%$bgo.etc.system_map_cylon_outpost_tooltip%");
			tooltipsDictonary.Add(MapIconType.CylonMiningShip, "%$bgo.etc.system_map_cylon_miningship_tooltip%");
			tooltipsDictonary.Add(MapIconType.Basestar, "%$bgo.etc.system_map_basestar_tooltip%");
			tooltipsDictonary.Add(MapIconType.Galactica, "%$bgo.etc.system_map_galactica_tooltip%");
			tooltipsDictonary.Add(MapIconType.Pegasus, "%$bgo.etc.system_map_pegasus_tooltip%");
			tooltipsDictonary.Add(MapIconType.ColonialStrikeShip, "%$bgo.etc.system_map_colonial_strike_tooltip%");
			tooltipsDictonary.Add(MapIconType.ColonialEscortShip, "%$bgo.etc.system_map_colonial_escort_tooltip%");
			tooltipsDictonary.Add(MapIconType.ColonialLineShip, "%$bgo.etc.system_map_colonial_line_tooltip%");
			tooltipsDictonary.Add(MapIconType.ColonialFreighterShip, "%$bgo.etc.system_map_colonial_freighter_tooltip%");
			tooltipsDictonary.Add(MapIconType.ColonialCarrierShip, "%$bgo.etc.system_map_colonial_carrier_tooltip%");
			tooltipsDictonary.Add(MapIconType.CylonStrikeShip, "%$bgo.etc.system_map_cylon_strike_tooltip%");
			tooltipsDictonary.Add(MapIconType.CylonEscortShip, "%$bgo.etc.system_map_cylon_escort_tooltip%");
			tooltipsDictonary.Add(MapIconType.CylonLineShip, "%$bgo.etc.system_map_cylon_line_tooltip%");
			tooltipsDictonary.Add(MapIconType.CylonFreighterShip, "%$bgo.etc.system_map_cylon_freighter_tooltip%");
			tooltipsDictonary.Add(MapIconType.CylonCarrierShip, "%$bgo.etc.system_map_cylon_carrier_tooltip%");
			tooltipsDictonary.Add(MapIconType.Drone, "%$bgo.etc.system_map_drone_tooltip%");
			tooltipsDictonary.Add(MapIconType.DebrisPile, "%$bgo.etc.system_map_derbispile_tooltip%");
			tooltipsDictonary.Add(MapIconType.Planetoid, "%$bgo.etc.system_map_planetoid_tooltip%");
			tooltipsDictonary.Add(MapIconType.Comet, "%$bgo.etc.system_map_comet_tooltip%");
			tooltipsDictonary.Add(MapIconType.ColonialJumpBeacon, "%$bgo.etc.system_map_colonial_jump_beacon_tooltip%");
			tooltipsDictonary.Add(MapIconType.CylonJumpBeacon, "%$bgo.etc.system_map_cylon_jump_beacon_tooltip%");
			tooltipsDictonary.Add(MapIconType.NeutralJumpBeacon, "%$bgo.etc.system_map_neutral_jump_beacon_tooltip%");
			tooltipsDictonary.Add(MapIconType.ColonialLightPlatform, "%$bgo.etc.system_map_colonial_weapon_platform_light_tooltip%");
			tooltipsDictonary.Add(MapIconType.ColonialMediumPlatform, "%$bgo.etc.system_map_colonial_weapon_platform_medium_tooltip%");
			tooltipsDictonary.Add(MapIconType.ColonialHeavyPlatform, "%$bgo.etc.system_map_colonial_weapon_platform_heavy_tooltip%");
			tooltipsDictonary.Add(MapIconType.CylonLightPlatform, "%$bgo.etc.system_map_cylon_weapon_platform_light_tooltip%");
			tooltipsDictonary.Add(MapIconType.CylonMediumPlatform, "%$bgo.etc.system_map_cylon_weapon_platform_medium_tooltip%");
			tooltipsDictonary.Add(MapIconType.CylonHeavyPlatform, "%$bgo.etc.system_map_cylon_weapon_platform_heavy_tooltip%");
			tooltipsDictonary.Add(MapIconType.ColonialJumpTargetTransponder, "%$bgo.etc.system_map_colonial_jump_target_transponder_tooltip%");
			tooltipsDictonary.Add(MapIconType.CylonJumpTargetTransponder, "%$bgo.etc.system_map_cylon_jump_target_transponder_tooltip%");
    }
	}

	public override bool IsBigWindow
	{
		get { return true; }
	}

	/// <summary>
	/// The own-ship marker is checked first. After that, only the first list under the cursor, in
	/// the order ships, planets, comets, debris, transponders, decides the tooltip. advancedTooltip
	/// is cleared first so a tooltip from an earlier hover is not shown again. If no branch sets a
	/// tooltip, the base handler runs.
	/// </summary>
	public override bool OnShowTooltip(float2 mousePosition)
	{
		if (!IsRendered)
		{
			return false;
		}

		Vector2 mousePos = mousePosition.ToV2();
		if(marker.OnShowTooltip(mousePosition))
		{
			return true;
		}
		advancedTooltip = null;
		int iconIndex;
		if (MouseOverIcon(ships, mousePos, out iconIndex))
		{
			Ship ship = ships[iconIndex].spaceObject as Ship;
			// Asteroid ships get no tooltip and fall through to the base handler.
			if(!(ship is AsteroidShip))
				SetTooltip(tooltipsDictonary[GetShipType(ref ship)]);
		}
		else if (MouseOverIcon(planets, mousePos, out iconIndex))
		{
			// Planet icons carry no spaceObject, so only the generic planetoid text is possible.
			SetTooltip(tooltipsDictonary[MapIconType.Planetoid]);
		}
		else if (MouseOverIcon(comets, mousePos, out iconIndex))
		{
			SetTooltip(tooltipsDictonary[MapIconType.Comet]);
		}
		else if (MouseOverIcon(debris, mousePos, out iconIndex))
		{
			// Debris shows its tooltip only when its world card marks it targetable.
			if (debris[iconIndex].spaceObject.WorldCard.Targetable)
			{
				SetTooltip(tooltipsDictonary[MapIconType.DebrisPile]);
			}
		}
		else if (MouseOverIcon(jumpTargetTransponders, mousePos, out iconIndex))
		{
			// Transponders of any faction other than Colonial or Cylon get no tooltip.
			switch (jumpTargetTransponders[iconIndex].spaceObject.Faction)
			{
				case Faction.Colonial:
					SetTooltip(tooltipsDictonary[MapIconType.ColonialJumpTargetTransponder]);
					break;
				case Faction.Cylon:
					SetTooltip(tooltipsDictonary[MapIconType.CylonJumpTargetTransponder]);
					break;
			}
		}

		if (advancedTooltip != null)
		{
			Game.TooltipManager.ShowTooltip(advancedTooltip);
			return true;
		}
		return base.OnShowTooltip(mousePosition);
	}

	/// <summary>
	/// Creates the labels only on the first call; every call repositions them. For example, i = 0
	/// puts "A" at (-240, -255) and "1" at (-265, -230), and i = 7 puts "H" at (250, -255) and "8"
	/// at (-265, 260).
	/// </summary>
	public void FillGridMarkers()
	{
		if (gridMarkersX == null)
		{
			gridMarkersX = new GUILabelNew[8];
			gridMarkersY = new GUILabelNew[8];
			for (int i = 0; i < 8; i++)
			{
				// Unity's letter KeyCodes are consecutive, so KeyCode.A + i names the letters A
				// through H.
				gridMarkersX[i] = new GUILabelNew(((KeyCode)((int)KeyCode.A + i)).ToString(), null);
				AddPanel(gridMarkersX[i]);

				gridMarkersY[i] = new GUILabelNew((i + 1).ToString(), null);
				AddPanel(gridMarkersY[i]);
			}
		}

		for (int i = 0; i < 8; i++)
		{
			gridMarkersX[i].Position = new float2(i * 70 - 240, -255);
			gridMarkersY[i].Position = new float2(-265, i * 70 - 230);
		}
	}

	/// <summary>
	/// Cached by Update each frame and shared with the polling and coordinate helpers; SpaceToMap
	/// returns zero when spaceLevel is null.
	/// </summary>
	private SpaceLevel spaceLevel;
	private Me player;

	/// <summary>
	/// Without a level it returns before the timer counts down, so nothing is polled until a level
	/// exists.
	/// </summary>
	public override void Update()
	{
		base.Update();

		//update components which need to be updated every frame
		spaceLevel = SpaceLevel.GetLevel();
		player = Game.Me;
		if (spaceLevel == null)
		{
			return;
		}
		if (player != null && player.Ship != null)
		{
			marker.MakeOrientationFrom(Vector3.forward, player.Ship.Forward);
		}

		//update components which need to be updated every several frames
		timeToUpdate -= Time.deltaTime;
		if (timeToUpdate <= 0)
		{
			if (player != null && player.Ship != null)
			{
				this.Find<GUILabelNew>("systemName").Text = spaceLevel.Card.GUICard.Name;

				UpdateMarkerPosition();

				float2 pos = new float2();
				// Dividing by half the sector size maps the ship to -1..1 from the sector center,
				// and multiplying by 100 gives a percentage. For example, x = 1000 in a sector
				// 4000 wide gives 1000 / 2000 = 0.5, shown as 50.
				pos.x = player.Ship.Position.x/(spaceLevel.GetSectorSize().x/2);
				pos.y = player.Ship.Position.z/(spaceLevel.GetSectorSize().y/2);

				pos.x = pos.x*100;
				pos.y = pos.y*100;
				location.Text = string.Format("%$bgo.etc.system_map_location% ({0:##0.},{1:##0.})", pos.x, pos.y);
			}

			// Runs even without an own ship; that method checks Game.Me.Ship itself.
			UpdateSharedDradisMarkers();

			PollObjects();
			timeToUpdate = UPDATE_INTERVAL;
		}
	}

	/// <summary>
	/// Clears and rebuilds every icon list from scratch. Atlas icons use a rect the size of an
	/// atlas element at origin 0. The order of the type checks matters: the first matching branch
	/// wins. Everything in the final else-if chain (asteroids, debris, planets, comets, sector
	/// events, transponders) appears only while the neutral filter is on.
	/// </summary>
	public void PollObjects()
	{
		float x_ = 0;
		float y_ = 0;
		Rect rect = new Rect(x_, y_, atlasCache.ElementSize.x, atlasCache.ElementSize.y);

		//clean up
		ships.Clear();
		asteroids.Clear();
		debris.Clear();
		jumpTargetTransponders.Clear();
		waypoints.Clear();
		planets.Clear();
		comets.Clear();
		hubs.Clear();
		sectorEvents.Clear();

		var islands = new Dictionary<int, MapIcon>();
		var singleAsteroids = new List<MapIcon>();

		//set scanner settings
		var scanner = new HashSet<Relation>();

		if (friendly.IsPressed)
			scanner.Add(Relation.Friend);
		if (hostile.IsPressed)
			scanner.Add(Relation.Enemy);
		if (neutral.IsPressed)
			scanner.Add(Relation.Neutral);

		// Read once per poll so each icon's isTarget flag can be set by reference comparison.
		SpaceObject playerTarget = spaceLevel.GetPlayerTarget();

		//poll space objects
		foreach (SpaceObject spaceObject in spaceLevel.GetObjectRegistry().GetAllLoaded())
		{
			if(spaceObject.MarkerType != SpaceObject.MarkObjectType.None)
			{
				MapIcon element = new MapIcon();
				// Waypoint icons always use atlas frame ATLAS_WAYPOINT_MARKER_ID and are not
				// clipped to the area.
				element.atlasEntry = atlasCache.GetCachedEntryBy(spaceObject.WorldCard.SystemMapTexture, ATLAS_WAYPOINT_MARKER_ID);
				element.smartRect = new SmartRect(rect, SpaceToMap(spaceObject.Position), area.SmartRect);
				element.spaceObject = spaceObject;

				waypoints.Add(element);
			}

			if (spaceObject is FighterShip || spaceObject is PlayerShip || spaceObject is AsteroidShip)
			{
				Ship ship = spaceObject as Ship;
				if (ship.IsMe)
				{
					// The own ship is not drawn from this list; the player marker shows it.
					continue;
				}
				//player party members are always rendered
				bool isPartyMember = ship.IsPlayer && ship.PlayerRelation == Relation.Friend;
				// Any friendly player ship skips the map-range check. Actual party membership is
				// checked further down and only affects the highlight.
				if (!isPartyMember && !ship.IsInMapRange)
				{
					continue;
				}
				if (!scanner.Contains(ship.PlayerRelation))
				{
					continue;
				}
				// A negative frame index means the object has no map icon.
				if (ship.WorldCard.FrameIndex < 0)
				{
					continue;
				}

				//anchored players are not shown
				if (ship is PlayerShip)
				{
					PlayerShip playerShip = (PlayerShip)ship;
					if (playerShip.Player.IsAnchored)
					{
						continue;
					}
				}
				//AI cloaks are only stealthy in the map if we can't detect them
				if (ship.IsCloaked && !ship.IsInMapRange)
				{
					continue;
				}
				MapIcon element = new MapIcon();
				//hostile ships of the same faction use the other faction's icon
				int icon = ship.WorldCard.FrameIndex;
				if (ship.IsHostileCongener)
				{
					// Colonial ships take the next atlas frame and others the previous one. For
					// example, frame 4 becomes 5 for a Colonial and 3 for any other faction.
					icon += ship.Faction == Faction.Colonial ? 1 : -1;
				}
				element.atlasEntry = atlasCache.GetCachedEntryBy(ship.WorldCard.SystemMapTexture, icon);
				element.smartRect = new SmartRect(rect, SpaceToMap(ship.Position), area.SmartRect);
				// Icons whose position lies outside the area are dropped rather than drawn past
				// the map edge.
				if(!area.Contains(element.smartRect.AbsPosition))
					continue;
				element.spaceObject = ship;
				if(isPartyMember)
				{
					// isPartyMember is narrowed here from "friendly player" to real party
					// membership, which drives the party highlight in Draw.
					element.isPartyMember = Game.Me.Party.IsMember((ship as PlayerShip).Player);
				}
				element.isTarget = ship == playerTarget;
				ships.Add(element);
			}
			else if (spaceObject is CruiserShip || spaceObject is WeaponPlatform)
			{
				// Cruisers and platforms skip both the map-range check and the relation filter;
				// only a negative frame or an off-area position hides them.
				CruiserShip cruiser = spaceObject as CruiserShip;
				if (cruiser.WorldCard.FrameIndex < 0)
				{
					continue;
				}
				MapIcon element = new MapIcon();
				element.atlasEntry = atlasCache.GetCachedEntryBy(cruiser.WorldCard.SystemMapTexture, cruiser.WorldCard.FrameIndex);
				element.smartRect = new SmartRect(rect, SpaceToMap(cruiser.Position), area.SmartRect);
				if(!area.Contains(element.smartRect.AbsPosition))
					continue;
				element.spaceObject = cruiser;
				element.isTarget = cruiser == playerTarget;
				ships.Add(element);
			}
			else if (spaceObject is JumpBeacon)
			{
				JumpBeacon jumpBeacon = spaceObject as JumpBeacon;
				if (jumpBeacon.WorldCard.FrameIndex < 0)
				{
					continue;
				}
				//either show this beacon, or not
				if(!jumpBeacon.IsInMapRange && !jumpBeacon.WorldCard.ForceShowOnMap)
				{
					continue;
				}

				MapIcon element = new MapIcon();
				element.atlasEntry = atlasCache.GetCachedEntryBy(jumpBeacon.WorldCard.SystemMapTexture, jumpBeacon.WorldCard.FrameIndex);
				element.smartRect = new SmartRect(rect, SpaceToMap(jumpBeacon.Position), area.SmartRect);
				if(!area.Contains(element.smartRect.AbsPosition))
					continue;
				element.spaceObject = jumpBeacon;

				element.isTarget = jumpBeacon == playerTarget;

				ships.Add(element);
			}
			else if (spaceObject is MiningShip)
			{
				MiningShip miningShip = spaceObject as MiningShip;
				// Mining ships need map range, an enabled relation and a valid frame, and go into
				// the ships list.
				if (!miningShip.IsInMapRange)
				{
					continue;
				}
				if (!scanner.Contains(miningShip.PlayerRelation))
				{
					continue;
				}
				if (miningShip.WorldCard.FrameIndex < 0)
				{
					continue;
				}

				MapIcon element = new MapIcon();
				element.atlasEntry = atlasCache.GetCachedEntryBy(miningShip.WorldCard.SystemMapTexture, miningShip.WorldCard.FrameIndex);
				element.smartRect = new SmartRect(rect, SpaceToMap(miningShip.Position), area.SmartRect);
				element.spaceObject = miningShip;
				element.isTarget = miningShip == playerTarget;
				ships.Add(element);
			}
			else if (neutral.IsPressed)
			{
				if (spaceObject is Asteroid)
				{
					Asteroid asteroid = spaceObject as Asteroid;
					// Kept: the player's target, any planetoid, or an asteroid whose island has no
					// icon yet. Asteroids of an island already drawn are skipped so each island
					// shows a single icon.
					bool keepAsteroid =
						asteroid == playerTarget || asteroid is Planetoid ||
						(asteroid.island == -1 || !islands.ContainsKey(asteroid.island));
					if (!keepAsteroid)
					{
						continue;
					}
					MapIcon element = new MapIcon();
					element.atlasEntry = atlasCache.GetCachedEntryBy(asteroid.WorldCard.SystemMapTexture, asteroid.WorldCard.FrameIndex);
					element.smartRect = new SmartRect(rect, SpaceToMap(asteroid.Position), area.SmartRect);
					element.spaceObject = asteroid;
					element.isTarget = asteroid == playerTarget;

					// Targets and planetoids are always listed. Lone asteroids (island -1) wait
					// for the pass after the loop. Any other asteroid becomes its island's
					// representative. A targeted island member does not register its island, so
					// another member of that island can still get an icon.
					if (asteroid == playerTarget || asteroid is Planetoid)
					{
						asteroids.Add(element);
					}
					else if (asteroid.island == -1)
					{
						singleAsteroids.Add(element);
					}
					else
					{
						islands.Add(asteroid.island, element);
						asteroids.Add(element);
					}
				}
				else if (spaceObject is DebrisPile)
				{
					DebrisPile debrisPile = spaceObject as DebrisPile;
					// Debris is shown when in map range or forced onto the map by its card.
					if(!debrisPile.IsInMapRange && !debrisPile.WorldCard.ForceShowOnMap)
					{
						continue;
					}

					if (debrisPile.WorldCard.FrameIndex < 0)
					{
						continue;
					}

					MapIcon element = new MapIcon();
					element.atlasEntry = atlasCache.GetCachedEntryBy(debrisPile.WorldCard.SystemMapTexture, debrisPile.WorldCard.FrameIndex);
					element.smartRect = new SmartRect(rect, SpaceToMap(debrisPile.Position), area.SmartRect);
					if(!area.Contains(element.smartRect.AbsPosition))
						continue;
					element.spaceObject = debrisPile;
					element.isTarget = debrisPile == playerTarget;
					debris.Add(element);
				}
				else if (spaceObject is Planet)
				{
					Planet planet = spaceObject as Planet;

					MapIcon element = new MapIcon();

					Texture2D planetTexture = tPlanet;
					//check if planet is base
					if (planet.CanDock(true))
					{
						planetTexture = planet.Faction == Faction.Colonial ? colonialBasePlanet : cylonBasePlanet;
					}

					element.atlasEntry = new AtlasEntry(planetTexture, oneRect);
					// Planet size follows its radius. For example, with an area 500 wide and a
					// sector 10000 wide the scale is 0.05, so radius 1000 gives a diameter of 100
					// map units.
					float diameter = SpaceToMap(planet.Radius) * 2;
					element.smartRect = new SmartRect(new Rect(0, 0, diameter, diameter), SpaceToMap(planet.Position),
						area.SmartRect);
					if(!area.Contains(element.smartRect.AbsPosition))
						continue;

					//check if planet is hub
					if(planet.WorldCard.FrameIndex == 19 || planet.WorldCard.FrameIndex == 20) //only jump rings
					{
						MapIcon jumpGate = new MapIcon();
						jumpGate.atlasEntry = atlasCache.GetCachedEntryBy(planet.WorldCard.SystemMapTexture, planet.WorldCard.FrameIndex);
						// The ring icon is pulled toward the map center by (diameter/2 - 7) along
						// the planet's direction from the center. For example, a planet at (100,
						// 0) with diameter 100 puts the ring at (57, 0).
						float2 position = element.smartRect.Position - ((diameter/2) - 7)*element.smartRect.Position.normalized;
						jumpGate.smartRect = new SmartRect(rect, position, area.SmartRect);
						jumpGate.spaceObject = planet;
						hubs.Add(jumpGate);
					}

					// With no spaceObject, planet icons can't be clicked or given a specific
					// tooltip; the ring icon keeps the planet for selection.
					element.spaceObject = null;
					planets.Add(element);
				}
				else if (spaceObject is Comet)
				{
					Comet comet = spaceObject as Comet;

					MapIcon element = new MapIcon();
					element.atlasEntry = atlasCache.GetCachedEntryBy(comet.WorldCard.SystemMapTexture, comet.WorldCard.FrameIndex);
					element.smartRect = new SmartRect(rect, SpaceToMap(comet.Position), area.SmartRect);
					element.spaceObject = comet;
					element.isTarget = comet == playerTarget;
					// spaceObject is cleared after isTarget is computed, so comets can't be
					// selected by click.
					element.spaceObject = null;
					comets.Add(element);
				}
				else if (spaceObject is SectorEvent)
				{
					SectorEvent sectorEvent = spaceObject as SectorEvent;

					MapIcon pingeffect = new MapIcon();
					pingeffect.atlasEntry = new AtlasEntry(sectorEventRadius, oneRect);
					float diameter = SpaceToMap(sectorEvent.Radius) * 2;
					pingeffect.smartRect = new SmartRect(new Rect(0, 0, diameter, diameter), SpaceToMap(sectorEvent.Position),
						area.SmartRect);
					// Both entries are skipped when the event center lies outside the area; the
					// icon is sized from its texture, not from the atlas.
					if (!area.Contains(pingeffect.smartRect.AbsPosition))
						continue;

					MapIcon element = new MapIcon();
					Texture2D tex = sectorEvent.SectorEventCard.Icon;
					element.atlasEntry = new AtlasEntry(tex, oneRect);
					element.smartRect = new SmartRect(new Rect(0, 0, tex.width, tex.height), SpaceToMap(sectorEvent.Position), area.SmartRect);
					pingeffect.spaceObject = element.spaceObject = sectorEvent;
					sectorEvents.Add(pingeffect);
					sectorEvents.Add(element);
				}
				else if (spaceObject is JumpTargetTransponder)
				{
					JumpTargetTransponder transponder = spaceObject as JumpTargetTransponder;
					if (transponder.WorldCard.FrameIndex < 0)
					{
						continue;
					}

					int icon = transponder.WorldCard.FrameIndex;
					// Colonial transponders use the next atlas frame after the one on their card.
					if (transponder.Faction == Faction.Colonial)
						icon++;

					MapIcon element = new MapIcon();
					element.atlasEntry = atlasCache.GetCachedEntryBy(transponder.WorldCard.SystemMapTexture, icon);
					element.smartRect = new SmartRect(rect, SpaceToMap(transponder.Position), area.SmartRect);
					if (!area.Contains(element.smartRect.AbsPosition))
						continue;

					element.spaceObject = transponder;

					element.isTarget = transponder == playerTarget;

					jumpTargetTransponders.Add(element);
				}
			}
		}
		// Groups lone asteroids into islands. An asteroid within 6 map units of an island
		// representative joins that island and gets no icon; otherwise it founds a new island and
		// is drawn. The island id is written onto the asteroid, so later polls treat it as an
		// island member. For example, two lone asteroids 4 units apart: the first founds island N,
		// the second takes N and is hidden.
		foreach (MapIcon element in singleAsteroids)
		{
			Asteroid asteroid = (element.spaceObject as Asteroid);

			foreach (KeyValuePair<int, MapIcon> kvp in islands)
			{
				float dist = (kvp.Value.smartRect.AbsPosition - element.smartRect.AbsPosition).magnitude;
				if (dist < 6)
				{
					asteroid.island = kvp.Key;
					break;
				}
			}

			if (asteroid.island == -1)
			{
				asteroid.island = lastIslandID;
				islands.Add(lastIslandID, element);
				lastIslandID += 1;
				asteroids.Add(element);
			}
		}
	}

	/// <summary>
	/// A 2D line segment; ClampToAreaBorder intersects it with the area edges.
	/// </summary>
	public struct segment2
	{
		public float2 begin;
		public float2 end;
		public segment2(float2 begin, float2 end)
		{
			this.begin = begin;
			this.end = end;
		}
	}

	/// <summary>
	/// Marker for one player ship: two detection circles as child panels, plus a rotated ship icon
	/// drawn only for the own ship, so carrier markers show circles alone.
	/// </summary>
	private class PlayerMarker : GUIPanel
	{
		private float orientation;
		private readonly GUIImageNew playerMarker;
		private readonly GUIImageNew outerCircle;
		private readonly GUIImageNew innerCircle;

		private PlayerShip ship;
		public PlayerMarker(PlayerShip ship)
		{
			Texture2D tex = ResourceLoader.Load<Texture2D>("GUI/Map/SystemMap/player_mark");
			playerMarker = new GUIImageNew(tex);
			playerMarker.Parent = root;

			Texture2D tex2 = ResourceLoader.Load<Texture2D>("GUI/Map/SystemMap/dradis_circle");
			outerCircle = new GUIImageNew(tex2);
			outerCircle.Parent = playerMarker.SmartRect;
			AddPanel(outerCircle);

			innerCircle = new GUIImageNew(tex2);
			AddPanel(innerCircle);

			this.ship = ship;
		}

		public override float2 Position
		{
			get { return base.Position; }
			set
			{
				// Recalculating right away keeps the child icon in step with the new position
				// within the same frame.
				base.Position = value;
				RecalculateAbsCoords();
			}
		}

		public override void Draw()
		{
			base.Draw();
			if (ship != null && ship.IsMe)
			{
				// Rotates GUI drawing about the icon center; GUI.matrix is reset afterwards so
				// later widgets are not rotated.
				GUIUtility.RotateAroundPivot(orientation, playerMarker.SmartRect.AbsPosition.ToV2());
				playerMarker.Draw();
				GUI.matrix = Matrix4x4.identity;
			}
		}

		public override void RecalculateAbsCoords()
		{
			base.RecalculateAbsCoords();
			playerMarker.RecalculateAbsCoords();
		}

		/// <summary>
		/// Stores the clockwise angle from vec1 to vec2 that Draw uses to rotate the icon.
		/// </summary>
		public void MakeOrientationFrom(Vector3 vec1, Vector3 vec2)
		{
			orientation = CalcAngle0to360CW(vec1, vec2);
		}

		public PlayerShip Ship
		{
			get { return ship; }
			set
			{
				ship = value;
			}
		}

		public float DetectionOuterRadius
		{
			// Callers pass twice the mapped radius, so the value is the circle's diameter in map
			// units.
			set
			{
				outerCircle.SmartRect.Width = value;
				outerCircle.SmartRect.Height = value;
			}
		}

		public float DetectionInnerRadius
		{
			set
			{
				innerCircle.SmartRect.Width = value;
				innerCircle.SmartRect.Height = value;
			}
		}

		public Rect AbsRect
		{
			get { return playerMarker.SmartRect.AbsRect; }
		}

		/// Implement GUIPanel.OnShowTooltip
		public override bool OnShowTooltip(float2 mousePosition)
		{
			if (!IsRendered)
			{
				return false;
			}

			// we have to replace default tooltip if it's our ship's marker
			if(advancedTooltip != null)
			{
				if (AbsRect.Contains(mousePosition.ToV2()))
				{
					Game.TooltipManager.ShowTooltip(advancedTooltip);
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Vector3.Angle gives 0..180, and the sign of the cross product's y picks the side. For
		/// example, forward against right gives cross y = 1, so 90; forward against left gives y =
		/// -1, so 270. Parallel vectors give 360, the same rotation as 0.
		/// </summary>
		private float CalcAngle0to360CW(Vector3 vector1, Vector3 vector2)
		{
			float angle = Vector3.Angle(vector1, vector2);
			Vector3 cross = Vector3.Cross(vector1, vector2);
			return cross.y > 0 ? angle : 360 - angle;
		}
	}

	/// <summary>
	/// Blinking arrow drawn at the area border toward an off-map own ship.
	/// </summary>
	private class DirectionMarker : GUIPanel
	{
		private const float BLINK_INTERVAL = 0.5f;

		private float orientation;
		private GUIImageNew marker;
		private Color color;
		private float sign = 1;

		public DirectionMarker()
		{
			Texture2D tex = ResourceLoader.Load<Texture2D>("GUI/Map/SystemMap/player_direction");
			marker = new GUIImageNew(tex);
			marker.Parent = root;
			Color colonialColor = ColorUtility.MakeColorFrom0To255(201, 46, 71);
			Color cylonColor = ColorUtility.MakeColorFrom0To255(122, 163, 238);
			// Colonial players get the color held in cylonColor, all others the one in
			// colonialColor. Alpha starts at 0 and is animated by Update.
			this.color = Game.Me.Faction == Faction.Colonial ? cylonColor : colonialColor;
			color.a = 0;
		}

		/// <summary>
		/// Updates exactly when rendered; assigning IsUpdated throws, so callers must only read it.
		/// </summary>
		public override bool IsUpdated
		{
			get
			{
				return base.IsRendered;
			}
			set
			{
				throw new Exception("method call is prohibited");
			}
		}

		public override void Update()
		{
			base.Update();
			// Alpha moves by deltaTime / 0.5 per frame, a full fade in half a second. For example,
			// a = 0.98 with dt = 0.02 reaches 1.02, which flips the sign and is clamped to 1.
			color.a += sign * Time.deltaTime * 1 / BLINK_INTERVAL;
			if (color.a > 1 || color.a < 0)
			{
				sign = -sign;
			}
			color.a = Mathf.Clamp01(color.a);
		}

		public override void Draw()
		{
			base.Draw();
			GUIUtility.RotateAroundPivot(orientation, marker.SmartRect.AbsPosition.ToV2());
			// Graphics.DrawTexture is only valid during Repaint events; the rotation is still
			// reset on every event.
			if(Event.current.type == EventType.Repaint)
				Graphics.DrawTexture(marker.SmartRect.AbsRect, marker.Texture, marker.InnerRect, 0, 0, 0, 0, color);
			GUI.matrix = Matrix4x4.identity;
		}

		public override float2 Position
		{
			set
			{
				base.Position = value;
				RecalculateAbsCoords();
				// The map y is negated before conversion because GUI y grows downward, so the
				// angle is measured as in world space. For example, position (100, 0) gives 90
				// degrees.
				orientation = CalcAngle0to360CW(Vector3.forward, new float2(this.SmartRect.Position.x, -this.SmartRect.Position.y).ToV3XZ());
			}
		}

		public override void RecalculateAbsCoords()
		{
			base.RecalculateAbsCoords();
			marker.RecalculateAbsCoords();
		}

		private float CalcAngle0to360CW(Vector3 vector1, Vector3 vector2)
		{
			float angle = Vector3.Angle(vector1, vector2);
			Vector3 cross = Vector3.Cross(vector1, vector2);
			return cross.y > 0 ? angle : 360 - angle;
		}
	}

	//markers updating
	private class MapIcon
	{
		public bool isPartyMember;
		public bool isTarget;

		/// <summary>
		/// Texture and frame rect to draw; smartRect is positioned relative to the area.
		/// spaceObject is null for planets and comets, so those can't be clicked.
		/// </summary>
		public AtlasEntry atlasEntry;
		public SmartRect smartRect;
		public SpaceObject spaceObject;
	}

	/// <summary>
	/// Places the own marker and its detection circles. When the marker falls outside the area it
	/// is hidden, and the arrow is placed on the border crossing, 5 units toward the center.
	/// </summary>
	private void UpdateMarkerPosition()
	{
		if (player != null && player.Ship != null)
		{
			marker.Ship = player.Ship;
			marker.IsRendered = true;
			marker.Position = SpaceToMap(player.Ship.Position);
			marker.DetectionOuterRadius = 2*SpaceToMap(Game.Me.Stats.DetectionOuterRadius);
			marker.DetectionInnerRadius = 2*SpaceToMap(Game.Me.Stats.DetectionInnerRadius);
			if (!area.Contains(marker.SmartRect.AbsPosition))
			{
				marker.IsRendered = false;
				arrow.IsRendered = true;
				float2 offset = ClampToAreaBorder(marker.Position);
				offset += -offset.normalized*5; // A bit shinier look
				arrow.Position = offset;
			}
		}
	}

	/// <summary>
	///  Updates the markers of carriers in the player's party
	/// </summary>
	public void UpdateSharedDradisMarkers()
	{
		// Cleaning the markers
		for (int i = 0; i < sharedDradisMarkers.Count; i++)
		{
			area.RemovePanel(sharedDradisMarkers[i]);
		}
		sharedDradisMarkers.Clear();

		// creating new markers
		foreach (PlayerShip playerShip in spaceLevel.GetObjectRegistry().GetLoaded<PlayerShip>())
		{
			// If it's not a carrier in our party - skip it
			if (playerShip.ShipCardLight.ShipRoleDeprecated != ShipRoleDeprecated.Carrier ||
				!Game.Me.Party.IsMember(playerShip.Player))
			{
				continue;
			}
			// Check if it's not out of CarrierShips dradisVisibility
			float maxDist = playerShip.Player.Stats.DetectionVisualRadius;
			// Comparing squared distances avoids a square root. For example, a radius of 3000
			// gives a limit of 9,000,000.
			if (Game.Me.Ship == null || (playerShip.Position - Game.Me.Ship.Position).sqrMagnitude >= maxDist * maxDist)
			{
				continue;
			}

			PlayerMarker shipMarker = new PlayerMarker(playerShip);
			sharedDradisMarkers.Add(shipMarker);
			area.AddPanel(shipMarker);
			shipMarker.Parent = area.SmartRect;
			shipMarker.IsRendered = true;
			shipMarker.Position = SpaceToMap(playerShip.Position);
			shipMarker.DetectionOuterRadius = 2*SpaceToMap(playerShip.Player.Stats.DetectionOuterRadius);
			shipMarker.DetectionInnerRadius = 2*SpaceToMap(playerShip.Player.Stats.DetectionInnerRadius);
		}
	}

	//coords translating and other stuff
	private float SpaceToMap(float point)
	{
		if (spaceLevel == null)
		{
			return 0;
		}
		float2 sectorSize = spaceLevel.GetSectorSize();
		return point * (area.Width/2) / (sectorSize.x/2);
	}

	/// <summary>
	/// Maps world x and z to map x and y around the area center, ignoring world y; z is negated
	/// because GUI y grows downward. For example, an area 500x500 and a sector 10000x10000 map
	/// (2000, 50, 1000) to (100, -50).
	/// </summary>
	private float2 SpaceToMap(Vector3 position)
	{
		if (spaceLevel == null)
		{
			return float2.zero;
		}
		float2 sectorSize = spaceLevel.GetSectorSize();
		Matrix4x4 matrix = Matrix4x4.identity;
		matrix.m00 = area.Width/2 / (sectorSize.x/2);
		matrix.m22 = -(area.Height/2) / (sectorSize.y/2);

		return float2.FromV3XZ(matrix * position);
	}

	/// <summary>
	/// Intersects the segment from the area center to the point with each of the four edges and
	/// returns the first crossing. It returns zero when no edge is strictly crossed, such as for a
	/// point inside the area.
	/// </summary>
	private float2 ClampToAreaBorder(float2 position)
	{
		float2 positionInQuad = new float2(0, 0);

		segment2 from = new segment2(new float2(0, 0), position);
		float2 topLeft = new float2(-area.SmartRect.Width / 2, -area.SmartRect.Height / 2);
		float2 bottomLeft = new float2(-area.SmartRect.Width / 2, area.SmartRect.Height / 2);
		float2 topRight = new float2(area.SmartRect.Width / 2, -area.SmartRect.Height / 2);
		float2 bottomRight = new float2(area.SmartRect.Width / 2, area.SmartRect.Height / 2);

		segment2 sideTop = new segment2(bottomLeft, topLeft);
		segment2 sideLeft = new segment2(topLeft, topRight);
		segment2 sideBottom = new segment2(topRight, bottomRight);
		segment2 sideRight = new segment2(bottomRight, bottomLeft);

		segment2[] sides = { sideTop, sideLeft, sideBottom, sideRight };

		foreach (segment2 side in sides)
		{
			if (PointOfIntersectionSegmentAndSegment(from, side, out positionInQuad))
			{
				return positionInQuad;
			}
		}
		return float2.zero;
	}

	/// <summary>
	/// Finds cross-point of 2 segments 
	/// </summary>
	private bool PointOfIntersectionSegmentAndSegment(segment2 first, segment2 second, out float2 result)
	{
		result = new float2(0, 0);
		float2 dxdy_first = first.end - first.begin;
		float2 dxdy_second = second.end - second.begin;
		float firstA = -dxdy_first.y;
		float firstB = dxdy_first.x;
		float firstC = -(firstA*first.begin.x + firstB*first.begin.y);
		float secondA = -dxdy_second.y;
		float secondB = dxdy_second.x;
		float secondC = -(secondA*second.begin.x + secondB*second.begin.y);

		float firstSecondBegin = secondA*first.begin.x + secondB*first.begin.y + secondC;
		float firstSecondEnd = secondA*first.end.x + secondB*first.end.y + secondC;

		float secondFirstBegin = firstA*second.begin.x + firstB*second.begin.y + firstC;
		float secondFirstEnd = firstA*second.end.x + firstB*second.end.y + firstC;

		if (firstSecondBegin*firstSecondEnd >= 0 || secondFirstBegin*secondFirstEnd >= 0)
		{
			return false;
		}

		float delta = firstSecondBegin/(firstSecondBegin - firstSecondEnd);
		result = first.begin + delta*dxdy_first;

		return true;
	}

	/// <summary>
	/// Linear scan returning the first icon whose absolute rect contains the mouse; iconIndex is
	/// meaningful only when it returns true.
	/// </summary>
	private bool MouseOverIcon(List<MapIcon> mapIconList, Vector2 mousePosition, out int iconIndex)
	{
		iconIndex = 0;
		while (iconIndex < mapIconList.Count)
		{
			if (mapIconList[iconIndex].smartRect.AbsRect.Contains(mousePosition))
			{
				return true;
			}
			iconIndex += 1;
		}
		return false;
	}

	/// <summary>
	/// Defaults to Drone, which is also the result for factions other than Colonial or Cylon and
	/// for tiers not listed. Platforms return early by tier 1 to 3, with any non-Colonial faction
	/// taking the Cylon variant. Cruisers are told apart by prefab-name substrings in the priority
	/// galactica, basestar, pegasus, outpost type, freighter, and fall back to the mining-ship
	/// icon.
	/// </summary>
	private MapIconType GetShipType(ref Ship ship)
	{
		var icon = MapIconType.Drone;
		if (ship is FighterShip || ship is PlayerShip)
		{
			switch ((ShipRoleTier)ship.ShipCardLight.Tier)
			{
				case ShipRoleTier.Strike:
					icon = ship.Faction == Faction.Colonial
						? MapIconType.ColonialStrikeShip
						: (ship.Faction == Faction.Cylon ? MapIconType.CylonStrikeShip : MapIconType.Drone);
					break;
				case ShipRoleTier.Escort:
					icon = ship.Faction == Faction.Colonial
						? MapIconType.ColonialEscortShip
						: (ship.Faction == Faction.Cylon ? MapIconType.CylonEscortShip : MapIconType.Drone);
					break;
				case ShipRoleTier.Line:
					icon = ship.Faction == Faction.Colonial
						   ? MapIconType.ColonialLineShip
						   : (ship.Faction == Faction.Cylon ? MapIconType.CylonLineShip : MapIconType.Drone);
					break;
				case ShipRoleTier.Freighter:
					if (ship.ShipCardLight.ShipRoleDeprecated == ShipRoleDeprecated.Carrier)
					{
						icon = ship.Faction == Faction.Colonial
						   ? MapIconType.ColonialCarrierShip
						   : (ship.Faction == Faction.Cylon ? MapIconType.CylonCarrierShip : MapIconType.Drone);
					}
					else
					{
						icon = ship.Faction == Faction.Colonial
						   ? MapIconType.ColonialFreighterShip
						   : (ship.Faction == Faction.Cylon ? MapIconType.CylonFreighterShip : MapIconType.Drone);
					}
					break;
			}
		}
		else
		{
			//anything derived from WeaponPlatform
			if (ship is WeaponPlatform)
			{
				WeaponPlatform platform = ship as WeaponPlatform;

				switch (platform.ShipCardLight.Tier)
				{
					case 1: return platform.Faction == Faction.Colonial ? MapIconType.ColonialLightPlatform : MapIconType.CylonLightPlatform;
					case 2: return platform.Faction == Faction.Colonial ? MapIconType.ColonialMediumPlatform : MapIconType.CylonMediumPlatform;
					case 3: return platform.Faction == Faction.Colonial ? MapIconType.ColonialHeavyPlatform : MapIconType.CylonHeavyPlatform;
					default:
						Debug.LogWarning("Unknown weapon platform tier " + platform.ShipCardLight.Tier);
						return icon;
				}
			}

			if (ship is CruiserShip)
			{
				CruiserShip cruiserShip = (ship as CruiserShip);
				bool isGalactica = cruiserShip.WorldCard.PrefabName.Contains("galactica");
				bool isBasestar = cruiserShip.WorldCard.PrefabName.Contains("basestar");
				bool isPegasus = cruiserShip.WorldCard.PrefabName.Contains("pegasus");
				bool isColonialFreighter = cruiserShip.WorldCard.PrefabName.Contains("freighter");
				bool isOutpost = cruiserShip is OutpostShip;
				icon = isGalactica
						   ? MapIconType.Galactica
						   : (isBasestar
								  ? MapIconType.Basestar
								  : (isPegasus
										 ? MapIconType.Pegasus
										 : (isOutpost
												? (cruiserShip.Faction == Faction.Colonial
													   ? MapIconType.ColonialOutpost
													   : (cruiserShip.Faction == Faction.Cylon ? MapIconType.CylonOutpost : MapIconType.Drone))
												: (isColonialFreighter
													   ? (cruiserShip.Faction == Faction.Colonial
															  ? MapIconType.ColonialFreighterShip
															  : (cruiserShip.Faction == Faction.Cylon
																	 ? MapIconType.CylonFreighterShip
																	 : MapIconType.Drone))
													   : (cruiserShip.Faction == Faction.Colonial
															  ? MapIconType.ColonialMiningShip
															  : (cruiserShip.Faction == Faction.Cylon
																	 ? MapIconType.CylonMiningShip
																	 : MapIconType.Drone))))));
			}
			else if (ship is MiningShip)
			{
				icon = ship.Faction == Faction.Colonial
						   ? MapIconType.ColonialMiningShip
						   : (ship.Faction == Faction.Cylon ? MapIconType.CylonMiningShip : MapIconType.Drone);
			}
			else if (ship is AsteroidShip)
			{
				icon = MapIconType.Drone;
			}
			else if (ship is JumpBeacon)
			{
				icon = ship.Faction == Faction.Colonial
						   ? MapIconType.ColonialJumpBeacon
						   : (ship.Faction == Faction.Cylon ? MapIconType.CylonJumpBeacon : MapIconType.NeutralJumpBeacon);
			}
		}
		return icon;
	}

	public override bool IsRendered
	{
		set
		{
			base.IsRendered = value;
			// Opening refreshes the own marker at once, then hides every visible panel except this
			// one, the galaxy map, message boxes, ticker and notifications, remembering them. The
			// slot manager is forced visible. Closing shows the remembered panels again; the list
			// is cleared only at the next opening.
			if (base.IsRendered)
			{
				SpaceLevel sl = SpaceLevel.GetLevel();
				Me player = Game.Me;
				if (sl != null && player != null && player.Ship != null)
				{
					marker.MakeOrientationFrom(Vector3.forward, player.Ship.Forward);
					UpdateMarkerPosition();
				}

				oldVisiblePanels.Clear();

				foreach (IGUIPanel panel in Game.GUIManager.panels)
				{
					if (panel.IsRendered && panel != this && !(panel is GalaxyMapMain) && !(panel is MessageBoxManager) && !(panel is GuiTicker) && !(panel is NotificationManager))
					{
						oldVisiblePanels.Add(panel);
						panel.IsRendered = false;
					}
				}
				GUISlotManager slotManager = Game.GUIManager.Find<GUISlotManager>();
				slotManager.IsRendered = true;
			}
			else
			{
				foreach (IGUIPanel panel in oldVisiblePanels)
				{
					panel.IsRendered = true;
				}
			}
		}
	}

	/// <summary>
	/// The GUI widgets draw on every event, but icons use Graphics.DrawTexture and so draw only
	/// during Repaint. The layer order, bottom to top, is planets, comets, rings, sector events,
	/// asteroids, debris, transponders, waypoints, ships, then the grid, the marker or arrow, and
	/// the carrier markers.
	/// </summary>
	public override void Draw()
	{
		background.Draw();
		caption.Draw();
		systemName.Draw();
		location.Draw();
		friendly.Draw();
		hostile.Draw();
		neutral.Draw();
		exit.Draw();

		//draw icons
		if (Event.current.type == EventType.Repaint)
		{
			//planets
			foreach (MapIcon planet in planets)
			{
				Graphics.DrawTexture(planet.smartRect.AbsRect, planet.atlasEntry.Texture, planet.atlasEntry.FrameRect, 0, 0, 0, 0);
			}
			//comets
			foreach (MapIcon comet in comets)
			{
				Graphics.DrawTexture(comet.smartRect.AbsRect, comet.atlasEntry.Texture, comet.atlasEntry.FrameRect, 0, 0, 0, 0);
			}
			//rings
			foreach (MapIcon hub in hubs)
			{
				Graphics.DrawTexture(hub.smartRect.AbsRect, hub.atlasEntry.Texture, hub.atlasEntry.FrameRect, 0, 0, 0, 0);
			}
			//sectorevents
			foreach (MapIcon sectorevent in sectorEvents)
			{
				Graphics.DrawTexture(sectorevent.smartRect.AbsRect, sectorevent.atlasEntry.Texture, sectorevent.atlasEntry.FrameRect, 0, 0, 0, 0);
			}
			//asteroids
			foreach (MapIcon asteroid in asteroids)
			{
				Graphics.DrawTexture(asteroid.smartRect.AbsRect, asteroid.atlasEntry.Texture, asteroid.atlasEntry.FrameRect, 0, 0, 0, 0);
				if (asteroid.isTarget)
				{
					GUI.DrawTexture(asteroid.smartRect.AbsRect, this.targetSelection);
				}
			}
			//debris
			foreach (var icon in debris)
			{
				Graphics.DrawTexture(icon.smartRect.AbsRect, icon.atlasEntry.Texture, icon.atlasEntry.FrameRect, 0, 0, 0, 0);
				if (icon.isTarget)
				{
					GUI.DrawTexture(icon.smartRect.AbsRect, this.targetSelection);
				}
			}
			// Transponders
			foreach (var icon in jumpTargetTransponders)
			{
				// For transponders and waypoints the selection frame is drawn beneath the icon;
				// for asteroids and debris it is drawn over it.
				if (icon.isTarget)
				{
					GUI.DrawTexture(icon.smartRect.AbsRect, this.targetSelection);
				}
				Graphics.DrawTexture(icon.smartRect.AbsRect, icon.atlasEntry.Texture, icon.atlasEntry.FrameRect, 0, 0, 0, 0);
			}
			// Waypoints
			foreach (var icon in waypoints)
			{
				if (icon.isTarget)
				{
					GUI.DrawTexture(icon.smartRect.AbsRect, this.targetSelection);
				}
				Graphics.DrawTexture(icon.smartRect.AbsRect, icon.atlasEntry.Texture, icon.atlasEntry.FrameRect, 0, 0, 0, 0);
			}
			//ships
			foreach (MapIcon ship in ships)
			{
				Graphics.DrawTexture(ship.smartRect.AbsRect, ship.atlasEntry.Texture, ship.atlasEntry.FrameRect, 0, 0, 0, 0);
				//party members
				if (ship.isPartyMember && ship.spaceObject.PlayerRelation == Relation.Friend)
				{
					Color olColor = GUI.color;
					GUI.color = partyColor;
					GUI.DrawTexture(ship.smartRect.AbsRect, this.partySelection);
					GUI.color = olColor;
				}
				//target
				if (ship.isTarget)
				{
					Color selectionColor;
					// The bracket follows the icon swap in PollObjects: a hostile congener gets
					// the other faction's color, and Ancient ships always get the ancient color.
					if (ship.spaceObject.Faction == Faction.Ancient)
					{
						selectionColor = ancientColor;
					}
					else if (ship.spaceObject.Faction == Faction.Colonial)
					{
						if (ship.spaceObject.IsHostileCongener)
							selectionColor = cylonColor;
						else
							selectionColor = colonialColor;
					}
					else
					{
						if (ship.spaceObject.IsHostileCongener)
							selectionColor = colonialColor;
						else
							selectionColor = cylonColor;
					}

					Color olColor = GUI.color;
					GUI.color = selectionColor;
					GUI.DrawTexture(ship.smartRect.AbsRect, this.targetSelection);
					GUI.color = olColor;
				}
			}
		}

		for (int i = 0; i < 8; i++)
		{
			gridMarkersX[i].Draw();
			gridMarkersY[i].Draw();
		}

		// Exactly one of marker and arrow is drawn, chosen by the marker's IsRendered flag.
		if(marker.IsRendered)
			marker.Draw();
		else
			arrow.Draw();

		for (int i = 0; i < sharedDradisMarkers.Count; ++i)
		{
			if (sharedDradisMarkers[i].IsRendered)
			{
				sharedDradisMarkers[i].Draw();
			}
		}
	}

	// GUIPanel overrides
	public override bool OnMouseUp(float2 mousePosition, KeyCode mouseKey)
	{
		// Acts only when the base panel handles the click. Left click selects the object whose
		// icon center lies within 5 map units (ships, transponders) or 10 (debris, rings) of the
		// cursor. Each loop may overwrite the previous match, so rings win over debris, debris
		// over transponders, transponders over ships. It returns false once a target is selected.
		if (base.OnMouseUp(mousePosition, mouseKey))
		{
			if (mouseKey == KeyCode.Mouse0)
			{
				//check for mouse over any space object
				SpaceLevel spaceLevel = SpaceLevel.GetLevel();
				SpaceObject spaceObject = null;
				float2 relPosition = mousePosition;
				relPosition = mousePosition - area.SmartRect.AbsPosition;
				//ships
				foreach (MapIcon icon in ships)
				{
					if ((relPosition - icon.smartRect.Position).magnitude < 5
						&& spaceLevel != null && icon.spaceObject != null)
					{
						spaceObject = icon.spaceObject;
						break;
					}
				}
				//transponders
				foreach (MapIcon icon in jumpTargetTransponders)
				{
					if ((relPosition - icon.smartRect.Position).magnitude < 5
						&& spaceLevel != null && icon.spaceObject != null)
					{
						spaceObject = icon.spaceObject;
						break;
					}
				}
				//debris
				foreach (MapIcon icon in debris)
				{
					if ((relPosition - icon.smartRect.Position).magnitude < 10
						&& spaceLevel != null && icon.spaceObject != null)
					{
						spaceObject = icon.spaceObject;
						break;
					}
				}
				//jump rings
				foreach (MapIcon icon in hubs)
				{
					if ((relPosition - icon.smartRect.Position).magnitude < 10
						&& spaceLevel != null && icon.spaceObject != null)
					{
						spaceObject = icon.spaceObject;
						break;
					}
				}
				if (spaceObject != null)
				{
					TargetSelector.SelectTargetRequest(spaceObject, false);
				}
				return spaceObject == null;
			}
			else if (mouseKey == KeyCode.Mouse1)
			{
				// Inverts SpaceToMap. For example, with an area 500 wide, a sector 10000 wide, and
				// the cursor 100 right of and 50 below the center, the target is (2000, 0, -1000),
				// and the ship moves by its offset from the current position.
				mousePosition = (MouseSetup.MousePositionGui - area.SmartRect.AbsPosition);
				mousePosition.x /= area.Width/2;
				mousePosition.y /= area.Height/2;
				float2 sectorSize = SpaceLevel.GetLevel().GetSectorSize();
				mousePosition.x *= sectorSize.x/2;
				mousePosition.y *= sectorSize.y/2;

				Vector3 vector = mousePosition.ToV3XZ();
				vector.z = -vector.z;
				SpaceLevel spaceLevel = SpaceLevel.GetLevel();
				Me player = Game.Me;
				if (spaceLevel != null && spaceLevel.ShipControls != null && player.Ship != null)
				{
					spaceLevel.ShipControls.Move(vector - player.Ship.Position);
				}
			}
			return true;
		}
		return false;
	}

	public override bool OnKeyDown(KeyCode keyboardKey, Action action)
	{
		// The toggle key is consumed here and acted on in OnKeyUp. The range checks rely on the
		// galaxy map and bot node movement actions being contiguous in the enum; those pass
		// through, and other keys are consumed only while the map is visible.
		if (action == Action.ToggleSystemMap2D)
		{
			return true;
		}
		if (((int)action >= ((int)Action.GalaxyMapMovingUp) && (int)action <= ((int)Action.GalaxyMapMovingRightFast))
			|| ((int)action >= ((int)Action.BotNodeMovingUp) && (int)action <= ((int)Action.BotNodeMovingRightFast)))
		{
			return false;
		}
		return this.IsRendered;
	}

	public override bool OnKeyUp(KeyCode keyboardKey, Action action)
	{
		if (action == Action.ToggleSystemMap2D)
		{
			SpaceLevel sl = SpaceLevel.GetLevel();
			// When the sector's regulation card disables the map, a negative notification is shown
			// instead of toggling.
			if (sl != null && !sl.Card.regulationCard.SectorMapEnabled)
			{
				FacadeFactory.GetInstance()
					.SendMessage(Message.ShowOnScreenNotification,
								 new PlainNotification("%$bgo.notificationerror.no_map%", NotificationCategory.Negative));
				return false;
			}
			ToggleIsRendered();
			return true;
		}
		if (((int)action >= ((int)Action.GalaxyMapMovingUp) && (int)action <= ((int)Action.GalaxyMapMovingRightFast))
			|| ((int)action >= ((int)Action.BotNodeMovingUp) && (int)action <= ((int)Action.BotNodeMovingRightFast)))
		{
			return false;
		}
		return this.IsRendered;
	}

	public override bool HandleKeyboardInput
	{
		get { return true; }
	}

	public override void RecalculateAbsCoords()
	{
		// Keeps the panel centered on screen. Icon rects are not child panels, so each list's
		// rects are recalculated by hand after the base.
		Position = new float2(Screen.width/2, Screen.height/2);
		base.RecalculateAbsCoords();
		foreach (MapIcon hub in hubs)
		{
			hub.smartRect.RecalculateAbsCoords();
		}
		foreach (MapIcon planet in planets)
		{
			planet.smartRect.RecalculateAbsCoords();
		}
		foreach (MapIcon comet in comets)
		{
			comet.smartRect.RecalculateAbsCoords();
		}
		foreach (MapIcon asteroid in asteroids)
		{
			asteroid.smartRect.RecalculateAbsCoords();
		}
		foreach (MapIcon icon in debris)
		{
			icon.smartRect.RecalculateAbsCoords();
		}
		foreach (MapIcon icon in jumpTargetTransponders)
		{
			icon.smartRect.RecalculateAbsCoords();
		}
		foreach (MapIcon icon in waypoints)
		{
			icon.smartRect.RecalculateAbsCoords();
		}
		foreach (MapIcon sectorevent in sectorEvents)
		{
			sectorevent.smartRect.RecalculateAbsCoords();
		}
		foreach (MapIcon ship in ships)
		{
			ship.smartRect.RecalculateAbsCoords();
		}
	}
}
