using System.Collections.Generic;

using UnityEngine;
/// <summary>
/// Calls OnRender on every registered model view during GUI drawing.
/// </summary>
public class RenderModelToImageHelper
{
    /// <summary>
    /// Null entries are allowed and skipped.
    /// </summary>
    public List<RenderModelToImage> WhatToRender = new List<RenderModelToImage>();

    public void OnGUI()
    {
        for (int i = 0; i < WhatToRender.Count; i++)
        {
            RenderModelToImage r = WhatToRender[i];
            if (r != null)
                r.OnRender();
        }
    }
}
