/*
 * Stores an editable path as a list of node GameObjects. While the component is enabled, it is
 * registered in a static dictionary under its lowercased name, so paths can be fetched by name in
 * either direction. Each node added also adds a key to animCurve. The key's time is the path
 * length through all nodes, and its value carries the last speed forward. Selecting the component
 * in the editor draws the path and each node's orientation.
 */
using UnityEngine;
using System.Collections.Generic;


[AddComponentMenu("iTween/iTweenPathEnhanced")]
public class iTweenPathEnhanced : MonoBehaviour
{
    /// <summary>
    /// The value given to the curve's second key; later keys copy the last key's value.
    /// </summary>
    public const float MAX_SPEED = 120f;
    public string pathName = string.Empty;
    public Color pathColor = Color.cyan;
    public List<GameObject> nodes = new List<GameObject>();
    public int nodeCount;
    public string initialName = string.Empty;
    public bool pathVisible = true;
    public bool initialized = false;
    public AnimationCurve animCurve = new AnimationCurve();

    /// <summary>
    /// Shared by every instance. The first enabled instance with a given name keeps the entry, and
    /// a later one with the same name is not registered.
    /// </summary>
    public static Dictionary<string, iTweenPathEnhanced> paths = new Dictionary<string, iTweenPathEnhanced>();


    public void AddNode()
    {
        GameObject newNodeGo = new GameObject("Node " + (nodes.Count + 1));

        newNodeGo.transform.parent = transform;

        
        // A new node is placed 5 units along +X from the last node, or at (5, 0, 0) for the first
        // node, in world space.
        newNodeGo.transform.position = (nodes.Count == 0) ? Vector3.zero : nodes.FindLast(t => true).transform.position;
        newNodeGo.transform.position += Vector3.right * 5;
        
        

        nodes.Add(newNodeGo);

        AddNodeToAnimCurve();
    }

    public void RemoveNode(int index)
    {
        var g = nodes[index];
        nodes.Remove(g);
        DestroyImmediate(g, true);
        // Removes the curve key at the same index as the node, so key order is assumed to follow
        // node order.
        animCurve.RemoveKey(index);
    }

    void AddNodeToAnimCurve()
    {
        if (nodes.Count == 0)
            Debug.LogError("Errr0000r");

        // Key time is the full path length through all current nodes, and 0 when there is a single
        // node.
        var length = nodes.Count == 1 ? 0 : iTween.PathLength(GetNodePositions().ToArray());

        // Values follow the key count. The first key gets 0, the second gets MAX_SPEED (120), and
        // any later key repeats the value of the last key.
        float lastValue = 0f;
        if (animCurve.length == 1)
        {
            lastValue = MAX_SPEED;
        }
        if (animCurve.length > 1)
        {
            lastValue = animCurve[animCurve.length - 1].value;
        }

        animCurve.AddKey(new Keyframe(length, lastValue));
    }

    void OnEnable()
    {
        if (!paths.ContainsKey(pathName.ToLower()))
        {
            paths.Add(pathName.ToLower(), this);
        }
    }

    void OnDisable()
    {
        // Removes whatever entry has this name, even when another instance registered it.
        paths.Remove(pathName.ToLower());
    }

    void OnDrawGizmosSelected()
    {
        // Drawn only while the object is selected and has at least one node.
        if (pathVisible  &&  nodes.Count > 0)
        {
            iTween.DrawPath(GetNodePositions().ToArray(), pathColor);
            DrawOrientations();
        }
    }

    void DrawOrientations()
    {
        // For each node, a 1-unit line is drawn along its local forward axis in blue and along its
        // local right axis in red.
        foreach (var go in nodes)
        {
            var pos = go.transform.position;

            var rot = go.transform.rotation;

            //Draw Z
            Debug.DrawLine(pos, pos + rot * Vector3.forward * 1f, Color.blue);

            //Draw X
            Debug.DrawLine(pos, pos + (rot * Vector3.right * 1f), Color.red);
        }
    }

    public List<Vector3> GetNodePositions()
    {
        List<Vector3> vector3s = new List<Vector3>();

        foreach (GameObject go in nodes)
        {
            vector3s.Add(go.transform.position);
        }

        return vector3s;
    }

    public static Vector3[] GetPath(string requestedName)
    {
        // Names are lowercased on both registration and lookup, so lookups ignore case; an unknown
        // name is logged and returns null.
        requestedName = requestedName.ToLower();

        if (paths.ContainsKey(requestedName))
        {
            return paths[requestedName].GetNodePositions().ToArray();
        }
        Debug.Log("No path with that name (" + requestedName + ") exists! Are you sure you wrote it correctly?");
        return null;
    }

    public static Vector3[] GetPathReversed(string requestedName)
    {
        requestedName = requestedName.ToLower();

        if (paths.ContainsKey(requestedName))
        {
            // Copies all node positions and reverses them, so the returned array runs from the
            // last node to the first.
            List<Vector3> vector3s = paths[requestedName].GetNodePositions().GetRange(0, paths[requestedName].nodes.Count);
            vector3s.Reverse();
            return vector3s.ToArray();
        }
        Debug.Log("No path with that name (" + requestedName + ") exists! Are you sure you wrote it correctly?");
        return null;
    }
}
