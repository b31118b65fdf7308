/*
 * Builds the per-level renderer sets from child paths set in the inspector and hides every
 * renderer found, before MultiBody's Awake runs on those sets.
 */
using UnityEngine;

public class BodyStringRef : MultiBody
{
    public string[] rendererPath;

    protected override void Awake()
    {
        this.Renderers = new RendererArray[rendererPath.Length];

        for (int i = 0; i < rendererPath.Length; i++)
        {
            // FindChild resolves the string as a name or slash-separated path below this
            // transform; a miss logs an error and leaves Renderers[i] null.
            Transform childTransform = transform.FindChild(rendererPath[i]);
            if (childTransform == null)
            {
                Debug.LogError(name + " encountered NULL childTransform in BodyStringRef - Invalid RendererPath: " + rendererPath[i]);
            }
            else
            {
                GameObject o = childTransform.gameObject;
                Renderer[] rend = o.GetComponentsInChildren<Renderer>();
                for (int j = 0; j < rend.Length; j++)
                {
                    rend[j].enabled = false;
                }

                this.Renderers[i] = new RendererArray(rend);
            }
        }

        base.Awake();
    }
}
