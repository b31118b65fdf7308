/*
 * Fades a faction-tinted sphere in and out according to how far the active camera is from it,
 * measured against the sphere's scale and the camera's field of view. When the object is enabled,
 * both the faction-colored renderers and the white renderer start fully transparent. Start then
 * applies the full faction color. Each frame after that, Update recomputes the fade and writes
 * "_TintColor" on every material, then resets the world rotation. The tint is the Colonial color
 * when the player's faction is Colonial, and the Cylon color for any other faction.
 */
using UnityEngine;

public class SystemMap3DDradisSphere : MonoBehaviour
{
    /// <summary>
    /// Upper bounds for the tint alpha; the fade factor in UpdateAlpha (0..1) is multiplied by
    /// these.
    /// </summary>
    private const float MAX_ALPHA_COLORED_PARTS = .51f;
    private const float MAX_ALPHA_WHITE_PART = .205f;

    private static readonly Color SPHERE_COLOR_COLONIAL = new Color(.3372549f, .40784314f, .5254902f, .21960784f);  // #56688638
    private static readonly Color SPHERE_COLOR_CYLON = new Color(.6117647f, .11764706f, .09411765f, .21960784f);  // #9c1e1838

    [SerializeField] private Renderer[] factionColoredRenderers;
    [SerializeField] private Renderer whitePartRenderer;

	private void Start()
	{
        SetFactionColor(FactionColor);
	}

    private Color FactionColor
    {
        get
        {
            // The alpha stored in these constants only survives until the first UpdateAlpha,
            // because SetColoredPartsAlpha overwrites it.
            return Game.Me.Faction == Faction.Colonial ? SPHERE_COLOR_COLONIAL : SPHERE_COLOR_CYLON;
        }
    }

    private void OnEnable()
    {
        SetColoredPartsAlpha(0);
        SetWhitePartAlpha(0);
    }

    private void SetColoredPartsAlpha(float alpha)
    {
        Color factionColor = FactionColor;
        factionColor.a = alpha;
        SetFactionColor(factionColor);
    }

    private void SetWhitePartAlpha(float alpha)
    {
        Color white = Color.white;
        white.a = alpha;
        whitePartRenderer.material.SetColor("_TintColor", white);
    }

    private void SetFactionColor(Color color)
    {
        foreach (Renderer renderer in factionColoredRenderers)
        {
            renderer.material.SetColor("_TintColor", color);
        }
    }

	private void Update()
	{
        UpdateAlpha();
        ResetRotation();
	}

    private void UpdateAlpha()
    {
        if (SpaceLevel.GetLevel() == null)
        {
            return;
        }

        if (SpaceLevel.GetLevel().cameraSwitcher == null)
        {
            return;
        }

        Camera camera = SpaceLevel.GetLevel().cameraSwitcher.GetActiveCamera();
        // Converts the field of view from degrees to radians: fov*PI/180, so a 60° view gives
        // about 1.047 rad.
        float angle = Mathf.PI / (180 / camera.fieldOfView);
        float sphereRadius = transform.localScale.x;
        // Distance at which the sphere's scale spans the view; with scale 100 and fov 60,
        // tan(0.5236)≈0.577, giving 100/1.155≈86.6, an outside edge of 173.2 and an inside edge of
        // 77.9.
        float distToSphere = sphereRadius / (2 * Mathf.Tan(angle / 2));
        float outSideEdge = 2 * distToSphere;
        float insideEdge = .9f * distToSphere;
        float distCameraToCenter = (camera.transform.position - transform.position).magnitude;
        float clampedDist = Mathf.Clamp(distCameraToCenter, insideEdge, outSideEdge);

        // 0: camera is at the inside edge == sphere is invisible
        // 1: camera is at the outside edge == sphere is fully visible
        float alpha = (clampedDist - insideEdge) / (outSideEdge - insideEdge);

        SetWhitePartAlpha(Mathf.Max(0, MAX_ALPHA_WHITE_PART * alpha));
        // Unlike the white part, the colored parts keep a 0.008 floor, so they stay faintly
        // visible even with the camera at the inside edge.
        SetColoredPartsAlpha(Mathf.Max(.008f, MAX_ALPHA_COLORED_PARTS * alpha));
    }

    private void ResetRotation()
    {
        // Reapplied every frame so that the sphere stays aligned with world axes whatever its
        // parent's rotation.
        transform.rotation = Quaternion.identity;
    }
}
