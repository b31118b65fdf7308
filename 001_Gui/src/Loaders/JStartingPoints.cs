/*
 * Holds respawn points per faction for JSON: a colonial list and a cylon list, each with a
 * separate outpost list, and all four start empty.
 */
using Json;
using System.Collections.Generic;
using BsgoEditor;

namespace Loaders
{
    public class JStartingPoints
    {
        [JsonField(JsonName = "colonial")]
        public List<PlayerRespawnPoint> Colonial = new List<PlayerRespawnPoint>();

        [JsonField(JsonName = "colonial_outpost")]
        public List<PlayerRespawnPoint> ColonialOutpost = new List<PlayerRespawnPoint>();

        [JsonField(JsonName = "cylon")]
        public List<PlayerRespawnPoint> Cylon = new List<PlayerRespawnPoint>();

        [JsonField(JsonName = "cylon_outpost")]
        public List<PlayerRespawnPoint> CylonOutpost = new List<PlayerRespawnPoint>();
    }
}
