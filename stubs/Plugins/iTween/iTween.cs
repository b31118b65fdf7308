// Stand-in for iTween: ValueTo tweens a number on the target object and sends it by name each frame
// ("onupdate"), then sends "oncomplete"; path lengths are measured along iTween's Catmull-Rom curve.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
    private float from;
    private float to;
    private float time;
    private float delay;
    private float passed;
    private string onUpdate;
    private string onComplete;
    private GameObject onCompleteTarget;

    public static Hashtable Hash(params object[] args)
    {
        var table = new Hashtable(args.Length / 2);
        for (int i = 0; i + 1 < args.Length; i += 2)
        {
            table[args[i]] = args[i + 1];
        }
        return table;
    }

    public static void ValueTo(GameObject target, Hashtable args)
    {
        iTween tween = target.AddComponent<iTween>();
        tween.from = Convert.ToSingle(args["from"]);
        tween.to = Convert.ToSingle(args["to"]);
        tween.time = args.Contains("time") ? Convert.ToSingle(args["time"]) : 1f;
        tween.delay = args.Contains("delay") ? Convert.ToSingle(args["delay"]) : 0f;
        tween.onUpdate = args["onupdate"] as string;
        tween.onComplete = args["oncomplete"] as string;
        tween.onCompleteTarget = args["oncompletetarget"] as GameObject ?? target;
    }

    private void Update()
    {
        passed += Time.deltaTime;
        float t = time > 0f ? Mathf.Clamp01((passed - delay) / time) : 1f;
        if (passed < delay)
        {
            return;
        }
        if (!string.IsNullOrEmpty(onUpdate))
        {
            // The value moves linearly here and any "easetype" argument is ignored; iTween eases
            // the value, with easeOutExpo as its default.
            gameObject.SendMessage(onUpdate, Mathf.Lerp(from, to, t), SendMessageOptions.DontRequireReceiver);
        }
        if (t >= 1f)
        {
            if (!string.IsNullOrEmpty(onComplete) && onCompleteTarget != null)
            {
                onCompleteTarget.SendMessage(onComplete, SendMessageOptions.DontRequireReceiver);
            }
            Destroy(this);
        }
    }

    /// <summary>
    /// This stub draws nothing; iTween draws the path as gizmo lines.
    /// </summary>
    public static void DrawPath(Vector3[] path, Color color)
    {
    }

    public static float PathLength(Vector3[] path)
    {
        Vector3[] points = ControlPoints(path);
        float length = 0f;
        Vector3 previous = Interp(points, 0f);
        int steps = path.Length * 20;
        for (int i = 1; i <= steps; i++)
        {
            Vector3 current = Interp(points, (float)i / steps);
            length += Vector3.Distance(previous, current);
            previous = current;
        }
        return length;
    }

    private static Vector3[] ControlPoints(Vector3[] path)
    {
        var points = new Vector3[path.Length + 2];
        Array.Copy(path, 0, points, 1, path.Length);
        points[0] = points[1] + (points[1] - points[2]);
        points[points.Length - 1] = points[points.Length - 2] + (points[points.Length - 2] - points[points.Length - 3]);
        return points;
    }

    private static Vector3 Interp(Vector3[] pts, float t)
    {
        int sections = pts.Length - 3;
        int current = Mathf.Min(Mathf.FloorToInt(t * sections), sections - 1);
        float u = t * sections - current;
        Vector3 a = pts[current], b = pts[current + 1], c = pts[current + 2], d = pts[current + 3];
        return 0.5f * ((-a + 3f * b - 3f * c + d) * (u * u * u) + (2f * a - 5f * b + 4f * c - d) * (u * u) + (-a + c) * u + 2f * b);
    }
}
