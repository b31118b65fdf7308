/*
 * Animates one part of an explosion, chosen by componentType: a camera-facing flash or two
 * counter-rotating shockwave rings. Start picks the per-frame routine and reads the starting tint.
 * Each frame the size grows by effectSpeed per second and the tint alpha falls as size nears
 * effectSize. At that point the targets and this component are destroyed. Because sharedMaterial
 * is written, the alpha reaches every renderer that uses that material.
 */
using UnityEngine;

public class NuclearExplosion : MonoBehaviour
{
    delegate void TComponentUpdate();

    public GameObject targetObject;
    public GameObject targetObject2;
    public ComponentType componentType;
    /// <summary>
    /// Set once in Start and called by Update; Undefined maps to an empty routine.
    /// </summary>
    TComponentUpdate ComponentUpdate;
    public float effectSpeed = 100f;
    public float effectSize = 100f;
    public float effectRotationSpeed = 1f;
    float opacity;
    float opacityTimer;
    float rotation;
    float size = 0.01f;
    Color color;

    void Start()
    {
        switch (componentType)
        {
            case ComponentType.Undefined:
                ComponentUpdate = Update_Undefined;
                break;
            case ComponentType.Flash:
            case ComponentType.FlashSlow:
                // Starts at size 0.01 so the effect grows from a point.
                targetObject.transform.localScale = new Vector3(size, size, 1);
                ComponentUpdate = Update_Flash;
                break;
            case ComponentType.Shockwave:
                targetObject.transform.localScale = new Vector3(size, size, 1);
                targetObject2.transform.localScale = new Vector3(size, size, 1);
                ComponentUpdate = Update_Shockwave;
                break;
        }
        color = targetObject.GetComponent<Renderer>().sharedMaterial.GetColor("_TintColor");
    }

    void Update()
    {
        ComponentUpdate();
    }

    void Update_Undefined() { }

    void Update_Flash()
    {
        float num = effectSpeed * Time.deltaTime;
        size += num;
        // For example, effectSpeed 100 and effectSize 100 reach full size in about one second,
        // with opacity 0.5 halfway.
        opacityTimer = size / effectSize;
        if (componentType == ComponentType.FlashSlow)
        {
            opacity = Mathf.Lerp(1, 0, opacityTimer);
        }
        else
        {
            opacity = Mathf.Lerp(1, 0, opacityTimer);
        }
        color.a = opacity;
        targetObject.GetComponent<Renderer>().sharedMaterial.SetColor("_TintColor", color);
        targetObject.transform.localScale = new Vector3(size, 1, size);
        // Turns toward the camera, then tilts 90 degrees so the local up axis faces it, which is
        // why the scale uses x and z.
        targetObject.transform.LookAt(Camera.main.transform.position);
        targetObject.transform.Rotate(Vector3.left, 90);
        if (size >= effectSize)
        {
            Destroy(targetObject);
            Destroy(this);
        }
    }

    void Update_Shockwave()
    {
        float num = effectSpeed * Time.deltaTime;
        size += num;
        // The accumulated angle is applied every frame, so the spin speeds up over the effect's
        // life.
        rotation += effectRotationSpeed * effectSpeed * Time.deltaTime;
        opacityTimer = size / effectSize;
        // Shockwave alpha starts at 0.5, not 1.
        opacity = Mathf.Lerp(0.5f, 0, opacityTimer);
        color.a = opacity;
        targetObject.GetComponent<Renderer>().sharedMaterial.SetColor("_TintColor", color);
        targetObject.transform.localScale = new Vector3(size, size, 1);
        targetObject.transform.Rotate(Vector3.forward, rotation);
        targetObject2.GetComponent<Renderer>().sharedMaterial.SetColor("_TintColor", color);
        targetObject2.transform.localScale = new Vector3(size, size, 1);
        // The opposite sign spins the second ring the other way.
        targetObject2.transform.Rotate(Vector3.forward, -rotation);
        if (size >= effectSize)
        {
            Destroy(targetObject);
            Destroy(targetObject2);
            Destroy(this);
        }
    }

    public enum ComponentType
    {
        Undefined,
        Flash,
        FlashSlow,
        Shockwave
    }
}
