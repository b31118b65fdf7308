/*
 * Mining settings for a sector: separate resource tables for asteroids and planetoids, a resource
 * respawn value defaulting to 900, and the mining ship configuration. The three nested objects
 * have no initializer and stay null until read.
 */
using UnityEngine;

namespace Loaders
{
	public class JMiningProperties
	{

        [Json.JsonField(JsonName = "asteroidResources")]
        public JAsteroidProperties asteroidResources;

        [Json.JsonField(JsonName = "planetoidResources")]
        public JAsteroidProperties planetoidResources;

        [Json.JsonField(JsonName = "resourceRespawn")]
        public float resourceRespawn = 900.0f;

        [Json.JsonField(JsonName = "miningShipConfig")]
        public JMiningShipConfig miningShipConfig;
	}
}
