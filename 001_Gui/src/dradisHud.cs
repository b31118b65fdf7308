/*
 * Abstract circular radar HUD built on Map. It draws a looping swipe animation and hosts round
 * buttons for cycling friendly or hostile targets and for cancelling the target. It also turns 3D
 * objects around the player into markers. Subclasses call ProcessObjects, which clears the old
 * markers, places each object relative to the player in camera-aligned coordinates scaled to the
 * dradis range, and then recalculates absolute coordinates. The cancel button gets its handler
 * here, while the cycle buttons' handlers are assigned by the subclass. Button textures follow a
 * static colour scheme shared by all instances.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BsgoEditor.GUIEditor;
using UnityEngine;

public abstract class DradisHud : Map {
	private const float SWIPE_INTERVAL = 2.0f;
	/// <summary>
	/// Seconds into the current swipe cycle; it wraps back to 0 at SWIPE_INTERVAL.
	/// </summary>
	private float currentSwipeTime = 0;
	private Texture2D swipeTexture;
	private GUICountdownNew swipeAnimation;
	protected GUIBlinker friendlyBlinker;
	protected GUIBlinker hostileBlinker;
	protected GUIButtonNew cycleFriendly;
	protected GUIButtonNew cycleHostile;
	private GUIButtonNew cancelTarget;
	/// <summary>
	/// Dradis radius in GUI units. An object exactly DradisRange from the player lands on this
	/// circle, and Contains uses the same radius for hit-testing.
	/// </summary>
	protected float radius = 66;
	private Transform mainCamTransform;
	/// <summary>
	/// Static, so SetIndicatorColorMode can set the scheme without an instance. Until it is set,
	/// the enum's default value applies.
	/// </summary>
	static HudIndicatorColorSchemeMode _indicatorColorMode;
	
	public DradisHud(AtlasCache atlasCache) : base(atlasCache) {
		mainCamTransform = GameLevel.Instance.cameraSwitcher.GetMainCamera.transform;
		swipeAnimation = new GUICountdownNew(swipeTexture, 5, 5);
		swipeAnimation.Parent = root;
		
		var layout = BsgoEditor.GUIEditor.Loaders.LoadResource("GUI/Map/Dradis/buttons_layout");
		cycleFriendly = new GUIRoundButton(layout["cycleFriendly"] as JButton);
		cycleHostile = new GUIRoundButton(layout["cycleEnemy"] as JButton);
		cancelTarget = new GUIRoundButton(layout["cancelTarget"] as JButton);
		cancelTarget.Handler = () =>
		{
            TargetSelector.SelectTargetRequest(null, false);
		};

		cycleFriendly.SetTooltip("%$bgo.option_buttons.target_friendly%", Action.NearestFriendly);
		cycleHostile.SetTooltip("%$bgo.option_buttons.target_enemy%", Action.NearestEnemy);
		cancelTarget.SetTooltip("%$bgo.option_buttons.cancel_target%", Action.CancelTarget);


		friendlyBlinker = new GUIBlinker("%$bgo.option_buttons.target_friendly%", Action.NearestFriendly);
		friendlyBlinker.Width *= 1.6f;
		friendlyBlinker.Height *= 1.6f;
		hostileBlinker = new GUIBlinker("%$bgo.option_buttons.target_enemy%", Action.NearestEnemy);
		hostileBlinker.Width *= 1.6f;
		hostileBlinker.Height *= 1.6f;
		
		AddPanel(cycleFriendly);
		AddPanel(cycleHostile);
		AddPanel(cancelTarget);
		
		cycleFriendly.AddPanel(friendlyBlinker);
		cycleHostile.AddPanel(hostileBlinker);
		
		// Blinkers start hidden; SetBlink shows them for the story protocol's target controls.
		friendlyBlinker.IsRendered = false;
		hostileBlinker.IsRendered = false;

		// Also exposes the cancel handler under the CancelTarget action, not only through clicks.
		handlers.Add(Action.CancelTarget, cancelTarget.Handler);

		UpdateTargetButtonColors();
	}

	protected float DradisRange {
		// This is the inner detection radius, which is also the cutoff IsInDetectorsDradisRange
		// uses.
		get { return Game.Me.Stats.DetectionInnerRadius; }
	}

	public override void Update() {
		base.Update();

		currentSwipeTime += Time.deltaTime;
		// With the 2 s interval, progress at 0.5 s is 0.25. Once the timer reaches 2 s it resets
		// to exactly 0 and drops any overshoot, so progress loops from 0 to 1 about every two
		// seconds.
		if (currentSwipeTime >= SWIPE_INTERVAL)
			currentSwipeTime = 0;

		swipeAnimation.Progress = currentSwipeTime / SWIPE_INTERVAL;
	}

	public override void Draw() {
		base.Draw();

		swipeAnimation.Draw();
	}

	protected override void LoadTextures() {
		backgroundTexture = (Texture2D)ResourceLoader.Load("GUI/Map/Dradis/background");
		swipeTexture = (Texture2D)ResourceLoader.Load("GUI/Map/Dradis/dradis_sphere");
		markerTexture = (Texture2D)ResourceLoader.Load("GUI/Map/Dradis/direction_marker");
	}
	
	/// <summary>
	/// Stores the scheme and, if the GUI manager holds a DradisManager, recolours its buttons at
	/// once; otherwise the scheme applies when the next dradis is constructed.
	/// </summary>
	public static void SetIndicatorColorMode(HudIndicatorColorSchemeMode scheme)
	{
		_indicatorColorMode = scheme;
		
		// Update the active dradis.
		DradisManager dm = Game.GUIManager.Find<DradisManager>();
		if( dm != null )
		{
			dm.UpdateTargetButtonColors();	
		}
	}
	
	private void UpdateTargetButtonColors()
	{
		var friendlyTexture = UnityEngine.Resources.Load<UnityEngine.Texture2D>("GUI/Map/Dradis/selectfriendly");
		var friendlyOverTexture = UnityEngine.Resources.Load<UnityEngine.Texture2D>("GUI/Map/Dradis/selectfriendly_over");
		var friendlyClickTexture = UnityEngine.Resources.Load<UnityEngine.Texture2D>("GUI/Map/Dradis/selectfriendly_click");
		var hostileTexture = UnityEngine.Resources.Load<UnityEngine.Texture2D>("GUI/Map/Dradis/selectenemy");
		var hostileOverTexture = UnityEngine.Resources.Load<UnityEngine.Texture2D>("GUI/Map/Dradis/selectenemy_over");
		var hostileClickTexture = UnityEngine.Resources.Load<UnityEngine.Texture2D>("GUI/Map/Dradis/selectenemy_click");

		// Combat colours, or faction colours for a Colonial player, keep friendly textures on the
		// friendly button. Any other mode or faction swaps the two texture sets.
		if (_indicatorColorMode == HudIndicatorColorSchemeMode.CombatColors 
			|| (_indicatorColorMode == HudIndicatorColorSchemeMode.FactionColors && Game.Me.Faction == Faction.Colonial))
		{
			cycleFriendly.NormalTexture = friendlyTexture;
			cycleFriendly.OverTexture = friendlyOverTexture;
			cycleFriendly.PressedTexture = friendlyClickTexture;
			cycleHostile.NormalTexture = hostileTexture;
			cycleHostile.OverTexture = hostileOverTexture;
			cycleHostile.PressedTexture = hostileClickTexture;
		}
		else
		{
			cycleFriendly.NormalTexture = hostileTexture;
			cycleFriendly.OverTexture = hostileOverTexture;
			cycleFriendly.PressedTexture = hostileClickTexture;
			cycleHostile.NormalTexture = friendlyTexture;
			cycleHostile.OverTexture = friendlyOverTexture;
			cycleHostile.PressedTexture = friendlyClickTexture;
		}
	}

	protected override float2 CalcScreenPosition(float screenWidth, float screenHeight) {
		// The default gap above the bottom edge is 45. When both the ticker and the experience bar
		// exist, the gap becomes their combined height plus 25; for example, 30 + 20 + 25 = 75.
		float offset = 45;
		//move it up if heading and experience indicator is visible
		var ticker = Game.Ticker;
		var expInd = Game.GUIManager.Find<ExperienceBar>();
		if (ticker != null && expInd != null)
			offset = ticker.SizeY + expInd.Height + 25;

		return new float2(screenWidth / 2, screenHeight - backgroundTexture.height / 2f - offset);
	}

	protected void ProcessObjects(List<Object3D> objAroundPlayer, Vector3 playerPosition) {
		// Order matters: old markers go first and coordinates are recalculated last, so each
		// refresh replaces the whole marker set.
		RemoveOldObjects();
		GenerateMapObjects(objAroundPlayer, playerPosition);
		RecalculateAbsCoords();
	}

	protected void GenerateMapObjects(List<Object3D> objects, Vector3 playerPosition) {
		foreach (Object3D object3D in objects) {
			var direction = object3D.position - playerPosition;
			direction = AccountForAlignment(direction);
			float2 rectDirection = float2.FromV3XZ(direction);
			// Negated so that objects ahead of the camera (positive z) appear above the centre,
			// because GUI y grows downward.
			rectDirection.y = -rectDirection.y;
			// Normalized times magnitude is the vector itself, divided by the range. For example,
			// 500 units ahead with range 1000 gives 0.5, times radius 66 gives 33 units from the
			// centre.
			float2 rectPosition = rectDirection.normalized*rectDirection.magnitude/DradisRange;
			rectPosition *= radius;

			// Objects without an atlas frame (negative index) get no marker.
			if (object3D.obj.WorldCard.FrameIndex < 0)
				continue;

			int index = object3D.obj.WorldCard.FrameIndex;
			// Objects flagged IsHostileCongener use a neighbouring atlas frame: the next one for
			// Colonials and the previous one otherwise.
			if (object3D.obj.IsHostileCongener)
				index += object3D.obj.Faction == Faction.Colonial ? 1 : -1;
			AtlasEntry entry = atlasCache.GetCachedEntryBy(object3D.obj.WorldCard.SystemMapTexture, index);

			var targeted = object3D.obj == SpaceLevel.GetLevel().GetPlayerTarget();

			// Relies on ObjectType ordering: every value from FighterFriendly through
			// CruiserHostile is placed among the ships.
			if (object3D.type >= ObjectType.FighterFriendly && object3D.type <= ObjectType.CruiserHostile) {
				bool isPartyMember = false;
				
				if (object3D.obj.PlayerRelation == Relation.Friend && object3D.obj.IsPlayer)
				{
					// The IsPlayer check guards the cast to PlayerShip; only friendly players are
					// tested for party membership.
					isPartyMember = Game.Me.Party.IsMember((object3D.obj as PlayerShip).Player);
				}
				
				ships.Add(new MapObject(mapObjectSizeRect, rectPosition, root, entry, object3D.obj, targeted, isPartyMember));
			}
			else if (object3D.type == ObjectType.Asteroid || object3D.type == ObjectType.Debris || object3D.type == ObjectType.Planetoid)
				asteroids.Add(new MapObject(mapObjectSizeRect, rectPosition, root, entry, object3D.obj, targeted, false));
			else if (object3D.type == ObjectType.MiningShip)
				ships.Add(new MapObject(mapObjectSizeRect, rectPosition, root, entry, object3D.obj, targeted, false));
			else if (object3D.type == ObjectType.JumpBeacon)
				ships.Add(new MapObject(mapObjectSizeRect, rectPosition, root, entry, object3D.obj, targeted, false));
		}
	}

	public override void RecalculateAbsCoords() {
		base.RecalculateAbsCoords();

		swipeAnimation.RecalculateAbsCoords();
	}

	public override bool Contains(float2 point) {
		// The hit area is the dradis circle around root plus the three buttons.
		if ((root.AbsPosition - point).magnitude < radius
			|| cycleFriendly.Contains(point)
			|| cycleHostile.Contains(point)
			|| cancelTarget.Contains(point))
			return true;

		return false;
	}

	public void SetBlink(StoryProtocol.ControlType toggler, bool value) {
		switch (toggler) {
			case StoryProtocol.ControlType.TargetAlly:
				friendlyBlinker.IsRendered = value;
				break;
			case StoryProtocol.ControlType.TargetEnemy:
				hostileBlinker.IsRendered = value;
				break;
		}
	}

	public Vector3 AccountForAlignment(Vector3 point)
	{
		// Multiplying a Vector3 by a Matrix4x4 converts it to a Vector4 with w = 0. Only the
		// camera's rotation and scale apply, not its position, so the result is a direction
		// relative to the camera.
		return mainCamTransform.worldToLocalMatrix * point;
	}
}
