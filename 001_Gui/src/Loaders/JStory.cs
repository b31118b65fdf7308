using System.Collections.Generic;
using Json;

namespace Loaders
{
    // One trigger of a story mission: when the named condition is met, the action runs with its parameters.
    public class JStory
    {
        [JsonField(JsonName = "Key")]
        public string key = string.Empty;

        [JsonField(JsonName = "Condition")]
        public string condition = string.Empty;

        [JsonField(JsonName = "Action")]
        public string action = string.Empty;

        [JsonField(JsonName = "Parameters")]
        public Dictionary<string, string> parameters = new Dictionary<string, string>();
    }
}
