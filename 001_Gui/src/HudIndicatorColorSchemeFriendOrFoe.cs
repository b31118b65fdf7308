/*
 * Colours indicator parts by friend-or-foe relation rather than faction. Most parts derive from
 * EntityColor, and every part except the text and the health bar gets an alpha of 0.6. Icons are
 * the exception and take the entity's faction colour.
 */
using UnityEngine;

/// <summary>
/// Friend-or-foe color scheme with a fixed bracket alpha.
/// </summary>
public class HudIndicatorColorSchemeFriendOrFoe : IHudIndicatorColorScheme
{
    #region Alpha of Bracket
    float alpha
    {
        get
        {
            return 0.6f;
        }
    }
    #endregion

    #region Color Helper

    /// <summary>
    /// Applies the bracket alpha to the given color.
    /// </summary>
    /// <param name="color"></param>
    /// <returns></returns>
    Color AddAlpha(Color color)
    {
        color.a = alpha;
        return color;
    }

    /// <summary>
    /// Null entities return neutral, sector events always get their own colour, and otherwise the
    /// relation picks neutral, enemy or friendly colours.
    /// </summary>
    Color EntityColor(ISpaceEntity entity)
    {
        Color color = TargetColors.neutralColor;

        if (entity == null)
        {
            return color;
        }

        if (entity.SpaceEntityType == SpaceEntityType.SectorEvent)
        {
            return TargetColors.sectorEventColor;
        }

        if (entity.PlayerRelation == Relation.Neutral) color = TargetColors.neutralColor;
        if (entity.PlayerRelation == Relation.Enemy) color = TargetColors.enemyColorFoF;
        if (entity.PlayerRelation == Relation.Friend) color = TargetColors.friendlyColor;

        // Party members are shown in the party color of the own faction.
        if (entity is PlayerShip && Game.Me.Party.Members.Contains((entity as PlayerShip).Player))
        {
            color = Game.Me.Faction == Faction.Colonial ? TargetColors.colonialPartyColor :
                                                        TargetColors.cylonPartyColor;
        }
        return color;
    }

    #endregion

    #region Interface

    public Color TextColor(ISpaceEntity entity)
    {
        return EntityColor(entity) ;
    }

    public Color BracketColor(ISpaceEntity entity)
    {
        return AddAlpha(EntityColor(entity));
    }


    public Color HealthBarColor(ISpaceEntity entity)
    {
        return HudIndicatorColorsShared.HealthBarColor;
    }

    public Color HealthBarOutlineColor(ISpaceEntity entity)
    {
        return AddAlpha(EntityColor(entity));
    }

    public Color SelectionColor(ISpaceEntity entity)
    {
        return AddAlpha(EntityColor(entity));
    }

    /// <summary>
    /// Icons ignore relation and party and use only the faction colour.
    /// </summary>
    public Color IconColor(ISpaceEntity entity)
    {
        return AddAlpha(TargetColors.GetFactionColor(entity.Faction));
    }

    #endregion
}
