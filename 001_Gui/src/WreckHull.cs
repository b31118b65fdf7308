/*
 * Makes a hull look wrecked at start. Every material on every child renderer gets _Damage set to 1
 * and its _GlowMap cleared, where the shader has those properties.
 */
using UnityEngine;

public class WreckHull : MonoBehaviour
{
	// Use this for initialization
	void Start () 
	{
		Renderer[] objRendererList = gameObject.GetComponentsInChildren<Renderer>();
		foreach(Renderer objRenderer in objRendererList)
		{
			// Renderer.materials returns per-renderer instances, so shared material assets stay
			// unchanged.
			Material[] materials = objRenderer.materials;
			foreach(Material material in materials)
            {
                if (material.HasProperty("_Damage"))
                {
                    material.SetFloat("_Damage", 1f);
                }

                if (material.HasProperty("_GlowMap"))
                {
                    material.SetTexture("_GlowMap", null);
                }
            }
		}
	}
}
