/*
 * Shows clickable 3D map icons on space entities for the system map, along with the local player's
 * detection circle, detection sphere and heading arrow. AddIcon and UpdateWaypointStatus register
 * icons in mapIcons, keyed by entity and parented to each entity's root, and RemoveIcon destroys
 * them. While the map is open, a timer created in TransitionToMap drives UpdateMarkerDisplay. That
 * method recomputes each icon's visibility from IsTargetInDradis, selection, asteroid grouping and
 * the type filters, then resizes and fades the detection circle. ShowIcon is the single gate for
 * every icon and keeps it hidden whenever IsRendered is false.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using Gui;

/// <summary>
/// Icons for the SystemMap3D
/// </summary>
public class SystemMap3DIconView : MonoBehaviour, ISystemMap3DView
{
    /// <summary>
    /// Owner passed to Create; its CameraView is used for double-click travel and as the reference
    /// point for asteroid grouping distances.
    /// </summary>
    private SystemMap3DManager systemMap3DManager;
    private Timer iconTimer;

    /// <summary>
    /// Prefab loaded once in Initialize and cloned by Create3DMapIcon for every icon.
    /// </summary>
    private GameObject iconProtoType = null;

    /// <summary>
    /// Holds at most one icon per entity, since AddIcon rejects a second one. Only entities in this
    /// dictionary can be shown, selected or flagged as waypoints.
    /// </summary>
    private Dictionary<ISpaceEntity, SystemMap3DMapIcon> mapIcons;
    /// <summary>
    /// Child of the local player's icon, built in CreateMyIcons and rescaled by
    /// UpdateDradisCircleScales.
    /// </summary>
    private SystemMap3DDradisSphere dradisSphere;
    /// <summary>
    /// Flat detection circle on the local player's icon; it is replaced whenever CreateMyIcons runs
    /// again.
    /// </summary>
    private SpriteRenderer outerDradisCircle;
    private SystemMap3DPlayerArrow playerArrow;
    /// <summary>
    /// An entity type with no entry counts as unfiltered, so its icons stay visible.
    /// </summary>
    private Dictionary<SpaceEntityType, bool> filterSettings;

    private SystemMap3DHoverInfo hoverInfo;
    /// <summary>
    /// Written by the pointer enter and leave handlers of each icon, and read every frame in
    /// LateUpdate.
    /// </summary>
    private ISpaceEntity hoveredEntity;

    private bool formAsteroidGroupsSetting;
    /// <summary>
    /// Waypoint entities are kept here even when they have no icon, so that a later AddIcon can
    /// restore the waypoint flag.
    /// </summary>
    private List<ISpaceEntity> activeWaypoints;

    /// <summary>
    /// Kept so that reopening the map can cancel a deactivation that is still pending.
    /// </summary>
    private IEnumerator _deactivationCoroutine = null;

    private bool _isRendered = false;

    /// <summary>
    /// Builds the view on a new game object. Initialize runs before the caller gets the component
    /// back, so the dictionaries and hover info already exist.
    /// </summary>
    public static SystemMap3DIconView Create(SystemMap3DManager systemMap3DManager)
    {
        var go = new GameObject("SystemMap3DSectorView");
        SystemMap3DIconView iconView = go.AddComponent<SystemMap3DIconView>();
        iconView.Initialize(systemMap3DManager);
        return iconView;
    }

    private void Initialize(SystemMap3DManager systemMap3DManager)
    {
        this.systemMap3DManager = systemMap3DManager;

        iconProtoType = Resources.Load<GameObject>(Paths.Ui.Prefabs + "/SystemMap3D/SystemMap3DMapIcon");

        // The hover info lives on the 2D system map canvas rather than under this object, and
        // starts hidden.
        hoverInfo = UguiTools.CreateChild<SystemMap3DHoverInfo>("SystemMap3D/SystemMap3DHoverInfo", UguiTools.GetCanvas(BsgoCanvas.SystemMapCanvas2D).transform);
        hoverInfo.Show(false);

        mapIcons = new Dictionary<ISpaceEntity, SystemMap3DMapIcon>();
        filterSettings = new Dictionary<SpaceEntityType, bool>();
        activeWaypoints = new List<ISpaceEntity>();
    }

    /// <summary>
    /// Runs after the frame's camera movement, so icons face the camera's final rotation for this
    /// frame.
    /// </summary>
    private void LateUpdate()
    {
        // No level or camera switcher means there is no camera to orient icons to, so the frame is
        // skipped.
        if (SpaceLevel.GetLevel() == null || SpaceLevel.GetLevel().cameraSwitcher == null)
        {
            return;
        }

        Camera view = SpaceLevel.GetLevel().cameraSwitcher.GetActiveCamera();
        Quaternion rotation = view.transform.rotation;

        foreach (SystemMap3DMapIcon mapIcon in mapIcons.Values)
        {
            mapIcon.UpdateOrientationAndSize(rotation);
        }

        // The hover panel is moved to the entity's screen point each frame, so it follows the
        // entity while the camera moves.
        hoverInfo.Show(hoveredEntity != null);
        if (hoveredEntity != null)
        {
            Vector2 hoverInfoPosition = view.WorldToScreenPoint(hoveredEntity.Position);
            hoverInfo.transform.position = hoverInfoPosition;
            hoverInfo.SetEntity(hoveredEntity);
        }
    }

    /// <summary>
    /// Cancels any pending delayed hide first, so a quick close-and-reopen cannot switch the view
    /// off after it has been reopened.
    /// </summary>
    public void TransitionToMap(SystemMap3D.TransitionMode transitionMode)
    {
        StopDelayedDeactivation();
        iconTimer = Timer.CreateTimer("MapMarkerUpdater", 0.01f, 0.1f, UpdateMarkerDisplay);
        playerArrow.Show(transitionMode);
        // Setting IsRendered activates the object and immediately reruns the visibility pass,
        // before the timer's first tick.
        IsRendered = true;
    }

    /// <summary>
    /// Icons are hidden at once, while the object itself stays active until the delay ends, so the
    /// arrow's Hide transition can play. The marker timer is destroyed so that no updates run while
    /// in game.
    /// </summary>
    public void TransitionToGame(SystemMap3D.TransitionMode transitionMode)
    {
        playerArrow.Hide(transitionMode);

        // An instant transition still goes through the coroutine, but with no wait before it.
        float delay = transitionMode == SystemMap3D.TransitionMode.Instant ? 0f : 1f;
        StartDelayedDeactivation(delay);
        HideIcons();
        hoverInfo.HandleTransitionToGame();

        if (iconTimer != null)
        {
            Destroy(iconTimer.gameObject);
        }
    }

    public void OnTransitionToGameFinished()
    {

    }

    private void StartDelayedDeactivation(float delay)
    {
        // Unity cannot start a coroutine on an inactive object. An inactive object is also not
        // rendered, so there is nothing to hide later.
        if (gameObject.activeInHierarchy)
        {
            _deactivationCoroutine = DelayedDeactivationRoutine(delay);
            StartCoroutine(_deactivationCoroutine);
        }
    }

    private void StopDelayedDeactivation()
    {
        if (gameObject.activeInHierarchy && _deactivationCoroutine != null)
        {
            StopCoroutine(_deactivationCoroutine);
        }
    }

    /// <summary>
    /// After the delay, clearing IsRendered deactivates this object, which ends the coroutine along
    /// with it.
    /// </summary>
    private IEnumerator DelayedDeactivationRoutine(float delay)
    {
        yield return new WaitForSeconds(delay);

        IsRendered = false;
    }

    public void ApplySetting(UserSetting setting, object data)
    {
        switch (setting)
        {
            // One asteroid setting controls both single asteroids and asteroid groups.
            case UserSetting.SystemMap3DShowAsteroids:
                SetFilter(SpaceEntityType.Asteroid, (bool)data);
                SetFilter(SpaceEntityType.AsteroidGroup, (bool)data);
                break;
            case UserSetting.SystemMap3DShowDynamicMissions:
                SetFilter(SpaceEntityType.SectorEvent, (bool)data);
                break;
            case UserSetting.SystemMap3DFormAsteroidGroups:
                // This is only stored here. It takes effect the next time UpdateIconVisibilities
                // runs.
                formAsteroidGroupsSetting = (bool)data;
                break;
            default:
                break;
        }
    }

    private void SetFilter(SpaceEntityType objectType, bool isVisible)
    {
        if (!filterSettings.ContainsKey(objectType))
        {
            filterSettings.Add(objectType, isVisible);
        }
        else
        {
            filterSettings[objectType] = isVisible;
        }
    }

    /// <summary>
    /// Returns true only for a type whose filter exists and is set to false.
    /// </summary>
    private bool IconIsFiltered(SpaceEntityType objectType)
    {
        if (!filterSettings.ContainsKey(objectType))
        {
            return false;
        }

        return !filterSettings[objectType];
    }

    public void Destroy()
    {
        Destroy(gameObject);
    }

    public bool IsRendered
    {
        get
        {
            return _isRendered;
        }

        // _isRendered is assigned before UpdateIconVisibilities runs, because ShowIcon ANDs every
        // request with IsRendered. Deactivating the game object also stops any coroutine running
        // on it.
        set
        {
            _isRendered = value;
            gameObject.SetActive(_isRendered);
            UpdateIconVisibilities();
            hoverInfo.Show(_isRendered);
        }
    }

    public bool MouseIsHoveringEntity
    {
        get
        {
            return hoveredEntity != null;
        }
    }

    public SystemMap3DHoverInfo HoverInfo
    {
        get
        {
            return hoverInfo;
        }
    }

    /// <summary>
    /// Removing an entity that has no icon does nothing.
    /// </summary>
    public void RemoveIcon(ISpaceEntity target)
    {
        if (!mapIcons.ContainsKey(target))
        {
            return;
        }

        GameObject iconGameObject = mapIcons[target].gameObject;
        Destroy(iconGameObject);
        mapIcons.Remove(target);
    }

    /// <summary>
    /// Adds at most one icon per entity. An entity with no 3D map sprite gets no icon, unless it is
    /// the local player.
    /// </summary>
    public void AddIcon(ISpaceEntity target)
    {
        if (mapIcons.ContainsKey(target))
        {
            Debug.LogError("SystemMap3DIconView.AddIcon() failed. Target already existed in dictionary: " + target.Name + " Is Waypoint: " + mapIcons[target].IsWaypoint);
            return;
        }

        SystemMap3DMapIcon icon;

        switch (target.SpaceEntityType)
        {
            case SpaceEntityType.Player:
                // Party membership is set only for player ships. The cast relies on every
                // Player-type entity being a PlayerShip.
                icon = target.IsMe ? CreateMyIcons(target) : CreateStandardIcon(target);
                if (icon != null)
                {
                    icon.IsPartyMember = Game.Me.Party.Members.Contains(((PlayerShip)target).Player);
                }
                break;
            case SpaceEntityType.SectorEvent:
                icon = CreateSectorEventIcon((SectorEvent)target);
                break;
            case SpaceEntityType.AsteroidGroup:
                icon = CreateAsteroidGroupIcon((AsteroidGroup)target);
                break;
            default:
                icon = CreateStandardIcon(target);
                break;
        }

        // A sprite-less entity is left unregistered. UpdateWaypointStatus can still give it a bare
        // icon later.
        if (icon == null)
        {
            return;
        }

        icon.name = "SectorMap3DMapIcon (" + target.Name + ")";
        mapIcons.Add(target, icon);

        // Restores a waypoint flag that was set before this icon existed.
        if (activeWaypoints.Contains(target))
        {
            icon.IsWaypoint = true;
        }

        // The icon goes through the normal filter and IsRendered gate, so it stays hidden while
        // the map is closed.
        ShowIcon(target, true, true);
    }

    /// <summary>
    /// Builds the local player's icon with no sprite and replaces any earlier detection circle and
    /// arrow. The larger collider scaling gives this icon a bigger click area.
    /// </summary>
    private SystemMap3DMapIcon CreateMyIcons(ISpaceEntity player)
    {
        SystemMap3DMapIcon mapIcon = Create3DMapIcon(player);
        mapIcon.ManualColliderScaling = 3.5f;

        if (outerDradisCircle != null)
        {
            Destroy(outerDradisCircle.gameObject);
        }

        outerDradisCircle = mapIcon.AddSprite(SystemMap3DMapIconLinker.Instance.DradisCircle, 0f);
        Color outerDradisColor = ColorManager.currentColorScheme.Get(WidgetColorType.FACTION_COLOR);

        //the faction colors are too dominant;
        // desaturate them down to 75% to make it look more clean and empty
        float hue, sat, value;
        // For example, a saturation of 0.8 becomes 0.6, while hue and value are kept.
        GuiUtils.ColorToHSV(outerDradisColor, out hue, out sat, out value);
        outerDradisColor = GuiUtils.ColorFromHSV(hue, sat * 0.75f, value);

        outerDradisCircle.color = outerDradisColor;

        GameObject dradisSphereGo = (GameObject)Resources.Load(Paths.Ui.Prefabs + "/SystemMap3D/SystemMap3DSphereDradis");
        dradisSphereGo = Instantiate(dradisSphereGo);
        dradisSphereGo.transform.parent = mapIcon.transform;
        dradisSphereGo.transform.localPosition = Vector3.zero;
        dradisSphereGo.transform.localRotation = Quaternion.identity;
        // The sphere starts at zero size and gets its real size only on the first
        // UpdateDradisCircleScales tick.
        dradisSphereGo.transform.localScale = Vector3.zero;

        dradisSphere = dradisSphereGo.GetComponent<SystemMap3DDradisSphere>();

        if (playerArrow != null)
        {
            Destroy(playerArrow.gameObject);
        }

        playerArrow = CreatePlayerArrow(Game.Me.Ship.Root.transform);

        return mapIcon;
    }

    /// <summary>
    /// Adds the event's sprite plus a flat radius disc and a radius sphere, both sized from the
    /// event's Radius.
    /// </summary>
    private SystemMap3DMapIcon CreateSectorEventIcon(SectorEvent sectorEvent)
    {
        Sprite sectorEventSprite = sectorEvent.Icon3dMap;

        SystemMap3DMapIcon sectorEventIcon = Create3DMapIcon(sectorEvent);
        sectorEventIcon.AddSizeInvariantSprite(sectorEventSprite);

        Texture2D radiusTexture = Resources.Load(Paths.Ui.Images + "/SystemMap3D/dynamic_mission_range") as Texture2D;
        // A center pivot keeps the radius disc centred on the event when it is scaled.
        Sprite sectorEventRadiusSprite = Sprite.Create(radiusTexture
                                                     , new Rect(0f, 0f, radiusTexture.width, radiusTexture.height)
                                                     , new Vector2(0.5f, 0.5f));

        GameObject radiusSpriteGo = sectorEventIcon.AddSprite(sectorEventRadiusSprite, 0f).gameObject;
        radiusSpriteGo.GetComponent<SpriteRenderer>().color = ColorManager.currentColorScheme.Get(WidgetColorType.TEXT_SPECIAL);

        GameObject radiusSphere = (GameObject)Resources.Load(Paths.Ui.Prefabs + "/SystemMap3D/SystemMap3DSphereSectorEvent");
        radiusSphere = Instantiate(radiusSphere);
        radiusSphere.transform.parent = sectorEventIcon.transform;
        radiusSphere.transform.localPosition = Vector3.zero;
        radiusSphere.transform.localScale = Vector3.zero;

        // Both radius markers are resized only when the event reports a state update; until then
        // they stay at zero scale.
        sectorEvent.OnStateUpdate += delegate()
        {
            // The sprite's native width is texture width divided by pixels per unit. For example,
            // a 512-pixel texture at 100 units per pixel unit gives 5.12 world units; a radius of
            // 1000 then gives a scale of 2000 × 100 / 512 ≈ 390.6, a diameter of 2000.
            radiusSpriteGo.transform.localScale = Vector3.one * 2 * sectorEvent.Radius * (sectorEventRadiusSprite.pixelsPerUnit / sectorEventRadiusSprite.texture.width);
            radiusSphere.transform.localScale = Vector3.one * 2 * sectorEvent.Radius;
        };

        return sectorEventIcon;
    }

    private SystemMap3DMapIcon CreateAsteroidGroupIcon(AsteroidGroup asteroidGroup)
    {
        SystemMap3DMapIcon icon = CreateStandardIcon(asteroidGroup);

        icon.ManualColliderScaling = 1.1f;

        // Plain assignment replaces the click handler that Create3DMapIcon added, so clicking a
        // group selects its representative rather than the group.
        icon.OnMouseClicked = delegate()
        {
            FacadeFactory.GetInstance().SendMessage(Message.SelectTargetRequest, asteroidGroup.Representative);
        };

        return icon;
    }

    private SystemMap3DMapIcon CreateStandardIcon(ISpaceEntity entity)
    {
        // Returning null tells AddIcon to skip this entity.
        if (entity.Icon3dMap == null)
        {
            return null;
        }

        Sprite sprite = entity.Icon3dMap;
        SystemMap3DMapIcon mapIcon = Create3DMapIcon(entity, sprite);
        return mapIcon;
    }

    private SystemMap3DMapIcon Create3DMapIcon(ISpaceEntity target, Sprite sprite = null)
    {
        GameObject icon3DMapGo = Instantiate(iconProtoType);
        // Passing false keeps the prefab's local transform, so the icon sits on the entity and
        // moves with it.
        icon3DMapGo.transform.SetParent(target.Root.transform, false);

        icon3DMapGo.transform.localPosition = Vector3.zero;
        icon3DMapGo.transform.localRotation = Quaternion.identity;

        icon3DMapGo.name = "3DMapIcon - " + target.Name;

        SystemMap3DMapIcon icon = icon3DMapGo.GetComponentInChildren<SystemMap3DMapIcon>();

        if (sprite != null)
        {
            icon.AddSizeInvariantSprite(sprite);
        }

        // Double-click travel is allowed only toward entities that IsTargetInDradis currently
        // reports as visible.
        icon.OnMouseDoubleClicked += delegate()
        {
            if (IsTargetInDradis(target))
            {
                systemMap3DManager.CameraView.TravelToObject(target);
            }
        };

        icon.OnMouseClicked += delegate()
        {
            FacadeFactory.GetInstance().SendMessage(Message.SelectTargetRequest, target);
        };

        icon.OnMouseEntered += delegate()
        {
            hoveredEntity = target;
        };

        icon.OnMouseLeft += delegate()
        {
            // Clearing only when this entity is still the hovered one means leaving an old icon
            // cannot erase a newer hover.
            if (hoveredEntity == target)
            {
                hoveredEntity = null;
            }
        };

        return icon;
    }

    /// <summary>
    /// Null entities and entities without icons are ignored. UpdateIconVisibilities keeps a
    /// selected icon visible even outside detection range.
    /// </summary>
    public void SetIconSelectState(ISpaceEntity entity, bool isSelected)
    {
        if (entity == null)
        {
            return;
        }

        if (!mapIcons.ContainsKey(entity))
        {
            return;
        }

        mapIcons[entity].IsSelected = isSelected;
    }

    /// <summary>
    /// The waypoint list is updated before the icon check, so the flag survives even if the icon is
    /// created later.
    /// </summary>
    public void UpdateWaypointStatus(ISpaceEntity entity, bool isWaypoint)
    {
        if (!isWaypoint)
        {
            activeWaypoints.Remove(entity);
        }
        else if (!activeWaypoints.Contains(entity))
        {
            activeWaypoints.Add(entity);
        }

        // An entity that has no sprite gets a bare icon only when it becomes a waypoint. An entity
        // that has a sprite but no icon yet waits for AddIcon to pick up the flag.
        if (!mapIcons.ContainsKey(entity) && entity.Icon3dMap == null)
        {
            if (!isWaypoint)
            {
                return;
            }

            SystemMap3DMapIcon icon = Create3DMapIcon(entity);
            mapIcons.Add(entity, icon);
            ShowIcon(entity, true, true);
        }

        if (mapIcons.ContainsKey(entity))
        {
            mapIcons[entity].IsWaypoint = isWaypoint;
        }
    }

    /// <summary>
    /// Timer callback that runs while the map is open.
    /// </summary>
    private void UpdateMarkerDisplay()
    {
        UpdateIconVisibilities();
        UpdateDradisCircleScales();
        UpdateDradisCircleAlpha();
    }

    private void UpdateIconVisibilities()
    {
        foreach (var kv in mapIcons)
        {
            ISpaceEntity entity = kv.Key;
            SystemMap3DMapIcon icon = kv.Value;

            // The default rule is detection range or selection. The asteroid grouping rules below
            // overwrite this for asteroids and asteroid groups.
            bool isVisible = IsTargetInDradis(entity) || icon.IsSelected;

            if (formAsteroidGroupsSetting)
            {
                if (entity.SpaceEntityType == SpaceEntityType.Asteroid)
                {
                    // The comparison uses squared distances, so 16,000,000 corresponds to 4000
                    // units. Within that distance of the group, each asteroid is shown; a group of
                    // exactly one also always shows its asteroid.
                    AsteroidGroup group = AsteroidGroupsManager.Instance.FindAsteroidGroup(entity as Asteroid);
                    Vector3 deltaVector = group.Position - systemMap3DManager.CameraView.MapCameraTransform.position;

                    float squareDistance = deltaVector.sqrMagnitude;
                    bool isCloseEnough = squareDistance < 4000 * 4000;

                    isVisible = isCloseEnough || icon.IsSelected || group.Count == 1;
                }
                else if (entity.SpaceEntityType == SpaceEntityType.AsteroidGroup)
                {

                    Vector3 deltaVector = entity.Position - systemMap3DManager.CameraView.MapCameraTransform.position;

                    float squareDistance = deltaVector.sqrMagnitude;
                    bool isCloseEnough = squareDistance < 4000 * 4000;

                    // A group icon appears only beyond 4000 units and only when it holds more than
                    // one asteroid. This mirrors the asteroid rule, so a multi-member group never
                    // shows both forms at once.
                    isVisible = !isCloseEnough && (((AsteroidGroup)entity).Count > 1);
                }
            }
            else
            {
                if (entity.SpaceEntityType == SpaceEntityType.AsteroidGroup)
                {
                    // With grouping off, group icons are always hidden and only single asteroids
                    // are shown.
                    isVisible = false;
                }
            }

            ShowIcon(entity, isVisible, true);
        }
    }

    /// <summary>
    /// When the local player's own party changes, every player icon is rechecked. Otherwise, only
    /// the given player's ship icon is updated, if it exists.
    /// </summary>
    public void UpdatePlayerPartyState(Player player)
    {
        if (player.IsMe)
        {
            foreach (var kv in mapIcons)
            {
                if (kv.Key.IsPlayer)
                {
                    kv.Value.IsPartyMember = Game.Me.Party.IsMember(((PlayerShip)kv.Key).Player);
                }
            }
        }
        else
        {
            if (player.PlayerShip == null || !mapIcons.ContainsKey(player.PlayerShip))
            {
                return;
            }

            mapIcons[player.PlayerShip].IsPartyMember = Game.Me.Party.IsMember(player);
        }
    }

    /// <summary>
    /// Checks in order: forced display, waypoint marker, always-visible types, then range. For
    /// example, an anchored friendly player returns false even when it is in map range.
    /// </summary>
    public bool IsTargetInDradis(ISpaceEntity entity)
    {
        if (entity.ForceShowOnMap)
        {
            return true;
        }

        if (entity.MarkerType == SpaceObject.MarkObjectType.Waypoint)
        {
            return true;
        }

        switch (entity.SpaceEntityType)
        {
            case SpaceEntityType.WeaponPlatform:
            case SpaceEntityType.Cruiser:
            case SpaceEntityType.Outpost:
            case SpaceEntityType.Comet:
                return true;
            case SpaceEntityType.Player:
                PlayerShip player = (PlayerShip)entity;
                return (entity.PlayerRelation == Relation.Friend || entity.IsInMapRange) && !player.Player.IsAnchored;
            case SpaceEntityType.Outlaw:
            case SpaceEntityType.Asteroid:
            case SpaceEntityType.AsteroidGroup:
            default:
                return entity.IsInMapRange;
        }
    }

    private void HideIcons()
    {
        foreach (var kv in mapIcons)
        {
            ShowIcon(kv.Key, false, true);
        }
    }

    private void ShowIcon(ISpaceEntity entity, bool show, bool considerFilter)
    {
        if (considerFilter && IconIsFiltered(entity.SpaceEntityType))
        {
            show = false;
        }

        // A closed map overrides every show request, including those from AddIcon.
        show &= IsRendered;

        if (!mapIcons.ContainsKey(entity))
        {
            Debug.LogError("ShowIcon(): Requested spaceObject has no registered icon");
            return;
        }

        mapIcons[entity].Show(show);
    }

    private SystemMap3DPlayerArrow CreatePlayerArrow(Transform shipTransform)
    {
        GameObject playerArrowPrototype = Resources.Load<GameObject>(Paths.Ui.Prefabs + "/SystemMap3D/SystemMap3DPlayerArrow");
        GameObject playerArrow = Instantiate(playerArrowPrototype);
        playerArrow.transform.SetParent(shipTransform, false);

        playerArrow.transform.localPosition = Vector3.zero;
        // The arrow is turned 180 degrees about the ship's Y axis.
        playerArrow.transform.localRotation = Quaternion.identity * Quaternion.Euler(0f, 180f, 0f);

        return playerArrow.GetComponent<SystemMap3DPlayerArrow>();
    }

    private void UpdateDradisCircleScales()
    {
        // Sizes the circle to the full detection diameter, using the same pixels-per-unit
        // correction as the sector event disc. The sphere is scaled to 0.925 of that diameter.
        outerDradisCircle.transform.localScale = Game.Me.Stats.DetectionOuterRadius * Vector3.one * 2 * (outerDradisCircle.sprite.pixelsPerUnit / outerDradisCircle.sprite.texture.width);
        dradisSphere.transform.localScale = Game.Me.Stats.DetectionOuterRadius * Vector3.one * 2 * 0.925f;
    }
    /// <summary>
    /// Fades the detection circle based on camera distance. Near is the distance at which the
    /// detection radius fills the vertical view, and far is twice that. For example, a 60° field of
    /// view and a radius of 3000 give near ≈ 2598 and far ≈ 5196, so a camera at 3900 gets alpha ≈
    /// 0.5.
    /// </summary>
    private void UpdateDradisCircleAlpha()
    {
        Camera camera = SpaceLevel.GetLevel().cameraSwitcher.GetActiveCamera();

        float vFOV = Mathf.PI / (180 / camera.fieldOfView); // convert from deg to radians
        float worldHeight = Game.Me.Stats.DetectionOuterRadius;

        float distance = worldHeight / (2 * Mathf.Tan(vFOV / 2));

        float farValue = 2 * distance;
        float nearValue = 1 * distance;

        float currentDistance = (camera.transform.position - outerDradisCircle.transform.position).magnitude;
        float clampedDistance = Mathf.Clamp(currentDistance, nearValue, farValue);
        float earlyAlpha = (clampedDistance - nearValue) / (farValue - nearValue);
        // The alpha floor of 0.2 keeps the circle faintly visible even when the camera is close.
        earlyAlpha = Mathf.Max(0.2f, earlyAlpha);

        Color outerDradisCircleColor = outerDradisCircle.color;
        outerDradisCircleColor.a = earlyAlpha;
        outerDradisCircle.color = outerDradisCircleColor;
    }
}
