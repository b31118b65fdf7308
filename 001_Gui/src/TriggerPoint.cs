/*
 * The JSON attributes map the marker's name and position to its game object, and its radius to the
 * radius field. The constructor builds the sphere and links it back to this object through an
 * EditorRootScript.
 */
using Json;
using UnityEngine;

// A sector editor marker for a position trigger: a yellow sphere of the trigger's radius.
[JsonClassInstantiationAttribute(mode = JsonClassInstantiationAttribute.Modes.Manual)]
[JsonClassDescAttribute("gameObject/name", JsonName = "name")]
[JsonClassDescAttribute("gameObject/transform/position", JsonName = "position")]
public class TriggerPoint
{
    public GameObject gameObject;

    [JsonFieldAttribute(JsonName = "radius")]
    public float radius = 50f;

    public TriggerPoint()
    {
        gameObject = GameObject.CreatePrimitive(PrimitiveType.Sphere);
        gameObject.name = "PositionTrigger";

        var editorItemScript = gameObject.AddComponent<EditorRootScript>();
        editorItemScript.EditorObject = this;

        gameObject.GetComponent<Renderer>().material.color = new Color(1f, 1f, 0f, 0.35f);
        gameObject.GetComponent<Renderer>().material.shader = Shader.Find("Transparent/Diffuse");
        // With its collider removed, the sphere is only drawn, so physics and raycasts pass
        // through it.
        Object.Destroy(gameObject.GetComponent<Collider>());
    }
}
