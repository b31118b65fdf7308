/*
 * Represents one cargo drop-off point in the editor scene, keyed by the key field, with position
 * and rotation read from and written to its own GameObject's transform through the class-level
 * JSON path mappings. The constructor creates that GameObject and attaches an EditorRootScript
 * that points back at this instance. Construct clears the object's children and builds a
 * DebrisPile from the card stored under key in EditorLevel.cargoDropOffCards, then parents the
 * pile under the object. Clone copies key and transform, then calls Construct on the copy.
 */
using UnityEngine;
using System;
using BsgoEditor;
using Json;

namespace BsgoEditor
{
    [JsonClassDesc("gameObject/transform/position", JsonName = "position")]
    [JsonClassDesc("gameObject/transform/rotation", JsonName = "rotation")]
    [JsonClassInstantiation(mode = JsonClassInstantiationAttribute.Modes.Manual)]
    public class JCargoDropoff {
        
        /// <summary>
        /// Construct indexes EditorLevel.cargoDropOffCards with this key twice, for the world card
        /// and for the root name, so it must match a registered card before Construct runs.
        /// </summary>
        [Json.JsonField(JsonName = "key")]
        public string key = string.Empty;

        /// <summary>
        /// Created in the constructor; its transform carries the serialized position and rotation,
        /// and built debris hangs under it.
        /// </summary>
        public GameObject gameObject;
        
        public JCargoDropoff()
        {
            gameObject = new GameObject("CargoDropoffPoint");

            // Links the scene object back to this data object, so code that starts from the
            // GameObject can reach the instance through EditorObject.
            var sc = gameObject.AddComponent<EditorRootScript>();
            sc.EditorObject = this;
        }

        public JCargoDropoff Clone()
        {
            // The copy gets its own fresh GameObject from the constructor; only key and the
            // transform values are carried over before the debris is rebuilt.
            var copy = new JCargoDropoff()
            {
                key = this.key
            };
            copy.gameObject.transform.position = gameObject.transform.position;
            copy.gameObject.transform.rotation = gameObject.transform.rotation;
            copy.Construct();
            return copy;
        }

        public void Construct()
        {
            // Clears children left by an earlier Construct, so calling it again replaces the old
            // debris pile instead of adding a second one.
            if (gameObject != null)
            {
                foreach (Transform t in gameObject.transform)
                {
                    UnityEngine.Object.Destroy(t.gameObject);
                }
            }

            var cargoDebris = new DebrisPile(0);
            cargoDebris.WorldCard = EditorLevel.cargoDropOffCards[key].FormWorldCard();
            cargoDebris.Position = gameObject.transform.position;
            cargoDebris.Rotation = gameObject.transform.rotation;
            cargoDebris.Scale = 1;
            // When the pile reports it is built, its root is reparented under this object, so
            // moving or destroying the drop-off moves or destroys the debris with it.
            cargoDebris.Constructed = parent =>
            {
                parent.transform.parent = gameObject.transform;
            };
            cargoDebris.Construct();
            // The root is named after the card's Id so it can be identified in the scene
            // hierarchy.
            cargoDebris.Root.name = "CargoDropoff-" + EditorLevel.cargoDropOffCards[key].Id;
        }
    }

}
