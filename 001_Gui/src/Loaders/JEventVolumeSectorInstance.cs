/*
 * Places an event volume in a sector by key, with a faction that defaults to neutral and a
 * position.
 */
using Json;
using UnityEngine;

namespace Loaders
{
    public class JEventVolumeSectorInstance
    {
        [Json.JsonField(JsonName = "key")]
        public string key = string.Empty;

        [Json.JsonField(JsonName = "faction")]
        public string Faction = "neutral";

        public Vector3 position = Vector3.zero;
    }
}
