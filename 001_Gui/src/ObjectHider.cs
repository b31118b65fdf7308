/*
 * Keeps its object invisible by forcing localScale to zero while enabled, and restores the last
 * nonzero scale when disabled or destroyed. LateUpdate first records any scale that other code set
 * this frame, then zeroes it again.
 */
using UnityEngine;

public class ObjectHider : MonoBehaviour
{
    private Vector3 scaleBackupped;

    private void Awake()
    {
        this.scaleBackupped = this.transform.localScale;
    }

    private void LateUpdate()
    {
        if (transform.localScale != Vector3.zero)
        {
            this.scaleBackupped = transform.localScale;
        }
        this.Hide();
    }

    private void OnEnable()
    {
        this.Hide();
    }

    private void OnDisable()
    {
        this.Unhide();
    }

    private void OnDestroy()
    {
        this.Unhide();
    }

    private void Hide()
    {
        this.transform.localScale = Vector3.zero;
    }

    private void Unhide()
    {
        this.transform.localScale = scaleBackupped;
    }
}
