/*
 * Shows one set of renderers per LOD level. Awake hides them all, and each level change hides the
 * previous set and shows Renderers[Level], sending OnRendererNulled and OnRendererChanged to
 * components on this GameObject; Revolving and Scanned handle both. Reset fills the sets from
 * child objects whose names contain "_lod".
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// same as Body but for 3rd and 1st person modes, so there is more LODS
/// </summary>
public class MultiBody : MultiLODListener
{
    /// <summary>
    /// Renderers
    /// </summary>
    public RendererArray[] Renderers;

    /// <summary>
    /// The active renderer. Might be null.
    /// </summary>
    protected Renderer[] activeRenderers;

    /// <summary>
    /// Holds the Elements array of the current level, or null before the first level change, after
    /// a level whose slot is null, or when Level is past the end.
    /// </summary>
    public Renderer[] ActiveRenderers
    {
        get
        {
            return this.activeRenderers;
        }
    }

    protected override void Awake()
    {
        for (int i = 0; i < this.Renderers.Length; i++)
        {
            Renderer[] rendArr = this.Renderers[i].Elements;
            for (int j = 0; j < rendArr.Length; j++)
            {
                Renderer r = rendArr[j];
                if (r == null)
                {
                    Debug.LogError("Renderer is null on GO " + gameObject + " - " + this);
                }
                else
                {
                    r.enabled = false;
                }
            }
        }

        base.Awake();
    }

    public void ReloadSkin()
    {
        this.OnLevelChanged();
    }

    protected override void OnLevelChanged()
    {
        // Disable old LOD and sub-objects
        if (this.activeRenderers != null)
        {
            foreach (Renderer r in this.activeRenderers)
            {
                r.enabled = false;
            }

            this.activeRenderers = null;
            SendMessage("OnRendererNulled", SendMessageOptions.DontRequireReceiver);
        }

        // Enable new LOD and sub-objects.
        // If we have too much LODs notify about it but not fail with exception.
        if (this.Level < this.Renderers.Length)
        {
            // A null slot leaves nothing shown for this level and sends no OnRendererChanged.
            if (this.Renderers[this.Level] == null) return;
            this.activeRenderers = this.Renderers[this.Level].Elements;

            foreach (Renderer r in this.activeRenderers)
            {
                r.enabled = true;
            }
            // SendMessage passes this array as the single argument to each OnRendererChanged
            // method on this GameObject.
            SendMessage("OnRendererChanged", this.activeRenderers, SendMessageOptions.DontRequireReceiver);
        }
    }

    protected override void Reset()
    {
        this.Renderers = this.FindLODs();
        // With no _lod children, one empty slot keeps Renderers and LevelLimits at length 1.
        if (this.Renderers.Length == 0) this.Renderers = new RendererArray[1];

        this.LevelLimits = new float[this.Renderers.Length];
        for (int i = 0; i < this.LevelLimits.Length; i++)
        {
            // Thresholds grow by 1000 per level: three LOD children give 1000, 2000 and 3000.
            this.LevelLimits[i] = 1000 * (i + 1);
        }
    }

    protected RendererArray[] FindLODs()
    {
        List<RendererArray> renderers = new List<RendererArray>();
        for (int i = 0; i < transform.childCount; i++)
        {
            GameObject c = transform.GetChild(i).gameObject;
            if (c.name.ToLower().Contains("_lod"))
            {
                Renderer[] r = c.GetComponentsInChildren<Renderer>();
                renderers.Add(new RendererArray(r));
            }
        }

        return renderers.ToArray();
    }
}

/// <summary>
/// Wraps a Renderer array so that a set per level can be serialized, since Unity does not serialize
/// arrays of arrays.
/// </summary>
[System.Serializable]
public class RendererArray
{
    public Renderer[] Elements;

    public RendererArray(Renderer[] elements)
    {
        this.Elements = elements;
    }
}
