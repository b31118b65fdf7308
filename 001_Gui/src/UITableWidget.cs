using UnityEngine;

/// <summary>
/// Lays its active children out in a row or a column of equal cells, from its corner or centred
/// on it, and can be anchored to another widget.
/// </summary>
public class UITableWidget : MonoBehaviour
{
    private UITableWidgetLayout layout;
    private Vector2 cellSize;
    private UIOrigin origin;

    public void SetLayout(UITableWidgetLayout layout, Vector2 cellSize, UIOrigin origin)
    {
        this.layout = layout;
        this.cellSize = cellSize;
        this.origin = origin;
    }

    public void Reposition()
    {
        int count = 0;
        foreach (Transform child in transform)
        {
            if (child.gameObject.activeSelf)
            {
                count++;
            }
        }
        Vector2 step = layout == UITableWidgetLayout.Horizontal ? new Vector2(cellSize.x, 0f) : new Vector2(0f, -cellSize.y);
        Vector2 position = origin == UIOrigin.Centered ? -step * (count - 1) / 2f : Vector2.zero;
        foreach (Transform child in transform)
        {
            if (child.gameObject.activeSelf)
            {
                child.localPosition = new Vector3(position.x, position.y, child.localPosition.z);
                position += step;
            }
        }
    }

    public void AnchorTo(UIWidget widget, UIAnchor.Side side, int x, int y)
    {
        UIAnchor anchor = gameObject.GetComponent<UIAnchor>();
        if (anchor == null) anchor = gameObject.AddComponent<UIAnchor>();
        anchor.container = widget != null ? widget.gameObject : null;
        anchor.side = side;
        anchor.pixelOffset = new Vector2(x, y);
    }
}
