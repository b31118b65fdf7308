/*
 * Shows one firing-arc object for the ability the player has highlighted. ChangeFiringArc acts
 * only when the highlighted ability changes, and it first removes the old arc. It then finds the
 * mount point of that ability's slot on the player's ship and instantiates a prefab that
 * GetFiringArcPrefab picks from faction and ability angle. The arc is attached to the ship model
 * and scaled by the active ship's tier. Passing null only clears the arc.
 */
using UnityEngine;


public class FiringArc : ModelScript
{
    /// <summary>
    /// Compared in ChangeFiringArc so that repeated calls with the same ability leave the current
    /// arc alone.
    /// </summary>
    private ShipAbility highlightedAbility;
    private GameObject firingArc;

    public void ChangeFiringArc(ShipAbility value)
    {
        if (highlightedAbility != value)
        {
            if (firingArc != null)
            {
                Destroy(firingArc);
            }

            // Stored even when no mount point is found below, so calling again with the same
            // ability does nothing until a different value has been passed in between.
            highlightedAbility = value;

            if (highlightedAbility != null)
            {
                var fixingSpot = Game.Me.Ship.GetObjectPoint(highlightedAbility.slot.Card.ObjectPointServerHash) as FixingSpot;

                if (fixingSpot != null)
                {
                    GameObject firingArcPrefab = GetFiringArcPrefab(highlightedAbility);

                    // The pose is applied while the arc has no parent, so these local values act
                    // as world values; assigning the parent afterwards keeps that world pose.
                    firingArc = Instantiate(firingArcPrefab) as GameObject;
                    firingArc.transform.localPosition = fixingSpot.Position;
                    firingArc.transform.localRotation = fixingSpot.Rotation;
                    firingArc.transform.localScale = Vector3.one;
                    firingArc.transform.parent = Game.Me.Ship.Model.transform;
                    
                    var scaling = 1f;

                    // Tier 2 scales the arc by 5, tier 3 by 10 and tier 4 by 100; any other tier
                    // keeps scale 1.
                    switch (Game.Me.ActiveShip.Card.Tier)
                    {
                        case 2:
                            scaling = 5f;
                            break;
                        case 3:
                            scaling = 10f;
                            break;
                        case 4:
                            scaling = 100f;
                            break;
                    }

                    firingArc.transform.localScale *= scaling;
                }
            }
        }
    }

    /// <summary>
    /// Maps the ability angle to a prefab through ascending thresholds, and the first bound the
    /// angle falls below wins. For example, angle 12 fails &lt; 10 but passes &lt; 15, giving the
    /// 30 prefab; any angle of 91 or more gives the 360 prefab. Colonial and Cylon use identical
    /// thresholds with their own prefabs.
    /// </summary>
    private GameObject GetFiringArcPrefab (ShipAbility ability)
    {
        switch (Game.Me.Faction)
        {
            case Faction.Colonial:
                if (ability.Angle < 10)
                {
                    return SpaceExposer.GetInstance().ColonialFiringArc20;
                }
                else if (ability.Angle < 15)
                {
                    return SpaceExposer.GetInstance().ColonialFiringArc30;
                }
                else if (ability.Angle < 20)
                {
                    return SpaceExposer.GetInstance().ColonialFiringArc40;
                }
                else if (ability.Angle < 25)
                {
                    return SpaceExposer.GetInstance().ColonialFiringArc50;
                }
                else if (ability.Angle < 30)
                {
                    return SpaceExposer.GetInstance().ColonialFiringArc60;
                }
                else if (ability.Angle < 38)
                {
                    return SpaceExposer.GetInstance().ColonialFiringArc75;
                }
                else if (ability.Angle < 46)
                {
                    return SpaceExposer.GetInstance().ColonialFiringArc90;
                }
                else if (ability.Angle < 61)
                {
                    return SpaceExposer.GetInstance().ColonialFiringArc120;
                }
                else if (ability.Angle < 91)
                {
                    return SpaceExposer.GetInstance().ColonialFiringArc180;
                }
                else
                {
                    return SpaceExposer.GetInstance().ColonialFiringArc360;
                }

            case Faction.Cylon:
                if (ability.Angle < 10)
                {
                    return SpaceExposer.GetInstance().CylonFiringArc20;
                }
                else if (ability.Angle < 15)
                {
                    return SpaceExposer.GetInstance().CylonFiringArc30;
                }
                else if (ability.Angle < 20)
                {
                    return SpaceExposer.GetInstance().CylonFiringArc40;
                }
                else if (ability.Angle < 25)
                {
                    return SpaceExposer.GetInstance().CylonFiringArc50;
                }
                else if (ability.Angle < 30)
                {
                    return SpaceExposer.GetInstance().CylonFiringArc60;
                }
                else if (ability.Angle < 38)
                {
                    return SpaceExposer.GetInstance().CylonFiringArc75;
                }
                else if (ability.Angle < 46)
                {
                    return SpaceExposer.GetInstance().CylonFiringArc90;
                }
                else if (ability.Angle < 61)
                {
                    return SpaceExposer.GetInstance().CylonFiringArc120;
                }
                else if (ability.Angle < 91)
                {
                    return SpaceExposer.GetInstance().CylonFiringArc180;
                }
                else
                {
                    return SpaceExposer.GetInstance().CylonFiringArc360;
                }
        }

        // Reached only for factions other than Colonial and Cylon.
        return null;
    }
}
