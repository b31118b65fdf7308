/*
 * Moves the target by each drag's pointer delta, and on every enable after the first Start puts it
 * back at the local position recorded in Start.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class Draggable : MonoBehaviour, IDragHandler
{
    public RectTransform target;
    private Vector3 startPosition;
    private bool started;

    private void Start()
    {
        startPosition = target.localPosition;
        started = true;
    }

    public void OnDrag(PointerEventData eventData)
    {
        target.position += new Vector3(eventData.delta.x, eventData.delta.y);
    }

    private void OnEnable()
    {
        if (started)
            target.localPosition = startPosition;
    }
}
