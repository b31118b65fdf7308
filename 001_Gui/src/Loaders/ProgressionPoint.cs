/*
 * Holds up to six progression markers: an outpost, a beacon and four platforms. Each marker is an
 * entity that builds its own editor cube in its constructor, and the cube's transform is read and
 * written as JSON position and rotation. After deserialization, AfterSerialize names each present
 * cube after its slot, and Clear forgets all six.
 */
using Json;
using UnityEngine;
using Loaders;

namespace Loaders
{
    public class ProgressionPoint : IJsonEvent
    {
        [JsonField(JsonName = "Outpost")]
        public ProgressionPointEntity outpost;

        [JsonField(JsonName = "Beacon")]
        public ProgressionPointEntity beacon;

        [JsonField(JsonName = "PlatformOne")]
        public ProgressionPointEntity platformOne;

        [JsonField(JsonName = "PlatformTwo")]
        public ProgressionPointEntity platformTwo;

        [JsonField(JsonName = "PlatformThree")]
        public ProgressionPointEntity platformThree;

        [JsonField(JsonName = "PlatformFour")]
        public ProgressionPointEntity platformFour;

        /// <summary>
        /// Null slots are skipped, and each non-null slot's cube is named after its slot so the
        /// cubes can be told apart in the scene hierarchy.
        /// </summary>
        public void AfterSerialize()
        {
            if (outpost != null)
            {
                outpost.gameObject.name = "Outpost";
            }

            if (beacon != null)
            {
                beacon.gameObject.name = "Beacon";
            }

            if (platformOne != null)
            {
                platformOne.gameObject.name = "PlatformOne";
            }

            if (platformTwo != null)
            {
                platformTwo.gameObject.name = "PlatformTwo";
            }

            if (platformThree != null)
            {
                platformThree.gameObject.name = "PlatformThree";
            }

            if(platformFour != null)
            {
                platformFour.gameObject.name = "PlatformFour";
            }
        }

        /// <summary>
        /// Only drops the references; the cubes themselves stay in the scene.
        /// </summary>
        public void Clear()
        {
            outpost = null;
            beacon = null;
            platformOne = null;
            platformTwo = null;
            platformThree = null;
            platformFour = null;
        }
    }

    /// <summary>
    /// Maps the JSON keys rotation and position onto the cube's transform paths instead of onto
    /// fields of this class, and sets the instantiation mode to Manual.
    /// </summary>
    [JsonClassDesc("gameObject/transform/rotation", JsonName = "rotation")]
    [JsonClassDesc("gameObject/transform/position", JsonName = "position")]
    [JsonClassInstantiation(mode = JsonClassInstantiationAttribute.Modes.Manual)]
    public class ProgressionPointEntity
    {
        public GameObject gameObject;

        public ProgressionPointEntity()
        {
            gameObject = GameObject.CreatePrimitive(PrimitiveType.Cube);
            EditorRootScript script = gameObject.AddComponent<EditorRootScript>();
            script.EditorObject = this;
            gameObject.GetComponent<Renderer>().material.color = Color.magenta;
            gameObject.GetComponent<Renderer>().material.shader = Shader.Find("Reflective/Diffuse");
            gameObject.transform.localScale = new Vector3(90.0f, 90.0f, 90.0f);
            gameObject.transform.position = new Vector3(-1000.0f, 0.0f, 0.0f);
            // Removes the primitive's collider; Unity's Destroy takes effect at the end of the
            // frame.
            Component.Destroy(gameObject.GetComponent<Collider>());
        }

        /// <summary>
        /// Reads and writes the material of the Renderer on the cube itself.
        /// </summary>
        public Color Color
        {
            get { return gameObject.GetComponent<Renderer>().material.color; }
            set { gameObject.GetComponent<Renderer>().material.color = value; }
        }

        public ProgressionPointEntity Clone()
        {
            // The copy gets its own new cube with the same parent, rotation and colour, moved 10
            // units along x, so a source at (5, 0, 0) yields a clone at (15, 0, 0). The nested
            // initializer sets properties on the new cube's existing transform rather than
            // replacing it.
            return new ProgressionPointEntity() {
                gameObject = { transform = { parent = gameObject.transform.parent, position = new Vector3(gameObject.transform.position.x + 1.0f * 10, gameObject.transform.position.y, gameObject.transform.position.z), rotation = gameObject.transform.rotation }}, Color = this.Color };
        }

        public override string ToString()
        {
            return "Position == " + gameObject.transform.position + " || rotation == " + gameObject.transform.rotation;
        }
    }
}
