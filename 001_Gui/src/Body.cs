using UnityEngine;


/// <summary>
/// The Body class displays only the LOD it is dependent to
/// </summary>
[AddComponentMenu("+LOD/Body")]
public class Body : MultiLODListener
{
    /// <summary>
    /// Renderers
    /// </summary>
    public Renderer[] Renderers;

    /// <summary>
    /// The active renderer. Might be null.
    /// </summary>
    private Renderer activeRenderer;

    public Renderer ActiveRenderer
    {
        get
        {
            return this.activeRenderer;
        }
    }

    private void DisableRenderers()
    {
        if (this.Renderers == null) return;
        for (int i = 0; i < this.Renderers.Length; i++)
        {
            this.UpdateRendersAndChilderen(this.Renderers[i], false);
        }
    }

    /// <summary>
    /// Updates the renders and childeren. Enables or Disables them together with there materials.
    /// </summary>
    /// <param name="render">Render.</param>
    /// <param name="isEnabled">If set to <c>true</c> is enabled.</param>
    private void UpdateRendersAndChilderen(Renderer render, bool isEnabled)
    {
        if (null == render) return;
        render.enabled = isEnabled;
        if (render.transform.childCount == 0) return;

        Renderer[] childeren = render.transform.GetComponentsInChildren<Renderer>();
        if (childeren == null) return;
        for (int i = 0; i <= childeren.Length - 1; i++)
        {
            childeren[i].GetComponent<Renderer>().enabled = isEnabled;
        }
    }

    protected override void Awake()
    {
        // Every LOD renderer starts hidden; only OnLevelChanged turns one back on, so a model
        // shows nothing until a level is applied.
        this.DisableRenderers();
        base.Awake();
    }

    public void ReloadSkin()
    {
        // Re-applies the current level so a swapped skin or material set becomes visible without a
        // distance change.
        this.OnLevelChanged();
    }

    protected override void OnLevelChanged()
    {
        // Disable old LOD and sub-objects
        if (this.activeRenderer != null)
        {
            // Hiding the previous LOD first means at most one LOD set is visible, even when the
            // new level has no renderer.
            this.UpdateRendersAndChilderen(this.activeRenderer, false);
            this.activeRenderer = null;
            // Listeners such as Revolving and Scanned drop their cached renderer here, before a
            // new one is announced.
            SendMessage("OnRendererNulled", SendMessageOptions.DontRequireReceiver);
        }

        // Enable new LOD and sub-objects.
        // If we have too much LODs notify about it but not fail with exception.
        if (this.Level < this.Renderers.Length)
        {
            this.UpdateRendersAndChilderen(this.Renderers[this.Level], true);
            this.activeRenderer = this.Renderers[this.Level];
            if (this.activeRenderer == null) return;
            // Set again after the helper so the root renderer stays enabled even if its child loop
            // also covers it.
            this.activeRenderer.enabled = true;
            SendMessage("OnRendererChanged", new Renderer[] { this.activeRenderer }, SendMessageOptions.DontRequireReceiver);
        }
    }

    protected override void Reset()
    {
        Log.DebugInfo("** Resetting: " + gameObject.name);
        this.Renderers = this.FindLODs();
        // With no child named "_lod" a single null slot is kept so LevelLimits still gets one
        // entry; the helper skips a null renderer.
        if (this.Renderers.Length == 0) this.Renderers = new Renderer[1];

        this.LevelLimits = new float[this.Renderers.Length];
        for (int i = 0; i < this.LevelLimits.Length; i++)
        {
            // Default thresholds grow by 1000 per level: 1000, 2000, 3000 for three LODs.
            this.LevelLimits[i] = 1000 * (i + 1);
        }
    }

    private Renderer[] FindLODs()
    {
        System.Collections.Generic.List<Renderer> renderers = new System.Collections.Generic.List<Renderer>();
        for (int i = 0; i < transform.childCount; i++)
        {
            GameObject c = transform.GetChild(i).gameObject;
            // Any child whose lowercased name contains "_lod" counts, in child order, so sibling
            // order decides the level index.
            if (c.name.ToLower().Contains("_lod"))
            {
                // Only the first renderer found under the LOD child is kept; the rest are switched
                // with it as its children.
                Renderer r = c.GetComponentInChildren<Renderer>();
                renderers.Add(r);
            }
        }

        return renderers.ToArray();
    }
}
