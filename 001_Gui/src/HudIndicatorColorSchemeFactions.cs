/*
 * Gives indicator parts their colours from faction-mode target colours. Brackets, icons,
 * health-bar outlines and selections get the fixed alpha of 0.6, while text keeps the colour's own
 * alpha. The health bar shares one colour across schemes.
 */
using UnityEngine;

/// <summary>
/// Hud entity color palette based on faction colors.
/// </summary>
public class HudIndicatorColorSchemeFactions : IHudIndicatorColorScheme
{
    #region Alpha of Bracket
    /// <summary>
    /// AddAlpha overwrites the alpha with this value rather than multiplying it, so applying it
    /// twice still gives 0.6.
    /// </summary>
    public const float alpha = 0.6f;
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
    #endregion

    #region Interface

    public Color BracketColor(ISpaceEntity entity)
    {
        return AddAlpha(HudIndicatorColorInfo.GetTargetColor4FactionMode(entity));
    }

    public Color TextColor(ISpaceEntity entity)
    {
        return HudIndicatorColorInfo.GetTargetColor4FactionMode(entity); ;
    }

    public Color HealthBarColor(ISpaceEntity entity)
    {
        return HudIndicatorColorsShared.HealthBarColor;
    }

    public Color HealthBarOutlineColor(ISpaceEntity entity)
    {
        return AddAlpha(BracketColor(entity));
    }

    /// <summary>
    /// Selection depends only on relation: enemies get the faction-mode enemy colour and everything
    /// else is neutral.
    /// </summary>
    public Color SelectionColor(ISpaceEntity entity)
    {
        Color color = entity.PlayerRelation == Relation.Enemy ? TargetColors.enemyColorFactions : TargetColors.neutralColor;
        return AddAlpha(color);
    }

    public Color IconColor(ISpaceEntity entity)
    {
        return AddAlpha(HudIndicatorColorInfo.GetTargetColor4FactionMode(entity));
    }
    #endregion
}
