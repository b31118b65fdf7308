/*
 * Event volume template with key, name, prefab name and radius, all read from JSON with empty or
 * zero defaults.
 */
namespace Loaders
{
	public class JEventVolume
	{
        public JEventVolume()
        {
        }

        [Json.JsonField(JsonName = "key")]
        public string key = string.Empty;

        [Json.JsonField(JsonName = "Name")]
        public string name = string.Empty;

        [Json.JsonField(JsonName = "PrefabName")]
        public string prefabName = string.Empty;

        [Json.JsonField(JsonName = "Radius")]
        public float radius = 0;
	}
}
