/*
 * Mining ship settings: extraction per second, price, whether a mob spawns, and a loot area that
 * defaults to -1.
 */
namespace Loaders
{
    public class JMiningShipConfig
    {
        [Json.JsonField(JsonName = "extractPerSecond")]
	    public int extractPerSecond = 10;

        [Json.JsonField(JsonName = "price")]
	    public int price = 100;

        [Json.JsonField(JsonName = "spawnMob")]
	    public bool spawnMob = true;

        [Json.JsonField(JsonName = "areaOfLoot")]
        public float areaOfLoot = -1;
    }
}
