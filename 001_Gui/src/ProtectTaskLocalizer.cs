/*
 * Builds localization keys for protect-task texts from a per-subtype prefix and looks them up.
 * Descriptions also depend on whether the player's faction owns the event, and then on the
 * player's faction name in lower case.
 */
using Gui;
using System;

public class ProtectTaskLocalizer
{
    private const byte FREIGHTER = 1;
    private const byte DRONE_INSURGENT = 2;

    public string GetDescription(SectorEventTaskSubType subType, Faction ownerFaction, Faction myFaction)
    {
        string key = this.GetTranslationPrefix(subType);

        // The key ends up as the prefix, then "owner." or "rival.", then the lowercased faction
        // name.
        key += (myFaction == ownerFaction) ? "owner." : "rival.";
        key += myFaction.ToString().ToLowerInvariant();
        string name = BsgoLocalization.Get(key);
        return name;
    }

    public string GetTimeText(SectorEventTaskSubType subType)
    {
        string key = this.GetTranslationPrefix(subType);
        key += "progression.time";
        return BsgoLocalization.Get(key);
    }

    public string GetProgressbarText(SectorEventTaskSubType subType)
    {
        string key = this.GetTranslationPrefix(subType);
        key += "progression.hp";
        return BsgoLocalization.Get(key);
    }

    private string GetTranslationPrefix(SectorEventTaskSubType subType)
    {
        switch(subType)
        {
            case SectorEventTaskSubType.FREIGHTER: return "bgo.sector_event.freighter_in_distress.task.1.";
            case SectorEventTaskSubType.DRONE_INSURGENT: return "bgo.sector_event.drone_insurgent.task.1.";
            // Other subtypes get no prefix, so their keys are looked up without one.
            default: return string.Empty;
        }
    }
}
