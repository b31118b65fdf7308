/*
 * One resource a mined body can yield: its type, a chance, a min to max amount range (100 to 200
 * by default) and a factor serialized as countToHpFactor.
 */
namespace Loaders
{
    public class JResourceEntry
    {
        [Json.JsonField(JsonName = "type")]
        public string resourceType = "unknown_resource";

        [Json.JsonField(JsonName = "chance")]
	    public float chance = 0.1f;

        [Json.JsonField(JsonName = "min")]
	    public int min = 100;

        [Json.JsonField(JsonName = "max")]
	    public int max = 200;

        [Json.JsonField(JsonName = "countToHpFactor")]
	    public float hpFactor = 2.0f;
    }
}
