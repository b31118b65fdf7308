/*
 * Holds one customization row's two step buttons and labels; UpdateIndex shows a position and
 * total, e.g. 3 and 8 as "3 / 8".
 */
using UnityEngine;
using UnityEngine.UI;


public class CustomizeAvatarOption : MonoBehaviour
{
    public Button leftButton;
    public Button rightButton;

    public Text propertyNameText;
    public Text propertyCountText;

    public void UpdateIndex(int index, int size)
    {
        propertyCountText.text = index + " / " + size;
    }
}
