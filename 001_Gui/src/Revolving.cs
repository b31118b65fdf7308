/*
 * Spins this object around Axis at Velocity degrees per second in world space, but only while its
 * renderer is visible to a camera; the tracked renderer follows LOD changes through
 * OnRendererNulled and OnRendererChanged.
 */
using UnityEngine;

public class Revolving : SingleLODListener
{
    /// <summary>
    /// Chooses random velocity and axis. If you use custom values
    /// set this to false before Start method called
    /// </summary>
    public bool RandomVelocity = true;
    public bool RandomAxis = true;

    /// <summary>
    /// Final values
    /// </summary>
    public float Velocity;
    public float MinVelocity;
    public float MaxVelocity;
    public Vector3 Axis;

    Renderer _renderer;

    protected override void Awake()
    {
        base.Awake();
        if (this.RandomAxis) this.Axis = Random.onUnitSphere;
        // Random values are drawn once in Awake, so later edits to MinVelocity or MaxVelocity have
        // no effect.
        if (this.RandomVelocity) this.Velocity = Random.Range(this.MinVelocity, this.MaxVelocity);

        this._renderer = GetComponent<Renderer>();
    }

    protected virtual void Update()
    {
        if (this._renderer != null && this._renderer.isVisible)
        {
            Rotate();
        }
    }

    protected void Rotate()
    {
        // With Velocity 30 and a 60 fps frame of about 0.0167 s, each frame turns 0.5 degrees.
        transform.Rotate(Axis, Velocity * Time.deltaTime, Space.World);
    }

    protected override void OnSwitched(bool value)
    {
        this.enabled = value;
    }

    private void OnRendererNulled()
    {
        this._renderer = null;
    }

    private void OnRendererChanged(Renderer[] newRenderers)
    {
        this._renderer = newRenderers[0];
    }
}
