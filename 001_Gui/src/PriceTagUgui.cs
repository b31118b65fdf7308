/*
 * One price entry in a buy box: a resource icon loaded from Resources and turned into a sprite,
 * plus the cost as text.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class PriceTagUgui : MonoBehaviour
{
    [SerializeField]
    private Image resourceIcon;

    [SerializeField]
    private TextMeshProUGUI cost;

    public void SetResourceIcon( string iconPath )
    {
        var iconTexture2D = (Texture2D) Resources.Load( iconPath );

        resourceIcon.sprite = Sprite.Create( iconTexture2D, new Rect( 0.0f, 0.0f, iconTexture2D.width, iconTexture2D.height ), new Vector2( 0.5f, 0.5f ) );
    }

    public void SetCost( float amount )
    {
        // Always shows one decimal place: for example, 12.34 becomes 12.3 and 5 becomes 5.0.
        cost.text = amount.ToString( "#0.0" );
    }
}
