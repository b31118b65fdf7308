/*
 * Asteroid card document whose FormWorldCard turns the card's prefab name and LOD count into a
 * WorldCard.
 */
using Loaders;

namespace Loaders
{
    public class JAsteroidCard : CouchDB.CouchDocumentBase
    {
        [Json.JsonField(JsonName = "Category")]
        public readonly string category = "asteroid";

        [Json.JsonField(JsonName = "PrefabName")]
        public string prefabName = string.Empty;
        [Json.JsonField(JsonName = "LodCount")]
        public int lodCount = 3;


        public WorldCard FormWorldCard()
        {
            var card = new WorldCard(0);
            card.PrefabName = prefabName;
            card.LODCount = lodCount;
            // Marked loaded right away because the prefab name and LOD count are already filled in
            // from this card.
            card.IsLoaded.Set();

            return card;
        }
    }
}
