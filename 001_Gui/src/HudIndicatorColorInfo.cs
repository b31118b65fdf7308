/*
 * Works out the colour of a target's indicator from the local player's faction, party and guild,
 * and from the target's relation and faction. Two variants exist: one reads the legacy bracket
 * palette and one reads the faction-mode palette. The party and guild colours are chosen once,
 * when the class is first initialized, from the local player's faction.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

/// <summary>
/// Provide access to color coding for various purposes.
/// </summary>
public static class HudIndicatorColorInfo
{
    #region Color Information (Split brackets)

    /// <summary>
    /// The party color.
    /// </summary>
    static readonly Color partyColorLegacy = Game.Me.Faction == Faction.Colonial ? TargetColorsLegacyBrackets.colonialPartyColor :
                                                                 TargetColorsLegacyBrackets.cylonPartyColor;

    /// <summary>
    /// The guild color.
    /// </summary>
    static readonly Color guildColorLegacy = Game.Me.Faction == Faction.Colonial ? TargetColorsLegacyBrackets.colonialGuildColor :
                                                                 TargetColorsLegacyBrackets.cylonGuildColor;

    /// <summary>
    /// A null target stays neutral. A friendly player gets its faction colour, a party member is
    /// recoloured with the party colour, and otherwise a fellow guild member gets the guild colour.
    /// Party membership is checked before guild, so a party member who is also in the guild shows
    /// the party colour.
    /// </summary>
    public static Color GetTargetColor4LegacyBracket(ISpaceEntity target)
    {
        Color color = TargetColorsLegacyBrackets.neutralColor;

        if (target != null)
        {
            if (target.IsPlayer && target.PlayerRelation == Relation.Friend)
            {
                color = (target.Faction == Faction.Cylon ?
                            TargetColorsLegacyBrackets.cylonColor :
                            TargetColorsLegacyBrackets.colonialColor);
                // Highlight Guild players in their guild color if they are not in the party
                PlayerShip player = target as PlayerShip;
                if (player != null && player.Player != null)
                {
                    if (Game.Me.Party.Members.Contains(player.Player))
                    {
                        color = partyColorLegacy;
                    }
                    else if (player.Player.HasGuild && Game.Me.Guild.ServerID == player.Player.guildId)
                    {
                        color = guildColorLegacy;
                    }
                }
            }
            else
            {
                // Non-friendly or non-player targets are coloured by faction. A hostile congener
                // takes the opposite faction's colour, so a hostile Cylon is drawn in the Colonial
                // colour.
                switch (target.Faction)
                {
                    case Faction.Cylon:
                        {
                            color = target.IsHostileCongener ?
                                        TargetColorsLegacyBrackets.colonialColor :
                                        TargetColorsLegacyBrackets.cylonColor;
                        }
                        break;
                    case Faction.Colonial:
                        {
                            color = target.IsHostileCongener ?
                                        TargetColorsLegacyBrackets.cylonColor :
                                        TargetColorsLegacyBrackets.colonialColor;
                        }
                        break;
                    case Faction.Ancient:
                        {
                            color = TargetColorsLegacyBrackets.ancientColor;
                        }
                        break;
                    default:
                        {
                            color = TargetColorsLegacyBrackets.neutralColor;
                        }
                        break;
                }
            }
        }
        return color;
    }
    #endregion

    #region Color Information (FactionColors)

    /// <summary>
    /// This follows the legacy rules, with two checks that return early: sector events always get
    /// their own colour, and in a tournament level every Cylon or Colonial target gets the foe
    /// colour, whatever its relation.
    /// </summary>
    public static Color GetTargetColor4FactionMode(ISpaceEntity target)
    {
        Color color = TargetColors.neutralColor;

        if (target != null)
        {
            if (target.SpaceEntityType == SpaceEntityType.SectorEvent)
            {
                return TargetColors.sectorEventColor;
            }

            // In a tournament your own faction is not always FoF.
            if(SpaceLevel.GetLevel() != null)
                if (target.Faction == Faction.Cylon || target.Faction == Faction.Colonial)
                    if (SpaceLevel.GetLevel().IsTournament)
                        return TargetColors.enemyColorFoF;

            // The faction colours come from the faction palette, while the party and guild
            // overrides still use the legacy fields defined above.
            if (target.IsPlayer && target.PlayerRelation == Relation.Friend)
            {
                color = (target.Faction == Faction.Cylon ?
                            TargetColors.cylonColor :
                            TargetColors.colonialColor);
                // Highlight Guild players in their guild color if they are not in the party
                PlayerShip player = target as PlayerShip;
                if (player != null && player.Player != null)
                {
                    if (Game.Me.Party.Members.Contains(player.Player))
                    {
                        color = partyColorLegacy;
                    }
                    else if (player.Player.HasGuild && Game.Me.Guild.ServerID == player.Player.guildId)
                    {
                        color = guildColorLegacy;
                    }
                }
            }
            else
            {
                // For example, a Colonial target that is a hostile congener is shown in the Cylon
                // colour; Ancient targets and all other factions have fixed colours.
                switch (target.Faction)
                {
                    case Faction.Cylon:
                        {
                            color = target.IsHostileCongener ?
                                        TargetColors.colonialColor :
                                        TargetColors.cylonColor;
                        }
                        break;
                    case Faction.Colonial:
                        {
                            color = target.IsHostileCongener ?
                                        TargetColors.cylonColor :
                                        TargetColors.colonialColor;
                        }
                        break;
                    case Faction.Ancient:
                        {
                            color = TargetColors.ancientColor;
                        }
                        break;
                    default:
                        {
                            color = TargetColors.neutralColor;
                        }
                        break;
                }
            }
        }
        return color;
    }
    #endregion
}
