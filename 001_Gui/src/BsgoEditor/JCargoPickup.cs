/*
 * Holds one cargo pickup respawn point for the editor: the JSON fields give the cargo key,
 * interaction, amount and respawn-time ranges and a minimum player count, while position and box
 * size are serialized from the owned GameObject's transform. The constructor creates that
 * GameObject with a translucent green RespawnPointRenderer, adds an EditorRootScript pointing back
 * here, and starts it at scale 300. Clone copies every field plus the scale and position onto a
 * new instance.
 */
using BsgoEditor;
using UnityEngine;
using Json;

namespace BsgoEditor
{
	[JsonClassDesc("gameObject/transform/position", JsonName = "position")]
    [JsonClassDesc("gameObject/transform/localScale", JsonName = "box")]
    [JsonClassInstantiation(mode = JsonClassInstantiationAttribute.Modes.Manual)]
	public class JCargoPickup
	{
        [Json.JsonField(JsonName = "key")]
        public string key = string.Empty;

	    [Json.JsonField(JsonName = "interaction")]
	    public string interaction = "pickup";

	    /// <summary>
	    /// Lower end of the amount range that amountMax closes; defaults give 1 to 10.
	    /// </summary>
	    [Json.JsonField(JsonName = "amountMin")]
	    public int amountMin = 1;

	    [Json.JsonField(JsonName = "amountMax")]
	    public int amountMax = 10;

	    /// <summary>
	    /// Lower end of the respawn range that respawnTimeMax closes; defaults give 5 to 10.
	    /// </summary>
	    [Json.JsonField(JsonName = "respawnTimeMin")]
	    public int respawnTimeMin = 5;

	    [Json.JsonField(JsonName = "respawnTimeMax")]
	    public int respawnTimeMax = 10;

        [Json.JsonField(JsonName = "minPlayerCount")]
        public int minPlayerCount = 0;

        public GameObject gameObject;
        private RespawnPointRenderer renderer;



		public JCargoPickup ()
		{
            gameObject = new GameObject("CargoObjectRespawningPoint");
            renderer = gameObject.AddComponent<RespawnPointRenderer>();
		    var c = Color.green;
		    // Alpha 0.75 makes the marker green but partly see-through.
		    c.a = 0.75f;
		    renderer.color = c;
            var sc = gameObject.AddComponent<EditorRootScript>();
			sc.EditorObject = this;
			// localScale doubles as the serialized box, so a new pickup starts with a 300 by 300
			// by 300 box.
			gameObject.transform.localScale = new Vector3(300, 300, 300);
        }

		public JCargoPickup Clone()
		{
            // The nested initializer assigns into the GameObject and transform that the new
            // instance's constructor already created instead of replacing them; the right-hand
            // values bind to this source object, and rotation is left at the new object's default.
            return new JCargoPickup
            {
                key = this.key,
                interaction = this.interaction,
                amountMin = this.amountMin,
                amountMax = this.amountMax,
                respawnTimeMin = this.respawnTimeMin,
                respawnTimeMax = this.respawnTimeMax,
                minPlayerCount = this.minPlayerCount,
                gameObject =
                {
                    transform =
                        {
                            localScale = gameObject.transform.localScale,
                            position = this.gameObject.transform.position
                        }
                }
            };
		}
	}
}
