using System.Collections.Generic;
using BsgoEditor;
using Json;
using UnityEngine;

// A named route of points that mobs follow (a spawner names it in path_name). Its points are the
// child objects of its GameObject, in order.
[JsonClassInstantiationAttribute(mode = JsonClassInstantiationAttribute.Modes.Manual)]
[JsonClassDescAttribute("gameObject/name", JsonName = "name")]
public class WayPointPath
{
    public GameObject gameObject;

    [JsonFieldAttribute(JsonName = "points")]
    public List<ConvoyPoint> Points = new List<ConvoyPoint>();

    public WayPointPath()
    {
        gameObject = new GameObject("WayPointPath");

        var editorItemScript = gameObject.AddComponent<EditorRootScript>();
        editorItemScript.EditorObject = this;
    }

    // Reparents the loaded points under the path so child order matches the Points list.
    public void InitAfterAutoConstruct()
    {
        foreach (ConvoyPoint point in Points)
        {
            point.gameObject.transform.parent = gameObject.transform;
        }
    }
}
