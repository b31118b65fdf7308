/*
 * Plays a timed scan effect and then tints the object. BeginScan clones the current renderer with
 * a scan material, creates a ScannerScript object and ScannerEffect components, and schedules
 * OnScanningCompleted five seconds later. Completion destroys the clone and the scanner, applies
 * the stored tint and runs Complete once; a later renderer change re-applies the tint.
 */
using UnityEngine;

public class Scanned : SingleLODListener
{
    public delegate void ScanningCompletedCallback();
    const float scanningTime = 5f;

    public ScanningCompletedCallback Complete;
    GameObject scannedClone;
    ScannerScript scannerScript;
    Renderer _renderer;

    private Color? scanColor;

    private bool isBeingScanned;

    public void BeginScan(ItemCountable resource, SpaceObject scanningObject, Color scanColor)
    {
        // A call during a running scan is ignored and keeps the first scan's color.
        if (isBeingScanned)
        {
            return;
        }

        // Enable scanning effect
        if (this._renderer != null)
        {
            this.scannedClone = Instantiate(this._renderer.gameObject, this._renderer.transform.position,
                                            this._renderer.transform.rotation) as GameObject;
            if (null == this.scannedClone)
            {
                Debug.LogError("Scanned clone is NULL");
                return;
            }
            this.scannedClone.transform.parent = this.transform;
            // A 1.01 local scale enlarges the clone slightly within this object's space.
            this.scannedClone.transform.localScale = Vector3.one * 1.01f;
            // One new scan material is shared by every clone renderer, so with several children
            // the bump map of the last child that has one is the one shown.
            Material scanMat = new Material(SpaceExposer.GetInstance().scanMaterial);

            // protection for meshes that are multiple objects
            if (this._renderer.transform.childCount > 0)
            {
                // child prefabs. apply scan and normal mapping
                Renderer[] renderers = this.scannedClone.transform.GetComponentsInChildren<Renderer>();
                for (int i = 0; i <= renderers.Length - 1; i++)
                {
                    if (renderers[i].material.HasProperty("_BumpMap"))
                    {
                        scanMat.SetTexture("_BumpMap", renderers[i].material.GetTexture("_BumpMap"));
                    }
                    renderers[i].material = scanMat;
                }
            }
            else
            {
                // pick up normal map from normal material
                if (this._renderer.material.HasProperty("_BumpMap"))
                {
                    scanMat.SetTexture("_BumpMap", this._renderer.material.GetTexture("_BumpMap"));
                }
                this.scannedClone.GetComponent<Renderer>().material = scanMat;
            }

            this.scannerScript = new GameObject().AddComponent<ScannerScript>();
            this.scannerScript.ScannedObject = base.transform;
            this.scannerScript.ScanningObject = scanningObject;

            // Compute radius for the scanning effect
            float boundsRadius = Mathf.Max(GetComponent<Collider>().bounds.size.x,
                GetComponent<Collider>().bounds.size.y);
            // The radius is the largest side of the collider bounds: bounds of 10 by 4 by 6 give
            // 10, and a scanner Distance of 20.
            boundsRadius = Mathf.Max(boundsRadius, GetComponent<Collider>().bounds.size.z);

            this.scannerScript.Distance = boundsRadius * 2f;
            // The wave color is always the caller's scanColor, even for an empty resource; only
            // the final tint switches to dark red.
            this.AddScanningEffect(this.scannedClone, scanColor, boundsRadius);

            // protection for meshs that are multiple objects
            if (this.scannedClone.transform.childCount > 0)
            {
                // child prefabs. apply scan and normal mapping
                for (int i = 0; i <= this.scannedClone.transform.childCount - 1; i++)
                {
                    // Direct children of the clone get their own ScannerEffect as well; deeper
                    // descendants do not.
                    this.AddScanningEffect(this.scannedClone.transform.GetChild(i).gameObject, scanColor, boundsRadius);
                }
            }
        }

        // The tint is only stored here and is applied when the scan completes or the renderer
        // changes.
        if (null != resource && resource.Count > 0)
        {
            // if we have resources show the scan color.
            this.scanColor = scanColor;
        }
        else
        {
            // if node is empth show dark red
            this.scanColor = new Color(0.5f, 0.0f, 0.0f);
        }

        this.isBeingScanned = true;
        // Invoke calls OnScanningCompleted by name after scanningTime seconds.
        Invoke("OnScanningCompleted", scanningTime);
    }

    private void AddScanningEffect(GameObject sClone, Color scanColor, float radius)
    {
        ScannerEffect effect = sClone.AddComponent<ScannerEffect>();
        effect.radius = radius;
        effect.scannerPosition = this.scannerScript.transform;
        effect.waveColor = scanColor; // actual resource's color
    }

    void OnDisable()
    {
        // Disabling tears down the clone and the scanner object early.
        if (this.scannedClone != null) Destroy(this.scannedClone);
        if (this.scannerScript != null) Destroy(this.scannerScript.gameObject);
    }
    
    void OnScanningCompleted()
    {
        if (this.scannedClone != null) Destroy(this.scannedClone);
        if (this.scannerScript != null) Destroy(this.scannerScript.gameObject);
        this.SetScanColor();
        if (this.Complete != null) this.Complete();
        // Complete is cleared after the call, so each registered callback fires for one scan only.
        this.Complete = null;
        this.isBeingScanned = false;
    }
    
    private void OnRendererNulled()
    {
        this._renderer = null;
    }

    private void OnRendererChanged(Renderer[] newRenderers)
    {
        // Only the first renderer of the new set is tracked; re-tinting it keeps the scan result
        // across LOD switches.
        this._renderer = newRenderers[0];
        this.SetScanColor();
    }

    private void SetScanColor()
    {
        // Nothing is tinted before a scan has stored a color or while no renderer is tracked.
        if (!this.scanColor.HasValue) return;

        if (null == this._renderer) return;

        // protection for meshs that are multiple objects
        if (this._renderer.transform.childCount == 0)
        {
            this._renderer.material.color = this.scanColor.Value;
        }
        else
        {
            // GetComponentsInChildren includes the renderer's own GameObject, so the parent and
            // all its descendants are tinted.
            Renderer[] renderers = this._renderer.transform.GetComponentsInChildren<Renderer>();
            if (renderers.Length == 0) return;

            for (int i = 0; i <= renderers.Length - 1; i++)
            {
                renderers[i].material.color = this.scanColor.Value;
            }
        }
    }
}
