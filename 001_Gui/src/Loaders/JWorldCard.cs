/*
 * A world card document stored through CouchDB with the category fixed to "asteroid";
 * FormWorldCard turns it into a runtime WorldCard.
 */
using Json;
using CouchDB;


namespace Loaders
{
    public class JWorldCard: CouchDocumentBase
    {
        [JsonField(JsonName = "Ship")]
        public string ship;

        [JsonField(JsonName = "Category")]
        public readonly string category = "asteroid";

        [JsonField(JsonName = "PrefabName")]
        public string prefabName = string.Empty;

        [JsonField(JsonName = "LodCount")]
        public int lodCount = 3;

        public WorldCard FormWorldCard()
        {
            // Built with id 0 and no spots, and IsLoaded is set before the card is returned.
            WorldCard card = new WorldCard(0)
            {
                PrefabName = prefabName,
                LODCount = lodCount,
                Spots = new SpotDesc[0]
            };
            card.IsLoaded.Set();
            return card;
        }


    }
}
