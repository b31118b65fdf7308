/*
 * Turns a ship system's card data into localized, display-ready stat rows for the GUI.
 * GenerateDescriptions walks the card's Views in order and, for each view, picks a stat list and a
 * stat. GetObjStatValue then reads the raw number from the matching ObjectStats, and
 * GetSpecialStatValue applies per-stat display scaling. GetObjStatDescription or
 * GetValueRangeDescription add a localized name and value format. When a second card is passed,
 * rows also carry comparison text, and when slot stats are requested the ship slot's GameStats may
 * replace card values. Two static tables, filled once in the static constructor, are shared by all
 * calls: stat-to-localization-tag names and meta-stat groups.
 */
using System;
using System.Collections.Generic;

// ReSharper disable once CheckNamespace
public static class SystemsStatsGenerator
{
    /// <summary>
    /// One display row: a localized stat name, the formatted value text, and a flag that the
    /// comparison paths set when a candidate card changes the stat.
    /// </summary>
    public class StatInfoDesc
    {
        public string Name;
        public string StatFormatedValue;
        public bool Upgradeable;

        public StatInfoDesc(string name, string formatedValue, bool upgradable = false)
        {
            Name = name;
            StatFormatedValue = formatedValue;
            Upgradeable = upgradable;
        }
    }

    /// <summary>
    /// Row variant that also carries comparison text for a candidate card. GetObjStatDescription
    /// always returns this type, with an empty diff when no candidate card is given.
    /// </summary>
    public class StatInfoDescWithDiff : StatInfoDesc
    {
        /// <summary>
        /// Holds a signed difference for single stats, the candidate's full range for range stats,
        /// or the candidate's target text, depending on which builder made the row.
        /// </summary>
        public string DiffStatFormat;

        public StatInfoDescWithDiff(string name, string baseStatFormatedValue, string diffStatFormatedValue, bool upgradable = false)
            : base(name, baseStatFormatedValue, upgradable)
        {
            DiffStatFormat = diffStatFormatedValue;
        }
    }

    /// <summary>
    /// Shared sentinel instance; GenerateDescriptions strips entries by reference equality with it
    /// before returning.
    /// </summary>
    private static readonly StatInfoDesc IGNORE = new StatInfoDesc("Unknown stat", "???");
    /// <summary>
    /// Groups of stats that can be shown as one combined meta stat; read only by GetMetaStat.
    /// </summary>
    private static readonly List<MetaStat> metaStats;
    /// <summary>
    /// Maps stats to the key fragment used to build localization keys of the form
    /// bgo.statsdescription.&lt;tag&gt;.name and .valueformat. Stats without an entry fall back to
    /// their enum name.
    /// </summary>
    private static readonly Dictionary<ObjectStat, string> localizationTags;

    /// <summary>
    /// Runs once before the class is first used, so both tables are filled before any public method
    /// reads them; nothing later writes to them.
    /// </summary>
    static SystemsStatsGenerator()
    {
        localizationTags = new Dictionary<ObjectStat, string>();
        metaStats = new List<MetaStat>();

        // The only meta group: eight weapon cooldowns are summarized under MetaWeaponCooldown when
        // its Encompasses check accepts a remote multiply stat list (see the RemoteBuffMultiply
        // case).
        metaStats.Add(new MetaStat(ObjectStat.MetaWeaponCooldown, new[] {
            ObjectStat.HeavyMissileCooldown,
            ObjectStat.LightMissileCooldown,
            ObjectStat.MiningCooldown,
            ObjectStat.CannonCooldown,
            ObjectStat.MissileCooldown,
            ObjectStat.ShotgunCooldown,
            ObjectStat.KillCannonCooldown,
            ObjectStat.MachineGunCooldown
        }));

        // The list is complete at this point, so spare capacity is released.
        metaStats.TrimExcess();

        // Indexer assignment rather than Add, so assigning the same key again replaces the tag
        // instead of throwing.
        localizationTags[ObjectStat.MinRange] = "minrange";
        localizationTags[ObjectStat.MaxRange] = "maxrange";
        localizationTags[ObjectStat.OptimalRange] = "optimalrange";
        localizationTags[ObjectStat.ArmorPiercing] = "armorpiercing";
        localizationTags[ObjectStat.Duration] = "duration";
        localizationTags[ObjectStat.Cooldown] = "cooldown";
        localizationTags[ObjectStat.PowerPointCost] = "powerpointcost";
        localizationTags[ObjectStat.DamageLow] = "dmglow";
        localizationTags[ObjectStat.DamageHigh] = "dmghigh";
        localizationTags[ObjectStat.DrainLow] = "drainlow";
        localizationTags[ObjectStat.DrainHigh] = "drainhigh";
        localizationTags[ObjectStat.Accuracy] = "accuracy";
        localizationTags[ObjectStat.CriticalOffense] = "criticaloffense";
        localizationTags[ObjectStat.Angle] = "angle";
        localizationTags[ObjectStat.DamageMining] = "damagemining";
        localizationTags[ObjectStat.FlareRange] = "flarerange";
        localizationTags[ObjectStat.HullPointRestore] = "hullpointrestore";
        localizationTags[ObjectStat.PowerPointRestore] = "powerpointrestore";
        // Detection stats use tags that differ from their enum names; the tag, not the enum name,
        // has to match the localization keys.
        localizationTags[ObjectStat.DetectionInnerRadius] = "dradis_base_range";
        localizationTags[ObjectStat.DetectionOuterRadius] = "dradis_max_range";
        localizationTags[ObjectStat.DetectionVisualRadius] = "dradis_visual_range";
        localizationTags[ObjectStat.Detection] = "dradis_detecton_strength";
        localizationTags[ObjectStat.DetectionDropoffIndex] = "dradis_signature_dispersion";
        localizationTags[ObjectStat.FirewallRating] = "firewallrating";
        localizationTags[ObjectStat.PenetrationStrength] = "penetrationstrength";
        localizationTags[ObjectStat.Speed] = "speed";
        localizationTags[ObjectStat.TurnAcceleration] = "turning_acceleration";
        localizationTags[ObjectStat.TurnSpeed] = "turning_speed";
        localizationTags[ObjectStat.InertiaCompensation] = "inertia_compensation";
        localizationTags[ObjectStat.BoostSpeed] = "boostspeed";
        localizationTags[ObjectStat.Acceleration] = "acceleration";
        localizationTags[ObjectStat.FtlRange] = "ftlrange";
        localizationTags[ObjectStat.FtlCharge] = "ftlcharge";
        localizationTags[ObjectStat.FtlCost] = "ftlcost";
        localizationTags[ObjectStat.Avoidance] = "avoidance";
        localizationTags[ObjectStat.MaxPowerPoints] = "maxpowerpoints";
        localizationTags[ObjectStat.MaxHullPoints] = "maxhullpoints";
        localizationTags[ObjectStat.HullRecovery] = "hullrecovery";
        localizationTags[ObjectStat.PowerRecovery] = "powerrecovery";
        localizationTags[ObjectStat.CriticalDefense] = "criticaldefense";
        localizationTags[ObjectStat.ArmorValue] = "armorvalue";
        localizationTags[ObjectStat.AccelerationMultiplierOnBoost] = "acceleration_multiplier_on_boost";
        localizationTags[ObjectStat.PitchAcceleration] = "pitch_acceleration";
        localizationTags[ObjectStat.YawAcceleration] = "yaw_acceleration";
        localizationTags[ObjectStat.RollAcceleration] = "roll_acceleration";
        localizationTags[ObjectStat.PitchMaxSpeed] = "pitch_max_speed";
        localizationTags[ObjectStat.YawMaxSpeed] = "yaw_max_speed";
        localizationTags[ObjectStat.RollMaxSpeed] = "roll_max_speed";
        localizationTags[ObjectStat.StrafeAcceleration] = "strafe_acceleration";
        localizationTags[ObjectStat.StrafeMaxSpeed] = "strafe_max_speed";
        localizationTags[ObjectStat.MiningAngle] = "mining_angle";
        localizationTags[ObjectStat.CannonAngle] = "cannon_angle";
        localizationTags[ObjectStat.MissileAngle] = "missile_angle";
        // Inner and outer AoE radius share one tag and therefore one displayed name; the AoERadius
        // view shows the summed radius under the inner key (see GetSpecialStatValue).
        localizationTags[ObjectStat.AoeInnerRadius] = "aoe_radius";
        localizationTags[ObjectStat.AoeOuterRadius] = "aoe_radius";
        localizationTags[ObjectStat.PpCostPerSec] = "pp_per_sec";
        localizationTags[ObjectStat.MissileCooldown] = "missile_cooldown";
        localizationTags[ObjectStat.MissilePowerPointCost] = "missile_pp_cost";
        localizationTags[ObjectStat.DrainResistance] = "drain_resistance";
        localizationTags[ObjectStat.MetaWeaponPowerCost] = "meta_weapon_power_cost";
        localizationTags[ObjectStat.ToggleSystemCooldown] = "toggle_system_cooldown";
        localizationTags[ObjectStat.BoostCost] = "boost_cost";
        localizationTags[ObjectStat.MetaPropulsion] = "meta_propulsion";
        localizationTags[ObjectStat.MetaManeuverability] = "meta_maneuverability";
        localizationTags[ObjectStat.MaxHullPoints] = "max_hull_points";
        localizationTags[ObjectStat.LifeTime] = "lifetime";
        localizationTags[ObjectStat.MissileDamageLow] = "missile_damage_low";
        localizationTags[ObjectStat.MissileDamageHigh] = "missile_damage_high";
        localizationTags[ObjectStat.CannonDamageLow] = "cannon_damage_low";
        localizationTags[ObjectStat.CannonDamageHigh] = "cannon_damage_high";
        localizationTags[ObjectStat.DurabilityBonus] = "durability_bonus";
        localizationTags[ObjectStat.AvoidanceFading] = "avoidance_fading";
        localizationTags[ObjectStat.JumpTargetTransponderPowerPointCost] = "jtt_power_cost";
        localizationTags[ObjectStat.FtlCooldown] = "ftl_cooldown";
        localizationTags[ObjectStat.MetaWeaponCooldown] = "meta_weapon_cooldown";
        localizationTags[ObjectStat.MaxVitalPoints] = "max_vital_points";
        localizationTags[ObjectStat.VitalRecovery] = "vital_recovery";
        localizationTags[ObjectStat.VitalPointRestore] = "vital_point_restore";
        localizationTags[ObjectStat.DecayDamageFactor] = "decay_damage_factor";
        localizationTags[ObjectStat.DecayResistance] = "decay_resistance";
        localizationTags[ObjectStat.DecayHigh] = "decay_high";
        localizationTags[ObjectStat.DecayLow] = "decay_low";
    }

    /// <summary>
    /// Returns the tag fragment, or the enum name when the stat has no tag, so callers always get a
    /// non-null string.
    /// </summary>
    public static string GetLocalizationTag(ObjectStat stat)
    {
        return localizationTags.ContainsKey(stat) ? localizationTags[stat] : stat.ToString();
    }

    /// <summary>
    /// Selects which ObjectStats set on the card GetObjStatValue reads. RemoteBuffMultiply,
    /// Multiply and ToggleSystemMultiply are the multiplier kinds and are shown as percentages (see
    /// IsMultiplier).
    /// </summary>
    private enum StatListType
    {
        RemoteBuffMultiply, Static, Multiply, Ability, RemoteBuffAdd, ToggleSystemAdd, ToggleSystemMultiply
    }

    /// <summary>
    /// True only for systems in a weapon slot, which is the only case in which GetPrimaryStatString
    /// returns a non-null string.
    /// </summary>
    public static bool HasPrimaryStat(ShipSystem system)
    {
        ShipSlotType type = system.Card.SlotType;
        return ShipSlot.IsWeaponSlot(type);
    }

    /// <summary>
    /// Computes damage per second from the first ability's ItemBuffAdd values: the average of low
    /// and high damage divided by cooldown. Example: low 10, high 20 and cooldown 2 give
    /// (10+20)/2/2 = 7.5. With includeModifier, each figure may be replaced by the slot override
    /// through GetSlotModifiedValue. Returns null for systems that are not in a weapon slot.
    /// </summary>
    public static string GetPrimaryStatString(ShipSystem shipSystem, bool includeModifier = false)
    {
        string val = null;
        ShipSystemCard scard = shipSystem.Card;
        if (ShipSlot.IsWeaponSlot(shipSystem.Card.SlotType))
        {
            // Index 0 is read without the CheckForAbility guard used elsewhere, so weapon cards
            // must have at least one ability card here.
            ObjectStats stats = scard.AbilityCards[0].ItemBuffAdd;
            float dmgLow = includeModifier ? GetSlotModifiedValue(shipSystem, StatListType.Ability, ObjectStat.DamageLow, stats.DamageLow) : stats.DamageLow;
            float dmgHigh = includeModifier ? GetSlotModifiedValue(shipSystem, StatListType.Ability, ObjectStat.DamageHigh, stats.DamageLow) : stats.DamageHigh; //intentional, as we don't have the values in GameStats, and this is just a workaround for that at this point.
            float dmgAvg = (dmgLow + dmgHigh) / 2;
            float cldn = includeModifier ? GetSlotModifiedValue(shipSystem, StatListType.Ability, ObjectStat.Cooldown, stats.Cooldown) : stats.Cooldown;
            // Float division, so a cooldown of 0 yields infinity rather than an exception.
            float dps = dmgAvg / cldn;
            // The localized value format receives the dps as argument {0}, and the localized DPS
            // label is appended after a space.
            val = string.Format(Gui.BsgoLocalization.Get("%$bgo.statsdescription.dps.valueformat%"), dps) + " " + Gui.BsgoLocalization.Get("%$bgo.statsdescription.dps.name%");
        }
        return val;
    }

    /// <summary>
    /// Joins the rows of GenerateDescriptions, built without a comparison card, into
    /// newline-terminated lines of name, localized separator, a space and the value. Returns an
    /// empty string when no rows are produced, for example while the system is not loaded.
    /// </summary>
    public static string GenerateSimpleDescriptions(ShipSystem system)
    {
        string sep = Gui.BsgoLocalization.Get("%$bgo.common.sem%");
        string result = string.Empty;
        List<StatInfoDesc> descriptions = GenerateDescriptions(system);
        foreach (StatInfoDesc statInfo in descriptions)
        {
            result += statInfo.Name + sep + " " + statInfo.StatFormatedValue + "\n";
        }
        return result;
    }

    /// <summary>
    /// Same as the full overload with no comparison card and no slot stats, so no row carries diff
    /// text.
    /// </summary>
    public static List<StatInfoDesc> GenerateDescriptions(ShipSystem system)
    {
        return GenerateDescriptions(system, null);
    }

    /// <summary>
    /// Returns the first meta group whose Encompasses check accepts the stat list, or null when
    /// none does; the order of metaStats decides which group wins.
    /// </summary>
    private static MetaStat GetMetaStat(List<ObjectStat> statList)
    {
        foreach (MetaStat metaStat in metaStats)
        {
            if (metaStat.Encompasses(statList))
            {
                return metaStat;
            }
        }
        return null;
    }

    /// <summary>
    /// Builds rows in the order of the card's Views; a single view may add zero, one or several
    /// rows. newSystemCard, when given, fills the diff text and upgrade flags. includeSlotStats
    /// lets the slot's GameStats override the displayed values. Unhandled views produce a
    /// placeholder row showing ??? so they stay visible.
    /// </summary>
    public static List<StatInfoDesc> GenerateDescriptions(ShipSystem system, ShipSystemCard newSystemCard, bool includeSlotStats = false)
    {
        // Nothing is built until the base card data is loaded; callers get an empty list rather
        // than partial rows.
        if (!system.IsLoaded)
        {
            return new List<StatInfoDesc>();
        }
        if (newSystemCard != null && !newSystemCard.IsLoaded)
        {
            return new List<StatInfoDesc>();
        }
        List<StatInfoDesc> descriptions = new List<StatInfoDesc>();
        foreach (StatView view in system.Card.Views)
        {
            switch (view)
            {
                case StatView.RemoteBuffMultiply:
                    // The meta check runs once per view. If a meta group covers this list, one
                    // combined row is added first and its member stats are skipped in the loop
                    // below.
                    MetaStat meta = GetMetaStat(system.Card.AbilityCards[0].RemoteBuffMultiply.PropList);
                    if (meta != null)
                    {
                        StatInfoDesc metaDesc = GetObjStatDescription(system, newSystemCard, StatListType.RemoteBuffMultiply, meta.Meta, includeSlotStats);
                        descriptions.Add(metaDesc);
                    }
                    foreach (ObjectStat stat in system.Card.AbilityCards[0].RemoteBuffMultiply.PropList)
                    {
                        // Skips stats already shown through the meta row, so a covered cooldown is
                        // not listed twice.
                        if (meta != null && meta.IsPartOfMetaStat(stat)) continue;
                        StatInfoDesc statInfo = GetObjStatDescription(system, newSystemCard, StatListType.RemoteBuffMultiply, stat, includeSlotStats);
                        // The value is read again only to choose the sign. Multiplier values
                        // already arrive as percent changes: a stored 1.15 becomes 15 and shows as
                        // +15%, while 0.9 becomes -10 and keeps its own minus.
                        float value = GetObjStatValue(system.Card, StatListType.RemoteBuffMultiply, stat);
                        statInfo.StatFormatedValue = (value >= 0 ? "+" : string.Empty) + statInfo.StatFormatedValue;
                        descriptions.Add(statInfo);
                    }
                    break;
                case StatView.RemoteBuffAdd:
                    // Additive remote buffs keep their raw values, with no percent conversion.
                    foreach (ObjectStat stat in system.Card.AbilityCards[0].RemoteBuffAdd.PropList)
                    {
                        StatInfoDesc statInfo = GetObjStatDescription(system, newSystemCard, StatListType.RemoteBuffAdd, stat, includeSlotStats);
                        float value = GetObjStatValue(system.Card, StatListType.RemoteBuffAdd, stat);
                        if (value >= 0) // negative values already have the minus in front of them
                        {
                            statInfo.StatFormatedValue = "+" + statInfo.StatFormatedValue;
                        }
                        descriptions.Add(statInfo);
                    }
                    break;
                case StatView.ToggleSystemMultiply:
                    // Same sign rule as the remote multiplier case; values arrive as percent
                    // changes.
                    foreach (ObjectStat stat in system.Card.AbilityCards[0].ToggleSystemMultiply.PropList)
                    {
                        StatInfoDesc statInfo = GetObjStatDescription(system, newSystemCard, StatListType.ToggleSystemMultiply, stat, includeSlotStats);
                        float value = GetObjStatValue(system.Card, StatListType.ToggleSystemMultiply, stat);
                        statInfo.StatFormatedValue = (value >= 0 ? "+" : string.Empty) + statInfo.StatFormatedValue;
                        descriptions.Add(statInfo);
                    }
                    break;
                case StatView.ToggleSystemAdd:
                    foreach (ObjectStat stat in system.Card.AbilityCards[0].ToggleSystemAdd.PropList)
                    {
                        StatInfoDesc statInfo = GetObjStatDescription(system, newSystemCard, StatListType.ToggleSystemAdd, stat, includeSlotStats);
                        float value = GetObjStatValue(system.Card, StatListType.ToggleSystemAdd, stat);
                        if (value >= 0) // negative values already have the minus in front of them
                        {
                            statInfo.StatFormatedValue = "+" + statInfo.StatFormatedValue;
                        }
                        descriptions.Add(statInfo);
                    }
                    break;
                case StatView.StaticBuff:
                    // Passive stats are read from the card itself rather than from its first
                    // ability.
                    foreach (ObjectStat stat in system.Card.StaticBuffs.PropList)
                    {
                        StatInfoDesc statInfo = GetObjStatDescription(system, newSystemCard, StatListType.Static, stat, includeSlotStats);
                        float value = GetObjStatValue(system.Card, StatListType.Static, stat);
                        if (value >= 0) // negative values already have the minus in front of them
                        {
                            statInfo.StatFormatedValue = "+" + statInfo.StatFormatedValue;
                        }
                        descriptions.Add(statInfo);
                    }
                    break;
                case StatView.MultiplyBuff:
                    // Card-level multipliers, also shown as signed percentages.
                    foreach (ObjectStat stat in system.Card.MultiplyBuffs.PropList)
                    {
                        StatInfoDesc statInfo = GetObjStatDescription(system, newSystemCard, StatListType.Multiply, stat, includeSlotStats);
                        float value = GetObjStatValue(system.Card, StatListType.Multiply, stat);
                        statInfo.StatFormatedValue = (value >= 0 ? "+" : string.Empty) + statInfo.StatFormatedValue;
                        descriptions.Add(statInfo);
                    }
                    break;
                case StatView.ArmorPiercing:
                    descriptions.Add(GetObjStatDescription(system, newSystemCard, StatListType.Ability, ObjectStat.ArmorPiercing, includeSlotStats));
                    break;
                case StatView.OptimalRange:
                    descriptions.Add(GetObjStatDescription(system, newSystemCard, StatListType.Ability, ObjectStat.OptimalRange, includeSlotStats));
                    break;
                case StatView.Duration:
                    descriptions.Add(GetObjStatDescription(system, newSystemCard, StatListType.Ability, ObjectStat.Duration, includeSlotStats));
                    break;
                case StatView.Cooldown:
                    descriptions.Add(GetObjStatDescription(system, newSystemCard, StatListType.Ability, ObjectStat.Cooldown, includeSlotStats));
                    break;
                case StatView.BuffCost:
                    descriptions.Add(GetObjStatDescription(system, newSystemCard, StatListType.Ability, ObjectStat.PowerPointCost, includeSlotStats));
                    break;
                case StatView.Target:
                    descriptions.Add(GetTargetDescription(system, newSystemCard));
                    break;
                // Adds nothing, because the DMGHigh view adds one row covering both low and high
                // damage; this keeps the pair to a single row.
                case StatView.DMGLow:
                    break;
                case StatView.DMGHigh:
                    // Range row: both bounds are formatted into the damage value format.
                    descriptions.Add(GetValueRangeDescription(system, newSystemCard, StatListType.Ability, ObjectStat.DamageLow, ObjectStat.DamageHigh, "damage", includeSlotStats));
                    break;
                // Same pairing as damage: the MaxRange view emits the min–max row.
                case StatView.MinRange:
                    break;
                case StatView.MaxRange:
                    descriptions.Add(GetValueRangeDescription(system, newSystemCard, StatListType.Ability, ObjectStat.MinRange, ObjectStat.MaxRange, "range", includeSlotStats));
                    break;
                case StatView.Accuracy:
                    descriptions.Add(GetObjStatDescription(system, newSystemCard, StatListType.Ability, ObjectStat.Accuracy, includeSlotStats));
                    break;
                case StatView.CriticalOffense:
                    descriptions.Add(GetObjStatDescription(system, newSystemCard, StatListType.Ability, ObjectStat.CriticalOffense, includeSlotStats));
                    break;
                case StatView.Angle:
                    descriptions.Add(GetObjStatDescription(system, newSystemCard, StatListType.Ability, ObjectStat.Angle, includeSlotStats));
                    break;
                case StatView.Mining:
                    descriptions.Add(GetObjStatDescription(system, newSystemCard, StatListType.Ability, ObjectStat.DamageMining, includeSlotStats));
                    break;
                case StatView.FlareRange:
                    descriptions.Add(GetObjStatDescription(system, newSystemCard, StatListType.Ability, ObjectStat.FlareRange, includeSlotStats));
                    break;
                case StatView.RestoreBuff:
                    descriptions.Add(GetObjStatDescription(system, newSystemCard, StatListType.Ability, ObjectStat.HullPointRestore, includeSlotStats));
                    break;
                case StatView.DrainLow:
                    // The drain row appears only when high drain is positive, so systems without
                    // drain show nothing. The DrainHigh view itself adds nothing.
                    float val = GetObjStatValue(system.Card, StatListType.Ability, ObjectStat.DrainHigh);
                    if (val > 0)
                    {
                        descriptions.Add(GetValueRangeDescription(system, newSystemCard, StatListType.Ability, ObjectStat.DrainLow, ObjectStat.DrainHigh, "drain", includeSlotStats));
                    }
                    break;
                case StatView.DrainHigh:
                    break;
                case StatView.RestorePowerBuff:
                    descriptions.Add(GetObjStatDescription(system, newSystemCard, StatListType.Ability, ObjectStat.PowerPointRestore, includeSlotStats));
                    break;
                case StatView.ArmorValue:
                    descriptions.Add(GetObjStatDescription(system, newSystemCard, StatListType.Ability, ObjectStat.ArmorValue, includeSlotStats));
                    break;
                case StatView.HPRecovery:
                    descriptions.Add(GetObjStatDescription(system, newSystemCard, StatListType.Ability, ObjectStat.HullRecovery, includeSlotStats));
                    break;
                case StatView.PPRecovery:
                    descriptions.Add(GetObjStatDescription(system, newSystemCard, StatListType.Ability, ObjectStat.PowerRecovery, includeSlotStats));
                    break;
                case StatView.TurnSpeed:
                    // Delegates because a card without a positive TurnSpeed shows PitchMaxSpeed
                    // under the TurnSpeed name.
                    descriptions.Add(GetTurnSpeedStatInfoDesc(system, newSystemCard, includeSlotStats));
                    break;
                case StatView.TurnAcceleration:
                    descriptions.Add(GetObjStatDescription(system, newSystemCard, StatListType.Ability, ObjectStat.TurnAcceleration, includeSlotStats));
                    break;
                case StatView.InertiaCompensation:
                    descriptions.Add(GetObjStatDescription(system, newSystemCard, StatListType.Ability, ObjectStat.InertiaCompensation, includeSlotStats));
                    break;
                case StatView.Speed:
                    descriptions.Add(GetObjStatDescription(system, newSystemCard, StatListType.Ability, ObjectStat.Speed, includeSlotStats));
                    break;
                case StatView.AoERadius:
                    // The inner-radius key returns inner plus outer radius in GetSpecialStatValue;
                    // for example, 5 and 10 show as 15.
                    descriptions.Add(GetObjStatDescription(system, newSystemCard, StatListType.Ability, ObjectStat.AoeInnerRadius, includeSlotStats));
                    break;
                case StatView.BuffCostPerSecond:
                    descriptions.Add(GetObjStatDescription(system, newSystemCard, StatListType.Ability, ObjectStat.PpCostPerSec, includeSlotStats));
                    break;
                case StatView.HP:
                    descriptions.Add(GetObjStatDescription(system, newSystemCard, StatListType.Ability, ObjectStat.MaxHullPoints, includeSlotStats));
                    break;
                case StatView.LifeTime:
                    descriptions.Add(GetObjStatDescription(system, newSystemCard, StatListType.Ability, ObjectStat.LifeTime, includeSlotStats));
                    break;
                case StatView.RestoreVitalBuff:
                    descriptions.Add(GetObjStatDescription(system, newSystemCard, StatListType.Ability, ObjectStat.VitalPointRestore, includeSlotStats));
                    break;
                case StatView.Durability:
                    // Adds no row; GetDurabilityDescription is the builder for durability.
                    break;
                default:
                    // Unhandled views yield a ??? row named after the enum value.
                    descriptions.Add(new StatInfoDescWithDiff(view.ToString(), "???", "???"));
                    break;
            }
        }
        // Removes entries by reference equality with the IGNORE instance.
        descriptions.RemoveAll(statDesc => statDesc == IGNORE);
        return descriptions;
    }

    /// <summary>
    /// Uses TurnSpeed when the base card has a positive value for it, and otherwise PitchMaxSpeed.
    /// The check reads only the base card, so a candidate card is compared on whichever stat the
    /// base card chose.
    /// </summary>
    private static StatInfoDesc GetTurnSpeedStatInfoDesc(ShipSystem baseSystem, ShipSystemCard newSystemCard, bool showModifiedValues)
    {
        // we fake a TurnSpeed stat based on PitchMaxSpeed
        if (GetObjStatValue(baseSystem.Card, StatListType.Ability, ObjectStat.TurnSpeed) > 0)
        {
            return GetObjStatDescription(baseSystem, newSystemCard, StatListType.Ability, ObjectStat.TurnSpeed, showModifiedValues);
        }
        // we pass in ObjectStat.PitchMaxSpeed for the value, but we overwrite the name with ObjectStat.TurnSpeed
        StatInfoDesc result = GetObjStatDescription(baseSystem, newSystemCard, StatListType.Ability, ObjectStat.PitchMaxSpeed, showModifiedValues);
        // Only the name changes; the value, diff and flag stay those of PitchMaxSpeed.
        result.Name = GetObjStatName(ObjectStat.TurnSpeed);
        return result;
    }

    /// <summary>
    /// Formats one stat with its localized name, base value, optional slot-adjusted value and, when
    /// a candidate card is given, a signed difference. Example: base 100 and new 120 give a diff of
    /// 20, which is flagged upgradable because |20| &gt; 0.0001. The diff text is the prefix from
    /// TextUtility.GetValueFactor followed by the absolute difference.
    /// </summary>
    private static StatInfoDesc GetObjStatDescription(ShipSystem baseSystem, ShipSystemCard newSystemCard, StatListType listType, ObjectStat statType, bool showModifiedValues)
    {
        float value = 0;
        string formattedValue = string.Empty;
        string formattedDiffValue = string.Empty;
        bool upgradable = false;
        string name = GetObjStatName(statType);
        value = GetObjStatValue(baseSystem.Card, listType, statType);
        if (newSystemCard != null)
        {
            float newValue = GetObjStatValue(newSystemCard, listType, statType);
            float diffValue = newValue - value;
            // Any change beyond float noise counts, decreases included, so the flag marks a
            // difference rather than only an improvement.
            upgradable = Math.Abs(diffValue) > 0.0001f;
            formattedDiffValue = String.Format("{0}{1}", TextUtility.GetValueFactor(diffValue), FormatFloat(UnityEngine.Mathf.Abs(diffValue)));
        }

        // Slot overrides are never applied to remote multiplier stats; those always show the card
        // value.
        if (showModifiedValues && listType != StatListType.RemoteBuffMultiply)
        {
            formattedValue = AlignWithGameSlot(baseSystem, listType, statType, value);
        }
        else
        {
            // The format comes from localization, or is {0}% for multipliers; FormatFloat keeps at
            // most two decimals.
            formattedValue = String.Format(GetObjStatValueFormat(listType, statType), FormatFloat(value));
        }
        return new StatInfoDescWithDiff(name, formattedValue, formattedDiffValue, upgradable);
    }

    /// <summary>
    /// Shows the slot value instead of the card value only when it is nonzero and differs from the
    /// base by more than 0.01; otherwise the base value is formatted.
    /// </summary>
    private static string AlignWithGameSlot(ShipSystem baseSystem, StatListType listType, ObjectStat statType, float baseValue)
    {
        float moddedValue = GetSlotModifiedValue(baseSystem, listType, statType, baseValue);
        float moddedDiffValue = moddedValue - baseValue;

        // Choose the modified value only if they are significantlly different
        if (Math.Abs(moddedValue) > 0.01 && Math.Abs(moddedDiffValue) > 0.01)
        {
            return String.Format(GetObjStatValueFormat(listType, statType), FormatFloat(moddedValue));
        }
        return String.Format(GetObjStatValueFormat(listType, statType), FormatFloat(baseValue));
    }

    /// <summary>
    /// Returns the value the ship slot reports for this stat when the system sits in a ShipSlot and
    /// that value is nonzero and differs from baseValue by more than 0.01; otherwise returns
    /// baseValue. Example: base 100 with a slot value of 120 gives 120, while a slot value of
    /// 100.005 or 0 gives 100.
    /// </summary>
    private static float GetSlotModifiedValue(ShipSystem baseSystem, StatListType listType, ObjectStat statType, float baseValue)
    {
        // Systems held by any other container have no slot stats, so the card value stands.
        ShipSlot shipSlot = baseSystem.Container as ShipSlot;
        if (shipSlot == null)
        {
            return baseValue;
        }

        // First tries the slot's own stat list, with the same special scaling that card values
        // get.
        float slotOverrideValue = GetSpecialStatValue(shipSlot.GameStats, statType, listType);
        // try to get the slot override for stats without ability
        if (Math.Abs(slotOverrideValue) < 0.01f && shipSlot.GameStats.Available && listType == StatListType.Ability)
        {
            // Falls back to dedicated GameStats fields for five ability stats when the list gave
            // roughly zero and the stats are marked available. Angle is doubled to match the
            // doubled card angle, so 30 becomes 60.
            switch (statType)
            {
                case ObjectStat.Angle:
                    slotOverrideValue = shipSlot.GameStats.Angle * 2f;
                    break;
                case ObjectStat.MinRange:
                    slotOverrideValue = shipSlot.GameStats.MinRange;
                    break;
                case ObjectStat.MaxRange:
                    slotOverrideValue = shipSlot.GameStats.MaxRange;
                    break;
                case ObjectStat.PowerPointCost:
                    slotOverrideValue = shipSlot.GameStats.PowerPointCost;
                    break;
                case ObjectStat.Cooldown:
                    slotOverrideValue = shipSlot.GameStats.Cooldown;
                    break;
            }
        }
        float slotDiffValue = slotOverrideValue - baseValue;

        // Choose the slot value only if they are significantlly different
        if (Math.Abs(slotOverrideValue) > 0.01f && Math.Abs(slotDiffValue) > 0.01f)
        {
            return slotOverrideValue;
        }
        return baseValue;
    }

    /// <summary>
    /// Stats without a tag show their enum name; tagged stats are looked up under
    /// bgo.statsdescription.&lt;tag&gt;.name.
    /// </summary>
    public static string GetObjStatName(ObjectStat statType)
    {
        string val;
        if (!localizationTags.TryGetValue(statType, out val))
        {
            return statType.ToString();
        }
        return GetLocalization("bgo.statsdescription." + val + ".name");
    }

    /// <summary>
    /// The three list types whose values are stored as factors around 1 and shown as percent
    /// changes.
    /// </summary>
    private static bool IsMultiplier(StatListType statListType)
    {
        return statListType == StatListType.RemoteBuffMultiply || statListType == StatListType.Multiply || statListType == StatListType.ToggleSystemMultiply;
    }

    /// <summary>
    /// Picks the stat set for the list type, reads the stat with display scaling, and converts
    /// multipliers to percent: 1.25 becomes 25 and 0.8 becomes -20. Ability-based lists resolve to
    /// null when the card has no ability cards, and GetSpecialStatValue then returns 0; for a
    /// multiplier list that 0 becomes (0-1)*100 = -100.
    /// </summary>
    private static float GetObjStatValue(ShipSystemCard systemCard, StatListType listType, ObjectStat statType)
    {
        ObjectStats stats = null;
        switch (listType)
        {
            case StatListType.Static:
                stats = systemCard.StaticBuffs;
                break;
            case StatListType.Multiply:
                stats = systemCard.MultiplyBuffs;
                break;
            case StatListType.Ability:
                if (CheckForAbility(systemCard))
                {
                    stats = systemCard.AbilityCards[0].ItemBuffAdd;
                }
                break;
            case StatListType.RemoteBuffMultiply:
                if (CheckForAbility(systemCard))
                {
                    stats = systemCard.AbilityCards[0].RemoteBuffMultiply;
                }
                break;
            case StatListType.RemoteBuffAdd:
                if (CheckForAbility(systemCard))
                {
                    stats = systemCard.AbilityCards[0].RemoteBuffAdd;
                }
                break;
            case StatListType.ToggleSystemMultiply:
                if (CheckForAbility(systemCard))
                {
                    stats = systemCard.AbilityCards[0].ToggleSystemMultiply;
                }
                break;
            case StatListType.ToggleSystemAdd:
                if (CheckForAbility(systemCard))
                {
                    stats = systemCard.AbilityCards[0].ToggleSystemAdd;
                }
                break;
        }
        float value = GetSpecialStatValue(stats, statType, listType);
        if (IsMultiplier(listType))
        {
            value = (value - 1) * 100;
        }
        return value;
    }

    /// <summary>
    /// Multipliers always use {0}% so they match the percent values from GetObjStatValue. Otherwise
    /// the format comes from bgo.statsdescription.&lt;tag&gt;.valueformat. If that lookup fails, a
    /// warning is logged and {0} is used, unless the lookup still left a non-empty format.
    /// </summary>
    private static string GetObjStatValueFormat(StatListType listType, ObjectStat statType)
    {
        if (IsMultiplier(listType))
        {
            return "{0}%";
        }

        if (localizationTags.ContainsKey(statType))
        {
            var format = string.Empty;
            if (Gui.BsgoLocalization.TryGet("bgo.statsdescription." + localizationTags[statType] + ".valueformat", out format))
            {
                return format;
            }
            UnityEngine.Debug.LogWarning("Value format key for bgo.statsdescription." + localizationTags[statType] + " not found");
            return string.IsNullOrEmpty(format) ? "{0}" : format;
        }
        return statType.ToString();
    }

    /// <summary>
    /// Builds one row for a low/high pair using the identifier's value format, which receives both
    /// bounds as arguments. Slot-adjusted bounds replace the card bounds when includeSlotStats is
    /// set and either bound differs by more than 0.001. With a candidate card, the diff text is the
    /// candidate's full range rather than a difference. The row counts as upgradable when either
    /// bound grows: 10–20 against 10–25 is upgradable, against 8–20 it is not.
    /// </summary>
    private static StatInfoDesc GetValueRangeDescription(ShipSystem system, ShipSystemCard newSystemCard, StatListType statListType, ObjectStat fromStat, ObjectStat toStat, string identifier, bool showModifiedStatValues)
    {
        float value = GetObjStatValue(system.Card, statListType, fromStat);
        float value2 = GetObjStatValue(system.Card, statListType, toStat);

        float moddedValue = GetSlotModifiedValue(system, statListType, fromStat, value);
        float moddedValue2 = GetSlotModifiedValue(system, statListType, toStat, value2);

        bool upgradable = false;
        string diff = string.Empty;
        if (newSystemCard != null)
        {
            float newValue = GetObjStatValue(newSystemCard, statListType, fromStat);
            float newValue2 = GetObjStatValue(newSystemCard, statListType, toStat);
            diff = Gui.BsgoLocalization.Get("bgo.statsdescription." + identifier + ".valueformat", FormatFloat(newValue), FormatFloat(newValue2));
            // Decreases never set the flag, unlike single stats in GetObjStatDescription, where
            // any change does.
            upgradable = newValue > value || newValue2 > value2;
        }

        float moddedDiffValue = moddedValue - value;
        float moddedDiffValue2 = moddedValue2 - value2;
        string name = Gui.BsgoLocalization.Get("bgo.statsdescription." + identifier + ".name");
        string valueString;
        if (showModifiedStatValues && (UnityEngine.Mathf.Abs(moddedDiffValue) > 0.001f || UnityEngine.Mathf.Abs(moddedDiffValue2) > 0.001f))
        {
            valueString = Gui.BsgoLocalization.Get("bgo.statsdescription." + identifier + ".valueformat", FormatFloat(moddedValue), FormatFloat(moddedValue2));
        }
        else
        {
            valueString = Gui.BsgoLocalization.Get("bgo.statsdescription." + identifier + ".valueformat", FormatFloat(value), FormatFloat(value2));
        }
        // The diff variant is returned only for an upgrade; otherwise the row is plain, so a worse
        // candidate range shows no diff.
        if (newSystemCard != null && upgradable)
        {
            return new StatInfoDescWithDiff(name, valueString, diff, upgradable);
        }
        return new StatInfoDesc(name, valueString, upgradable);
    }

    /// <summary>
    /// Shows current durability over the card maximum, both truncated, so 87.6 of 100 shows as
    /// 87/100. The name falls back to Durability when the key is missing.
    /// </summary>
    public static StatInfoDesc GetDurabilityDescription(ShipSystem system)
    {
        string name;
        if (!Gui.BsgoLocalization.TryGet("bgo.statsdescription.durability.name", out name))
        {
            name = "Durability";
        }
        string valueString = (int)system.Durability + "/" + (int)system.Card.Durability;
        return new StatInfoDesc(name, valueString);
    }

    /// <summary>
    /// Shows the card maximum and, with a candidate card, the signed whole-number change in
    /// maximum: 100 to 120 gives +20, 100 to 90 gives -10, and equal values give 0.
    /// </summary>
    public static StatInfoDescWithDiff GetDurabilityDescription(ShipSystem system, ShipSystemCard newSystem)
    {
        string name;
        if (!Gui.BsgoLocalization.TryGet("bgo.statsdescription.durability.name", out name))
        {
            name = "Durability";
        }
        string valueString =(int)system.Card.Durability + (string.Empty);

        string diffString = string.Empty;
        if (newSystem != null)
        {
            var diff = (int)(newSystem.Durability - system.Card.Durability);
            // A positive change gets an explicit plus; negatives and zero use the integer's own
            // text.
            diffString = diff > 0 ? "+" + diff : string.Empty + diff;
        }
        return new StatInfoDescWithDiff(name, valueString, diffString);
    }

    /// <summary>
    /// Shows what the first ability affects, as text from Gui.Tools.EnumToString. With a candidate
    /// card, the candidate's value goes into the diff slot whether or not it differs. If either
    /// card lacks ability cards, the row shows ???.
    /// </summary>
    private static StatInfoDesc GetTargetDescription(ShipSystem baseSystem, ShipSystemCard newSystemCard)
    {
        string name = string.Empty;
        if (!Gui.BsgoLocalization.TryGet("bgo.statsdescription.target.name", out name))
        {
            name = "Target";
        }
        if (!CheckForAbility(baseSystem.Card))
        {
            return new StatInfoDescWithDiff(name, "???", "???");
        }
        string oldAffect = Gui.Tools.EnumToString(baseSystem.Card.AbilityCards[0].Affect);
        if (newSystemCard != null)
        {
            if (!CheckForAbility(newSystemCard))
            {
                return new StatInfoDescWithDiff(name, "???", "???");
            }
            string newAffect = Gui.Tools.EnumToString(newSystemCard.AbilityCards[0].Affect);
            return new StatInfoDescWithDiff(name, oldAffect, newAffect);
        }
        return new StatInfoDesc(name, oldAffect);
    }

    /// <summary>
    /// Reads a stat and applies display scaling that differs per stat. A null list gives 0, and
    /// multiplier lists return the stored factor unscaled. Examples: a half-angle of 30 shows 60,
    /// FtlRange 100 shows 5, FtlCost 0.5 shows 10, and DecayResistance 0.25 shows 25.
    /// </summary>
    private static float GetSpecialStatValue(ObjectStats statList, ObjectStat statType, StatListType listType)
    {
        if(statList == null)
        {
            return 0f;
        }

        //Some stats are handled in the server in a special manner.
        if (IsMultiplier(listType))
        {
            // No per-stat scaling for multipliers; GetObjStatValue does the percent conversion
            // afterwards.
            return statList.GetObfuscatedFloat(statType);
        }
        float ret = 0f;
        switch (statType)
        {
            case ObjectStat.Angle:
                ret = statList.Angle * 2; //As per serverdata the angle should be multiplied by 2 for display purposes, due to halfangle value being used internally.
                break;
            case ObjectStat.FlareRange:
                ret = statList.FlareRange;
                break;
            case ObjectStat.FtlRange:
                ret = statList.FTLRange / 20f;
                break;
            case ObjectStat.FtlCost:
                ret = statList.FTLCost * 20f;
                break;
            case ObjectStat.AoeInnerRadius:
                ret = statList.GetObfuscatedFloat(ObjectStat.AoeInnerRadius) + statList.GetObfuscatedFloat(ObjectStat.AoeOuterRadius);
                break;
            case ObjectStat.DecayResistance:
                ret = statList.GetObfuscatedFloat(ObjectStat.DecayResistance) * 100f;
                break;
            default:
                ret = statList.GetObfuscatedFloat(statType);
                break;
        }
        return ret;
    }

    /// <summary>
    /// Up to two decimals, at least one integer digit and no trailing zeros: 3.14159 gives 3.14,
    /// 0.5 gives 0.5, and 12.0 gives 12. The current culture's decimal separator is used.
    /// </summary>
    private static string FormatFloat(float v)
    {
        return v.ToString("#0.##");
    }

    /// <summary>
    /// Guard used before AbilityCards[0] is accessed in the value and target paths.
    /// </summary>
    private static bool CheckForAbility(ShipSystemCard systemCard)
    {
        return systemCard.AbilityCards != null && systemCard.AbilityCards.Length != 0;
    }

    /// <summary>
    /// Returns whatever TryGet leaves in the out value; the success flag is not checked.
    /// </summary>
    private static string GetLocalization(string tag)
    {
        string val;
        Gui.BsgoLocalization.TryGet(tag, out val);
        return val;
    }
}
