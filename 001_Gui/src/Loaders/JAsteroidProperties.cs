/*
 * Resource entries for an asteroid kind plus a respawn value that defaults to 300.
 */
using System.Collections.Generic;

namespace Loaders
{
	public class JAsteroidProperties
	{
        [Json.JsonField(JsonName = "resources")]
        public List<JResourceEntry> resources;

        [Json.JsonField(JsonName = "respawn")]
	    public int respawn = 300;
	}
}
