/*
 * Enemy card document that extends the object card with per-key dictionaries for names,
 * experience, loot, equipment, stats and threat level. Experience, Loot and ThreatLevel each map
 * to two fields: a single-value one marked serialize = false, which is read but not written back,
 * and a dictionary one, so either JSON shape can be held. ToString flattens all of them into one
 * line of text.
 */
using System.Collections.Generic;
using BsgoEditor.GUI;
using Gui;
using Json;

namespace Loaders
{
    public class JEnemyCard : JObjectCard
    {
        [Json.JsonField(JsonName = "Name")]
        public Dictionary<string, string> names;

        [Json.JsonField(JsonName = "Experience", serialize = false)]
        public int experience;

        [Json.JsonField(JsonName = "Experience")]
        public Dictionary<string, int> experiences;

        [Json.JsonField(JsonName = "Loot", serialize = false)]
        public string lootSingle;

        [Json.JsonField(JsonName = "Loot")]
        public Dictionary<string, string> lootMulti;

        [Json.JsonField(JsonName = "Equipment")]
        public Dictionary<string, List<Dictionary<string, string>>> equipment;

        [Json.JsonField(JsonName = "Stats")]
        public Dictionary<string, Dictionary<string, string>> stats;

        [Json.JsonField(JsonName = "ThreatLevel", serialize = false)]
        public int threatLevel;

        [Json.JsonField(JsonName = "ThreatLevel")]
        public Dictionary<string, int> threatLevels;

        public override string ToString()
        {
            // Each dictionary is turned into text by Tools.IEnumToString before formatting.
            var _lootMulti = Tools.IEnumToString(lootMulti);
            var _stats = Tools.IEnumToString(stats);
            var _equipment = Tools.IEnumToString(equipment);
            var _experiences = Tools.IEnumToString(experiences);
            // Falls back to the inherited single name field when no per-key names were read.
            var _name = names != null ? Tools.IEnumToString(names) : this.name;
            return
                string.Format("Names: {0}, Experience: {1}, Experiences: {2}, LootSingle: {3}, LootMulti: {4}, Equipment: {5}, Stats: {6}, ThreatLevel: {7}, ThreatLevels: {8}",
                    _name, experience, _experiences, lootSingle, _lootMulti, _equipment, _stats, threatLevel, threatLevels);
        }
    }

}
