/*
 * Shows one price entry as a resource icon loaded from Resources next to a formatted cost.
 */
using UnityEngine;

public class PriceTagNgui : MonoBehaviour
{
    [SerializeField]
    private UI2DSprite resourceIcon;

    [SerializeField]
    private UILabel cost;

    public void SetResourceIcon(string iconPath)
    {
        var texture = (Texture2D)Resources.Load(iconPath);
        // The sprite covers the whole texture with a centred pivot, and the widget is resized to
        // the texture's pixel size.
        resourceIcon.sprite2D = Sprite.Create(texture, new Rect(0f, 0f, texture.width, texture.height), new Vector2(0.5f, 0.5f));
        resourceIcon.SetDimensions(texture.width, texture.height);
    }

    public void SetCost(float amount)
    {
        // Always one decimal place and at least one integer digit, for example 3 gives "3.0" and
        // 12.34 gives "12.3".
        cost.text = amount.ToString("#0.0");
    }
}
