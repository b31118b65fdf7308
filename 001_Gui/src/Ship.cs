/// <summary>
/// Represents a ship in space. After the base data, it reads its bindings and aspects from the
/// protocol stream and fetches its light card, making card loading wait on these parts. It decides
/// which model prefab to show, whether stats are hidden, and how jump-out, docking and death are
/// handled. When the ship is the player's own, jump-out and docking stop the sector instead of
/// removing the object from the registry; an anchor target does the same on jump-out. Jump effects
/// run through a JumpEffectNew script whose finish calls the given completion, and death uses
/// either a CustomExplosion found in the model or a generic explosion effect.
/// </summary>
public class Ship : SpaceObject
{
    private ShipCardLight shipCardLight;
    private ShipBindings bindings = null;
    private ShipAspects aspects = null;
    private CustomExplosion customExplosion = null;

    public Flag IsReadyForJumpIn = null;

    public Ship(uint objectID)
        : base(objectID)
    {
        aspects = new ShipAspects();
        IsReadyForJumpIn = new Flag();
        // Jump-in readiness waits on IsAnyResLoaded; InitModelScripts later hooks the jump effect
        // to this flag.
        IsReadyForJumpIn.Depend(IsAnyResLoaded);
        IsReadyForJumpIn.Set();
    }

    public ShipCardLight ShipCardLight { get { return shipCardLight; } }
    public bool HasAspect(ShipAspect aspect) { return aspects.ContainsAspect(aspect); }
    public ShipBindings Bindings { get { return bindings; } }

    public override string PrefabName { 
        // A skin's prefab is used only when skins are shown and the paint system's prefab differs
        // from the default one.
        get { return ShowSkin && HasModelSkinInstalled
                    ? Bindings.paintSystem.PrefabName
                    : base.PrefabName; } 
    }

    public bool HasModelSkinInstalled {
        get { return Bindings.paintSystem != null
              && (Bindings.paintSystem.PrefabName != base.PrefabName); }
    }

    protected void ReadBindings(BgoProtocolReader r)
    {
        bindings = r.ReadDesc<ShipBindings>();

        // Card loading now also waits for the sticker cards and for the bindings' own data.
        AreCardsLoaded.Depend(StaticCards.Instance.Stickers);
        AreCardsLoaded.Depend(Bindings.AreLoaded);
    }

    protected void ReadAspects(BgoProtocolReader r) { aspects = r.ReadDesc<ShipAspects>(); }

    protected void LoadCards()
    {
        shipCardLight = (ShipCardLight)Game.Catalogue.FetchCard(objectGUID, CardView.ShipLight);
        AreCardsLoaded.Depend(shipCardLight);
    }

    public override void Read(BgoProtocolReader r)
    {
        // All four steps consume the same reader, so their order must follow the layout of the
        // incoming data.
        base.Read(r);
        ReadBindings(r);
        ReadAspects(r);
        LoadCards();
    }

    public override void OnDestroyed()
    {
        Ship.ShipExplosion(this);
    }

    public override void Remove(RemovingCause removingCause)
    {
        // The assignment inside the condition also records the explosion, which makes
        // ShipExplosion skip the generic effect for this ship.
        if(Model != null && removingCause == RemovingCause.Death &&
            (customExplosion = this.Root.GetComponentInChildren<CustomExplosion>()) != null )
        {
            customExplosion.Play();

            if (Root != null)
            {
                // The model stays in place until the custom explosion's modelLifeTime has passed.
                UnityEngine.GameObject.Destroy(Root.gameObject, customExplosion.modelLifeTime);
            }

            UnSubscribe();

            if (SpaceLevel.GetLevel() != null)
            {
                SpaceLevel.GetLevel().PaintedTargets.Remove(this);
            }

            // Returning here bypasses base.Remove, so only the steps above run for this removal.
            dead = true;
            return;
        }

        base.Remove(removingCause);
    }

    public override bool HideStats
    {
        // The setter writes only the base value, so the StatsScrambler aspect keeps stats hidden
        // whatever is assigned.
        get { return base.HideStats || HasAspect(ShipAspect.StatsScrambler); }
        set { base.HideStats = value; }
    }

    public override byte Level { get { return this.OwnerCard.Level; } }

    protected override IMovementController CreateMovementController()
    {
        return new ManeuverController(this, (MovementCard)Game.Catalogue.FetchCard(WorldCard.CardGUID, CardView.Movement));
    }

    public override void JumpOut()
    {
        // Captured before the effect starts, because the completion runs later, when the effect
        // finishes.
        bool meIsJumpingOut = IsMe || ObjectID == Game.Me.AnchorTarget;

        if (meIsJumpingOut)
        {
            FacadeFactory.GetInstance().SendMessage(Message.MyJumpOutAnimStarted);
        }

        Gui.AnonymousDelegate CompleteJumpOut = () =>
        {
            if (meIsJumpingOut)
            {
                SpaceLevel.GetLevel().StopSector();
            }
            else
            {
                SpaceLevel.GetLevel().GetObjectRegistry().Remove(ObjectID, RemovingCause.JumpOut);
            }
        };

        PlayJumpOutEffect(CompleteJumpOut);
    }

    protected void PlayJumpOutEffect(Gui.AnonymousDelegate jumpCompleted)
    {
        SetModelVisibility(true);

        var jumpEffect = this.GetModelScript<JumpEffectNew>();

        if (jumpEffect != null && jumpEffect.IsJumpEffectSetUp.HasValue
            && jumpEffect.IsJumpEffectSetUp.Value == true)
        {
            jumpEffect.JumpOut();

            JumpEffectController jumpInController;
            if (jumpEffect.TryGetRunningJumpEffect(out jumpInController))
            {
                jumpInController.OnFinished += jumpCompleted;
            }
        }
        else
        {
            // Without a set-up jump effect, the completion runs at once instead of waiting for an
            // effect.
            jumpCompleted();
        }
    }

    protected void PlayJumpInEffect(Gui.AnonymousDelegate jumpCompleted)
    {
        SetModelVisibility(true);

        var jumpEffect = this.GetModelScript<JumpEffectNew>();

        if (jumpEffect != null && jumpEffect.IsJumpEffectSetUp.HasValue
            && jumpEffect.IsJumpEffectSetUp.Value == true)
        {
            jumpEffect.JumpIn();

            JumpEffectController jumpInController;
            if (jumpEffect.TryGetRunningJumpEffect(out jumpInController))
            {
                jumpInController.OnFinished += jumpCompleted;
            }
        }
        else
        {
            jumpCompleted();
        }
    }

    protected void SetModelVisibility(bool isVisible)
    {
        if (Model != null)
        {
            Model.SetActive(isVisible);
        }
    }

    public void Dock()
    {
        if (IsMe)
        {
            SpaceLevel.GetLevel().StopSector();
        }
        else
        {
            SpaceLevel.GetLevel().GetObjectRegistry().Remove(ObjectID, RemovingCause.Dock);
        }
    }

    public static void ShipExplosion(Ship ship)
    {
        // The player's anchor is dropped before the loaded check, so this happens even for a ship
        // whose model never loaded.
        if (ship.ObjectID == Game.Me.AnchorTarget)
        {
            FacadeFactory.GetInstance().SendMessage(Message.Unanchor);
        }

        if (ship.IsLoaded == false ) return;

        /// Do no spawn more than one explosion on a ship
        if (ship.customExplosion != null) return;

        ShipExplosionArgs explosionArgs = new ShipExplosionArgs();
        explosionArgs.Faction = ship.Faction;
        explosionArgs.Tier = ship.ShipCardLight.Tier;
        ExplosionEffectState explosion = new ExplosionEffectState(ship.Position, ship.Rotation, explosionArgs, ship.MovementController.CurrentSpeed);
        FXManager.Instance.PutEffect(explosion);
    }

    public override void InitModelScripts()
    {
        base.InitModelScripts();

        var jumpEffect = this.GetModelScript<JumpEffectNew>();
        if (jumpEffect == null)
        {
            jumpEffect = this.AddModelScript<JumpEffectNew>();
        }

        jumpEffect.SetupJumpEffect(this);

        // Jump-in is tied to the readiness flag only if the ship has not already played its
        // jump-in effect.
        if (!HasJumpInFxTriggered)
        {
            IsReadyForJumpIn.AddHandler(jumpEffect.JumpIn);
        }
    }
}
