/*
 * Puts the fallback material on this object's renderer at start, then clears and rebuilds the
 * procedural material over several frames. Once processing ends, it copies the procedural
 * material's properties onto the renderer's material.
 */
using UnityEngine;
using System.Collections;

public class ShipSkinSubstanceTest : MonoBehaviour {

    public ProceduralMaterial procMaterial;
    public Material fallbackMaterial;

    void Start()
    {
        StartCoroutine(LoadProcMaterial());
    }

    IEnumerator LoadProcMaterial()
    {
        // assign fallback mat
        GetComponent<Renderer>().material = fallbackMaterial;

        // Without a procedural material, the fallback stays on the renderer.
        if (procMaterial != null)
        {
            procMaterial.ClearCache();
            procMaterial.RebuildTextures();

            while (procMaterial.isProcessing)
            {
                //asynchrounos material rebuild
                yield return null;
            }

            // assign new proc mat
            GetComponent<Renderer>().material.CopyPropertiesFromMaterial(procMaterial);
        }
    }
	
	void Update () {
	
	}
}
