/*
 * Loads a trace file, points the main camera at its start point, and each frame draws the trace
 * from its create time up to the time picked on an on-screen slider.
 */
using UnityEngine;

public class DebugTracerBehaviour : MonoBehaviour
{
    DebugTracer dt;
    float time = 0;
    float maxtime;

    public string path = "debugTracer.txt";

    void Start()
    {
        dt = new DebugTracer();
        dt.Load(path);
        maxtime = dt.GetMaxTime();

        GameObject go = new GameObject("123");
        go.transform.position = dt.GetStartPoint();
        Camera.main.transform.LookAt(go.transform.position);
    }

    void Update()
    {
        dt.Draw(dt.GetCreateTime(), time);
    }

    void OnGUI()
    {
        GUILayout.BeginArea(new Rect(0, 10, Screen.width, 50));
        time = GUILayout.HorizontalSlider(time, dt.GetCreateTime(), maxtime);
        GUILayout.EndArea();
    }
}
