/*
 * Shows the hovered entity's name, its distance from the player's ship, and hull and power bars,
 * all refreshed every frame in Update while an entity is set. SetEntity swaps the entity and moves
 * the server subscription from the old one to the new one, so that stats arrive while hovering.
 * The selected target, the player's own ship and auto-subscribed objects are never subscribed or
 * unsubscribed here, which leaves their subscriptions to other code. HandleTransitionToGame drops
 * the subscription and clears the entity.
 */
using UnityEngine;

/// <summary>
/// Displays information about entities in the system when hovering over it.
/// Information is the same as in the tactical space map: entity name, hp bar, capacitor bar.
/// Also, entities which are hovered get subscribed to.
/// </summary>
public class SystemMap3DHoverInfo : MonoBehaviour
{
    [SerializeField] private TMPro.TextMeshProUGUI upperLabel;      // entityName and playerName
    [SerializeField] private TMPro.TextMeshProUGUI distanceLabel;
    [SerializeField] private SystemMap3DHoverInfoStatusBar hpBar;
    [SerializeField] private SystemMap3DHoverInfoStatusBar energyBar;

    private ISpaceEntity entity;
    private ISpaceEntity selectedTarget;

    public void Show(bool show)
    {
        // Bars are reset only when hiding a view that is currently active, so the next entity does
        // not briefly show stale values.
        bool shouldReset = !show && gameObject.activeSelf;
        if (shouldReset)
        {
            ResetBars();
        }

        gameObject.SetActive(show);
    }

    public void SetEntity(ISpaceEntity newEntity)
    {
        // Re-hovering the same entity keeps its subscription as it is.
        if (ReferenceEquals(entity, newEntity))
        {
            return;
        }

        // The old entity is released before the new one is subscribed; on the first call entity is
        // null, which UnsubscribeFrom ignores.
        UnsubscribeFrom(entity);
        SubscribeTo(newEntity);

        entity = newEntity;

        ResetBars();
        // Calling Update directly fills the labels at once instead of waiting for the next frame.
        Update();
    }

    /// <summary>
    /// The stored target is excluded from subscribe and unsubscribe, so hovering over it and away
    /// again does not cancel its subscription.
    /// </summary>
    public void SetSelectedTarget(ISpaceEntity selectedTarget)
    {
        this.selectedTarget = selectedTarget;
    }

    public void HandleTransitionToGame()
    {
        UnsubscribeFrom(entity);
        entity = null;
    }

    private void SubscribeTo(ISpaceEntity spaceEntity)
    {
        if (spaceEntity.TargetType != TargetType.SpaceObject)
        {
            return;
        }

        if (ReferenceEquals(spaceEntity, selectedTarget))
        {
            return;
        }

        SpaceObject spaceObject = (SpaceObject)spaceEntity;
        // The same condition appears in UnsubscribeFrom, so every Subscribe made here is matched
        // by an UnSubscribe.
        if (!spaceObject.IsMe && !spaceObject.AutoSubscribe)
        {
            ((SpaceObject)spaceEntity).Subscribe();
        }
    }

    private void UnsubscribeFrom(ISpaceEntity spaceEntity)
    {
        if (spaceEntity == null || ReferenceEquals(spaceEntity, selectedTarget))
        {
            return;
        }

        if (spaceEntity.TargetType != TargetType.SpaceObject)
        {
            return;
        }

        SpaceObject spaceObject = (SpaceObject)spaceEntity;
        if (!spaceObject.IsMe && !spaceObject.AutoSubscribe)
        {
            ((SpaceObject)spaceEntity).UnSubscribe();
        }
    }

    private void Update()
    {
        if (entity == null)
        {
            return;
        }

        UpdateTopLabel();
        UpdateDistanceLabel();
        UpdateBars();
    }

    private void UpdateTopLabel()
    {
        // The name is wrapped in size-14 rich text; for players, a size-12 line with name and
        // level is appended.
        string labelText = "<size=14>" + Gui.Tools.ParseMessage(entity.ObjectName) + "</size>";

        switch (entity.SpaceEntityType)
        {
            case SpaceEntityType.Player:
                // In a tournament level the player line is left out, showing only the ship name.
                if (SpaceLevel.GetLevel() != null && SpaceLevel.GetLevel().IsTournament)
                {
                    break;
                }
                PlayerShip player = (PlayerShip)entity;
                labelText += "\n<size=12>" + player.Player.Name + ", Level " + player.Player.Level + "</size>";
                break;
            default:
                break;
        }

        // Triggers hide the name label entirely, but the text is still assigned.
        upperLabel.gameObject.SetActive(entity.SpaceEntityType != SpaceEntityType.Trigger);
        upperLabel.text = labelText;
    }

    private void UpdateDistanceLabel()
    {
        if (Game.Me.Ship == null)
        {
            return;
        }
        float distance = (Game.Me.Ship.Position - entity.Position).magnitude;
        // The cast truncates, so 1234.9 units displays as "1234m".
        distanceLabel.text = (int)distance + "m";
    }

    private void UpdateBars()
    {
        bool isSpaceObject = entity.TargetType == TargetType.SpaceObject;
        // Bar visibility is decided before the early returns, so non-space-objects always have
        // both bars hidden.
        hpBar.gameObject.SetActive(isSpaceObject && IsAttackable(entity));
        energyBar.gameObject.SetActive(isSpaceObject && HasEnergySystems(entity));

        if (!isSpaceObject)
        {
            return;
        }
        SpaceObject spaceObject = (SpaceObject)entity;

        // Until the first stat update arrives, the bars keep their reset "-- / --" state; the
        // player's own ship is exempt.
        if (!spaceObject.Props.FirstStatUpdateReceived && !spaceObject.IsMe)
        {
            return;
        }

        SetHpBar(spaceObject.Props.HullPoints, spaceObject.Props.MaxHullPoints);
        SetEnergyBar(spaceObject.Props.PowerPoints, spaceObject.Props.MaxPowerPoints);
    }

    /// <summary>
    /// The listed types have no power bar; every other type, including unlisted ones, is assumed to
    /// have one.
    /// </summary>
    private bool HasEnergySystems(ISpaceEntity spaceEntity)
    {
        switch (spaceEntity.SpaceEntityType)
        {
            case SpaceEntityType.SpaceLocationMarker:
            case SpaceEntityType.AsteroidGroup:
            case SpaceEntityType.SectorMap3DFocusPoint:
            case SpaceEntityType.Missile:
            case SpaceEntityType.Debris:
            case SpaceEntityType.Asteroid:
            case SpaceEntityType.CargoObject:
            case SpaceEntityType.MiningShip:
            case SpaceEntityType.Trigger:
            case SpaceEntityType.Planet:
            case SpaceEntityType.Planetoid:
            case SpaceEntityType.Mine:
            case SpaceEntityType.Volume:
            case SpaceEntityType.JumpBeacon:
            case SpaceEntityType.SectorEvent:
            case SpaceEntityType.MineField:
            case SpaceEntityType.JumpTargetTransponder:
            case SpaceEntityType.Comet:
                return false;
            default:
                return true;
        }
    }

    /// <summary>
    /// The listed types have no hull bar; asteroids, mines and missiles count as attackable even
    /// though they show no power bar.
    /// </summary>
    private bool IsAttackable(ISpaceEntity spaceEntity)
    {
        switch (spaceEntity.SpaceEntityType)
        {
            case SpaceEntityType.SpaceLocationMarker:
            case SpaceEntityType.SectorMap3DFocusPoint:
            case SpaceEntityType.Debris:
            case SpaceEntityType.Trigger:
            case SpaceEntityType.Planet:
            case SpaceEntityType.Planetoid:
            case SpaceEntityType.Volume:
            case SpaceEntityType.SectorEvent:
                return false;
            default:
                return true;
        }
    }

    private void SetHpBar(float currentHp, float maxHp)
    {
        hpBar.SetValue(currentHp, maxHp);
    }

    private void SetEnergyBar(float currentEnergy, float maxEnergy)
    {
        energyBar.SetValue(currentEnergy, maxEnergy);
    }

    private void ResetBars()
    {
        hpBar.Reset();
        energyBar.Reset();
    }
}
