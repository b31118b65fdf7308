/*
 * Spins the object about its own up axis by horizontal mouse movement while the left button is
 * held, ignoring drags over UI and tiny moves.
 */
using UnityEngine;
using UnityEngine.EventSystems;


public class Turntable : MonoBehaviour
{
    private EventSystem eventSystem;

    private void Start()
    {
        eventSystem = FindObjectOfType<EventSystem>();   
    }

    private void Update()
    {
        if (!Input.GetMouseButton(0))
        {
            return;
        }

        if (eventSystem.IsPointerOverGameObject())
        {
            return;
        }

        var deltaX = Input.GetAxis("Mouse X");
        if (Mathf.Abs(deltaX) < 0.01f)
        {
            return;
        }

        // The sign reverses the drag direction; e.g. deltaX 2 turns by -10 degrees.
        transform.RotateAround(transform.position, transform.up, -deltaX * 5);
    }
}
