/*
 * Holds JSON settings for stardust and starfog, a point cap and a colour each, defaulting to 300
 * white points and to 10 points of a partly transparent colour.
 */
using Json;
using UnityEngine;

namespace Loaders
{
    public class JStardust
    {
        [JsonField(JsonName = "maxPoints")]
        public int MaxPoints = 300;

        [JsonField(JsonName = "color")]
        public Color Color = Color.white;
    }

    public class JStarfog
    {
        [JsonField(JsonName = "maxPoints")]
        public int MaxPoints = 10;

        [JsonField(JsonName = "color")]
        public Color Color = new Color(0.427f, 0.534f, 0.538f, 0.314f); // 109, 136, 137, 80
    }
}
