/*
 * Mob card document extending the object card with per-key ship lists, an AI name, levels, and
 * threat levels in two forms: a string-keyed dictionary under ThreatLevel and an int-keyed
 * dictionary of lists under ThreadLevels, which is skipped when null. ToString renders all of them
 * as multi-line text.
 */
using System.Collections.Generic; 
using Json;
using System.Text;

namespace Loaders
{
	public class JMobCard : JObjectCard {

        [Json.JsonField(JsonName = "Ships")]
        public Dictionary<string, List<Dictionary<string, string>>> ships;

        [Json.JsonField(JsonName = "AI")]
        public string AI;

        [Json.JsonField(JsonName = "Levels")]
        public int Levels;

        [Json.JsonField(JsonName = "ThreatLevel")]
        public Dictionary<string, int> threadLevel = new Dictionary<string, int>();

        [Json.JsonField(JsonName = "ThreadLevels", SkipNull = true)]
        public Dictionary<int, List<int>> threadLevels = new Dictionary<int, List<int>>();

        public override string ToString()
        {
            var sb = new StringBuilder();

            // Prints each ship key, then one tab-indented {key | value} line per entry of each
            // dictionary in its list; ships has no initializer, so this loop throws if it was
            // never set, while both threat dictionaries start empty.
            foreach (var ship in ships)
            {
                sb.AppendLine(ship.Key);
                foreach (var item in ship.Value)
                {
                    foreach (var thing in item)
                    {
                        sb.AppendLine("\t{" + thing.Key + " | " + thing.Value + "}");
                    }
                }
            }

            string threatStr = string.Empty;
            foreach (var item in threadLevel) 
            {
                threatStr += "[" + item.Key + " | " + item.Value + "]\n";
            }

            string threadsStr = string.Empty;
            // Example: {2: [1, 3]} renders as a newline, "[2]{1,3,}" and another newline, keeping
            // the trailing comma.
            foreach (var item in threadLevels)
            {
                threadsStr += "\n[" + item.Key + "]{";
                foreach (var amount in item.Value)
                {

                    threadsStr += amount + ",";
                }
                threadsStr += "}\n";
            }

            return string.Format("[JMobCard] Ai: {0},\n Levels: {1},\n ThreadLevels: {2},\n ThreadLevel: {3},\n Ships: {4}\n", AI, Levels, threadsStr, threatStr, sb.ToString());
        }
    }
}
