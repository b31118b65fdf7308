/*
 * Base card document extended by the enemy, item, mob and reward cards, holding shared fields such
 * as name, category, faction, prefab, tier and combat distances. GetComment picks a display label:
 * the name, else the prefab name, else the document Id. GetTooltip builds multi-line text that
 * starts with that label and adds one line for each non-empty string or positive number.
 * Subclasses extend both methods by overriding them.
 */
using System.Text;

namespace Loaders
{
    public class JObjectCard : CouchDB.CouchDocumentBase
    {
        [Json.JsonField(JsonName = "Ship")]
        public string ship = string.Empty;

        /// <summary>
        /// No initializer and SkipNull set, so this stays null when absent; GetComment checks it
        /// with IsNullOrEmpty.
        /// </summary>
        [Json.JsonField(JsonName = "Name", SkipNull = true)]
        public string name;

        [Json.JsonField(JsonName = "Category")]
        public readonly string category = string.Empty;

        [Json.JsonField(JsonName = "Description")]
        public string description = string.Empty;

        [Json.JsonField(JsonName = "Levels")]
        public int levels;

        [Json.JsonField(JsonName = "PrefabName")]
        public string prefabName = string.Empty;

        [Json.JsonField(JsonName = "Faction")]
        public string faction = string.Empty;

        [Json.JsonField(JsonName = "Tier")]
        public int tier;

        [Json.JsonField(JsonName = "MaxCombatDistance")]
        public int maxCombatDistance;

        [Json.JsonField(JsonName = "MinCombatDistance")]
        public int minCombatDistance;

        [Json.JsonField(JsonName = "SeparationDistance")]
        public int separationDistance;

        public virtual string GetComment()
        {
            if (!string.IsNullOrEmpty(this.name))
                return name;
            if (!string.IsNullOrEmpty(this.prefabName))
                return prefabName;
            // Example: name null and prefabName "x" gives "x"; if both are empty the document Id
            // is used.
            return Id;
        }

        public virtual string GetTooltip()
        {
            var sb = new StringBuilder();
            // The Name line is written even when GetComment falls through to the Id.
            sb.Append("Name: " + GetComment() + "\n");
            if (!string.IsNullOrEmpty(category))
                sb.Append("Category: " + category + "\n");
            if (!string.IsNullOrEmpty(faction))
                sb.Append("Faction: " + faction + "\n");
            if (!string.IsNullOrEmpty(ship))
                sb.Append("Ship: " + ship + "\n");
            // Numeric fields print only when above zero, so zero means unset.
            if (levels > 0)
                sb.Append("Levels: " + levels + "\n");
            if (tier > 0)
                sb.Append("Tier: " + tier + "\n");
            if (separationDistance > 0)
                sb.Append("Separation Distance: " + separationDistance + "\n");
            if (maxCombatDistance > 0)
                sb.Append("Max Combat Distance: " + maxCombatDistance + "\n");
            if (minCombatDistance > 0)
                sb.Append("Min Combat Distance: " + minCombatDistance + "\n");
            if (!string.IsNullOrEmpty(description))
                sb.Append("Description: " + description + "\n");
            return sb.ToString();
        }
    }
}
