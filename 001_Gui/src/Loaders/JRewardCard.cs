/*
 * Reward card that adds per-key item dictionaries and per-key experience values to the object
 * card.
 */
using System.Collections.Generic;

namespace Loaders
{
    public class JRewardCard : JObjectCard
    {
        [Json.JsonField(JsonName = "Items")]
	    public Dictionary<string, Dictionary<string, int>> items;

        [Json.JsonField(JsonName = "Experience")]
	    public Dictionary<string, int> experiences;
    }
}
