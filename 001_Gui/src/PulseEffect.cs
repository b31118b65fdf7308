/*
 * Drives an expanding, fading, spinning sphere from Progress, which this component only clamps and
 * reads. Each frame the scale is FinalSphereRadius × Progress and the alpha is 1 − Progress. The
 * sphere rotates about an axis fixed in Start.
 */
using System;
using UnityEngine;

public class PulseEffect : MonoBehaviour
{
    public enum AxisMode
    {
        Random,
        Camera
    }

    public float Progress;
    public float FinalSphereRadius;
    public float AngularVelocity;
    public AxisMode Mode;

    Transform _transform;
    Renderer _renderer;
    Material _material;

    Vector3 revolvingAxis;

    void Start()
    {
        _transform = transform;
        _renderer = GetComponent<Renderer>();
        _material = _renderer.material;

        switch (Mode)
        {
            case AxisMode.Random:
                revolvingAxis = UnityEngine.Random.onUnitSphere;
                break;
            case AxisMode.Camera:
                // The axis points toward the camera as it was at Start and is not updated later.
                revolvingAxis = Camera.main.transform.position - transform.position;
                break;
        }
    }

    void Update()
    {
        Progress = Mathf.Clamp01(Progress);
        _transform.localScale = Vector3.one * FinalSphereRadius * Progress;
        transform.Rotate(revolvingAxis, AngularVelocity * Time.deltaTime, Space.World);

        Color color = GetComponent<Renderer>().material.GetColor("_TintColor");
        // For example, Progress 0.25 gives alpha 0.75 at a quarter of the final radius.
        color.a = 1f - Progress;
        _material.SetColor("_TintColor", color);
    }
}
