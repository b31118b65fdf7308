/*
 * A ship owned by a player, which becomes bound to its Player when Read takes the player id from
 * the stream. Visibility changes hide the model, swap its materials to a ghost shader when hidden
 * for the default reason and later restore the saved shaders. Jump effects are queued so that they
 * play one at a time, and a death-driven hide triggers an explosion. Subscriptions use party
 * updates for party members and plain space updates plus stats for everyone else. For the local
 * player, OnRead wires the ship into the space level and GUI, and a camera card is fetched once
 * the ship card loads.
 */
using System.Collections.Generic;
using Unity5AssetHandling;
using UnityEngine;
using Object = UnityEngine.Object;
using System;

public class PlayerShip : Ship
{
	private const string IMPACT_SOUND_RESOURCE = "Sound/ImpactSoundSet";
	private const string INVISIBLE_SHADER = "Lorbeto/Smoke";

    private Player player;

	private CameraCard cameraCard;
	public bool IsVisible;
	
	public Flag HasSpawnedInSector;
	
	public PlayerShip(uint objectID) : base(objectID)
	{
		HasSpawnedInSector = new Flag();
		// IsReadyForJumpIn waits on HasSpawnedInSector, which is set the first time
		// ChangeVisibility reports the ship visible.
		IsReadyForJumpIn.Depend(HasSpawnedInSector);
		AutoSubscribe = true;
	}

	private Vector3 shipBounds;
    private Transform thrustersRoot;

	private SingleLODListener shipSkinScript;
	
	public bool SkinLoaded
	{
		get
		{
			// A substance skin takes precedence. When no skin script was found, which is always
			// the case for other players' ships, the skin counts as loaded.
			var shipSkin = shipSkinScript as ShipSkinSubstance;
			if (shipSkin != null)
				return shipSkin.Loaded;

			var oldShipSkin = shipSkinScript as ShipSkin;
			return oldShipSkin == null || oldShipSkin.Loaded;
		}
	}
	
	/// <summary>
	/// A squared threshold of 0.01 means a strafing speed above 0.1.
	/// </summary>
	public bool IsStrafing { get { return MovementController.CurrentStrafingSpeed.sqrMagnitude > 0.01f; } }
	
	private void SetPlayer(uint playerID)
    {
        player = Game.Players.GetPlayer(playerID);
        // Links the player back to this ship. The local player's stats come from Game.Me, and any
        // other player's from its Player.
        player.SetPlayerShip(this);

		if(player.IsMe)
		{
            Props = Game.Me.Stats;
		}
		else
		{
			Props = player.Stats;
		}
    }
	
	public Player Player
	{
        get { return player; }
	}
	
	public CameraCard CameraCard
	{
        get
        {
            return cameraCard;
        }
	}

    public override bool IsPlayer
    {
        get { return true;}
    }

    public override bool IsMe
    {
        get { return Player.IsMe; }
    }

    public override bool IsInMapRange
    {
        get
        {
            return base.IsInMapRange && !this.Player.IsAnchored;
        }
    }
	
    public override void Subscribe()
    {
		IsSubscribed = true;

		//map icons
		Player.Request(Player.InfoType.SpaceRequest);
		
		//exact position updates and stats
		if (Game.Me.Party.IsMember(player))
		{
			Player.Subscribe(global::Player.InfoType.SpaceSubscription | global::Player.InfoType.PartyMemberSubscription);
		}
		else
		{
			Player.Subscribe(global::Player.InfoType.SpaceSubscription);
			SubscribeProtocol.GetProtocol().SubscribeStats(Player.ServerID);
		}
    }

    public override void UnSubscribe()
    {
        IsSubscribed = false;

        if (Game.Me.Party.IsMember(player))
        {
            Player.Unsubscribe(global::Player.InfoType.SpaceSubscription | global::Player.InfoType.PartyMemberSubscription);
        }
        else
        {
            SubscribeProtocol.GetProtocol().UnsubscribeStats(Player.ServerID);
            Player.Unsubscribe(global::Player.InfoType.SpaceSubscription);
        }
    }

    public void ChangeVisibility(bool isVisible, ChangeVisibilityReason reason)
	{
		// Trace for hidden with the Default reason: the model is hidden, then ApplyGhostShader
		// reactivates it with ghost materials. Any other reason, or becoming visible, restores the
		// shaders. A Jump reason also queues an effect that sets the model's visibility when the
		// effect ends.
		IsVisible = isVisible;

		bool isDefaultReason = (reason == ChangeVisibilityReason.Default);

		SetModelVisibility(isVisible);
		if(isDefaultReason && !isVisible)
		{
			ApplyGhostShader();
		}
		else
		{
			RemoveGhostShader();
		}

		if(reason == ChangeVisibilityReason.Jump)
		{
			if(isVisible)
			{
				QueueJump(new JumpEffectData(JumpType.JumpIn, () => SetModelVisibility(true)));
			}
			else
			{
				QueueJump(new JumpEffectData(JumpType.JumpOut, () => SetModelVisibility(false)));
			}
		}
		else if(reason == ChangeVisibilityReason.Death && !isVisible)
		{
			Ship.ShipExplosion(this);
		}
		
		// The countdown appears only for the own ship, for a default-reason hide, while not
		// anchored and outside story sectors. Becoming visible for any reason stops a running
		// countdown.
		bool visibilityWarningRequired = IsMe && isDefaultReason && !Game.Me.Anchored && !SpaceLevel.GetLevel().IsStory;
			//don't show the warning in story sectors!
		if(!isVisible && visibilityWarningRequired)
		{
			GuiInvisibilityCountdown.Show();
		}
		else if(isVisible)
		{
			var found = Game.GUIManager.Find<GuiInvisibilityCountdown>();
			if(found != null)
			{
				found.Stop();
			}
		}
		
		if(isVisible)
		{
			// Nothing here ever clears this flag again.
			HasSpawnedInSector.Set();
		}
		
		FacadeFactory.GetInstance().SendMessage(Message.PlayerShipSpawnStateChanged, new Tuple<PlayerShip, bool>(this, isVisible));
	}
	
	private void QueueJump(JumpEffectData jumpEffect)
	{
		jumpEffectQueue.Enqueue(jumpEffect);
		ProcessJumpEffects();
	}
	
	private bool jumpEffectInProgress = false;
	private readonly Queue<JumpEffectData> jumpEffectQueue = new Queue<JumpEffectData>();
	
	/// <summary>
	/// Only one effect runs at a time; the next one is started by OnJumpEffectFinished. For
	/// example, a jump-out followed quickly by a jump-in plays the jump-in only after the
	/// jump-out's callback.
	/// </summary>
	private void ProcessJumpEffects()
	{
		if(jumpEffectInProgress)
		{
			return;
		}
		
		if(jumpEffectQueue.Count == 0)
		{
			return;
		}
		
		var nextJump = jumpEffectQueue.Dequeue();
		jumpEffectInProgress = true;
		
		switch(nextJump.JumpType)
		{
			case JumpType.JumpIn:
				PlayJumpInEffect(() => OnJumpEffectFinished(nextJump));
				break;
			case JumpType.JumpOut:
				PlayJumpOutEffect(() => OnJumpEffectFinished(nextJump));
				break;
		}
	}
	
	private void OnJumpEffectFinished(JumpEffectData jumpEffectData)
	{
		// The effect's own completion action runs before the in-progress flag is cleared, so the
		// next queued effect starts after it.
		if(jumpEffectData.OnJumpCompleted != null)
		{
			jumpEffectData.OnJumpCompleted();
		}
		jumpEffectInProgress = false;
		ProcessJumpEffects();
	}

	/// <summary>
	/// Keyed by the material objects returned from renderer.materials, which RemoveGhostShader
	/// looks up again.
	/// </summary>
	private readonly Dictionary<Material, Shader> savedShaders = new Dictionary<Material, Shader>();
	private bool usingGhostShader = false;

	private void ApplyGhostShader()
	{
		// Nothing is ghosted for ships created for a non-default cause, at quality below Low, or
		// while the player is anchored.
		if(CreatingCause != CreatingCause.Default)
		{
			return;
		}

		if(Game.GraphicsQuality < GraphicsQuality.Low)
		{
			return;
		}
		
		if(Player.IsAnchored)
		{
			return;
		}
		
		bool alreadyGhosted = usingGhostShader;
		usingGhostShader = true;

		Model.SetActive(true);
		// A repeat call keeps the model active but does not save the shaders again; saving them
		// again would record the ghost shader as the original.
		if(alreadyGhosted)
		{
			return;
		}

		savedShaders.Clear();

		var renderers = Model.GetComponentsInChildren<MeshRenderer>();
		foreach(var renderer in renderers)
		{
			foreach(var m in renderer.materials)
			{
				savedShaders.Add(m, m.shader);
				m.shader = Shader.Find(INVISIBLE_SHADER);
			}
		}
	}

	private void RemoveGhostShader()
	{
		if(!usingGhostShader)
		{
			return;
		}
		usingGhostShader = false;

		// Materials with no saved shader keep the shader they have.
		if(savedShaders.Count == 0)
		{
			return;
		}
		
		var renderers = Model.GetComponentsInChildren<MeshRenderer>();
	
		foreach(var renderer in renderers)
		{
			foreach(var m in renderer.materials)
			{
				Shader originalShader;
				savedShaders.TryGetValue(m, out originalShader);
				if(originalShader != null)
				{
					m.shader = originalShader;
				}
			}
		}
		savedShaders.Clear();
	}
	
	public override string Name
    {
        get {
			// Inside a tournament every player ship shows a generic enemy name instead of the
			// tagged player name.
			if (Game.Me.IsInsideTournament)
				return Gui.BsgoLocalization.Get("bgo.common.enemy");

			return player.GetTaggedName(player.Name); 
		}
    }

    public override byte Level
    {
        get { return player.Level; }
    }
	
	public override bool SpawnedInSector
	{
		get { return HasSpawnedInSector; }
	}
	
	public Vector3 ShipBounds
	{
		get { return shipBounds; }
	}
	
    protected override void SetModel(GameObject prototype)
    {
        base.SetModel(prototype);
        if (Model == null) return;
		if(IsMe)
		{
			shipSkinScript = Model.GetComponentInChildren<ShipSkinSubstance>();
			if (shipSkinScript == null) shipSkinScript = Model.GetComponentInChildren<ShipSkin>();
		}

        // The model is hidden while anchored. It is also hidden before the first spawn when the
        // ship was created by a jump-in or quality is below Low. Otherwise it is shown.
        if (player.IsAnchored || (!HasSpawnedInSector && (CreatingCause == CreatingCause.JumpIn || Game.GraphicsQuality < GraphicsQuality.Low)))
        {
            Model.SetActive(false);
        }
        else
        {
            Model.SetActive(true);
        }
    }

    public override void Read(BgoProtocolReader r)
    {
        base.Read(r);
		
		uint playerId = r.ReadUInt32();
        SetPlayer(playerId);

        // Roles are OR-ed in, so this adds to the player's existing roles and never removes any.
        player.Roles |= (BgoAdminRoles) r.ReadUInt32();

		bool isHiddenByDefault = r.ReadBoolean();

		// A true flag runs ChangeVisibility(true, Default), which sets HasSpawnedInSector and
		// removes any ghost shader.
		if (isHiddenByDefault)
		{
			ChangeVisibility(true, ChangeVisibilityReason.Default);
		}

        // Only other players' ships subscribe here.
        if (!IsMe)
		{
			Subscribe();
        }

		// A cube whose edge is twice the card radius; for example, a radius of 12 gives (24, 24,
		// 24).
		shipBounds = new Vector3(WorldCard.Radius*2, WorldCard.Radius*2, WorldCard.Radius*2);
    }

    public override void OnRead()
    {
        base.OnRead();

        if (IsMe)
        {
			// The own ship is registered as both the player ship and the actual player ship, and
			// then controls are enabled.
			SpaceLevel.GetLevel().SetPlayerShip(this);
			SpaceLevel.GetLevel().SetActualPlayerShip(this);
			SpaceLevel.GetLevel().ShipControls.Enabled = true;
			GUISlotManager theSlot2 = Game.GUIManager.Find<GUISlotManager>();
			if (theSlot2 != null)
			{
                theSlot2.player.SetName(this.player.GetTaggedName(Game.Me.Name));
			}
            player.Name = Game.Me.Name;
			
			FacadeFactory.GetInstance().SendMessage(Message.MyShipCreated);
        }

		ShipCardLight.IsLoaded.AddHandler(() =>
		{
			// The camera card is fetched for the own ship or for carriers, but only the own ship
			// hands it to the space camera.
			if(IsMe || ShipCardLight.ShipRoleDeprecated == ShipRoleDeprecated.Carrier)
			{
				cameraCard = (CameraCard) Game.Catalogue.FetchCard(objectGUID, CardView.Camera);
				cameraCard.IsLoaded.AddHandler(() =>
				{
					if(IsMe)
					{
						SpaceLevel.GetLevel().SpaceCamera.SetCameraCard(cameraCard);
					}
				});
			}
		});
	}

	protected override IMovementController CreateMovementController()
	{
		MovementCard playerMovementCard = (MovementCard)Game.Catalogue.FetchCard(WorldCard.CardGUID, CardView.Movement);
		return new PlayerManeuverController(this, playerMovementCard);
	}

    public override void InitModelScripts()
    {
		if (IsMe)
		{
			AddModelScript<FiringArc>();

            // The firing arc and impact sounds are added only for the own ship, before the base
            // scripts.
            ImpactSoundPlayer impactSoundPlayer = AddModelScript<ImpactSoundPlayer>();
			impactSoundPlayer.Limit = 1000f;
			impactSoundPlayer.SoundSetResource = IMPACT_SOUND_RESOURCE;
			impactSoundPlayer.AudioPoolCapacity = 3;
        }

		base.InitModelScripts();
    }

    public override string ToString()
	{
		return string.Format("{0}, IsVisible: {1}, Dead {2}, HasSpawnedInSector: {3}", base.ToString(), IsVisible, Dead, (bool)HasSpawnedInSector);
	}

    protected override sbyte IconIndex
    {
        get
        {
            // Hostile ships of the same faction shift the base index by one: +1 for Colonial and
            // -1 for any other faction. For example, a base index of 4 on a Colonial ship gives 5.
            if(IsHostileCongener)
            {
                return (sbyte) (base.IconIndex + (Faction == Faction.Colonial ? 1 : -1));
            }
            else
            {
                return base.IconIndex;
            }
        }
    }
	
	//need to override due to player having different iconIndex ranges
    public override Sprite Icon3dMap
    {
        get 
		{
            // A negative index means no icon, so null is returned instead of indexing the player
            // icon array.
            if (IconIndex < 0)
            {
                return null;
            }
            return SystemMap3DMapIconLinker.Instance.MapObjectsPlayers[IconIndex];
        }
    }

    public override Sprite IconBrackets 
    {
        get
        {
            // Same negative-index rule as Icon3dMap, but the index goes into the bracket icon
            // array.
            if(IconIndex < 0)
            {
                return null;
            }
            return SystemMap3DMapIconLinker.Instance.MapObjectsPlayersBrackets[IconIndex];
        }
    }
}
