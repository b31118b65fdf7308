using UnityEngine;

// A sticker place on a ship model: the renderer at the spot shows the sticker's texture.
public class DecalSpot : Spot
{
    private readonly Renderer renderer;

    public DecalSpot(SpotDesc spotDesc, GameObject gameObject) : base(spotDesc, gameObject)
    {
        renderer = gameObject.GetComponentInChildren<Renderer>();
    }

    public Texture Texture
    {
        set
        {
            if (renderer != null)
            {
                renderer.material.mainTexture = value;
            }
        }
    }

    public void Show()
    {
        if (renderer != null)
        {
            renderer.enabled = true;
        }
    }

    public void Hide()
    {
        if (renderer != null)
        {
            renderer.enabled = false;
        }
    }
}
