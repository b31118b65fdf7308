/*
 * Debug window with the smoothed frame rate, the last frame's time and the managed heap size.
 */
using System;
using UnityEngine;

public class DebugStatsView : DebugBehaviour<DebugStatsView>
{
    private float fps;

    private void Start()
    {
        windowID = DebugConstants.DebugStatsView;
        SetSize(220, 120);
    }

    private void Update()
    {
        // Skips zero-length frames, which would divide by zero. Each frame moves fps a tenth of
        // the way, so 50 followed by a 60 fps frame becomes 51.
        if (Time.deltaTime > 0f)
        {
            // Smoothed, so the number can be read.
            fps = Mathf.Lerp(fps, 1f / Time.deltaTime, 0.1f);
        }
    }

    protected override void WindowFunc()
    {
        GUILayout.Label("FPS: " + fps.ToString("0.0"));
        GUILayout.Label("Frame: " + (Time.deltaTime * 1000f).ToString("0.0") + " ms");
        GUILayout.Label("Memory: " + (GC.GetTotalMemory(false) / (1024 * 1024)) + " MB");
    }
}
