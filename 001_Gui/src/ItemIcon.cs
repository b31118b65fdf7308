using UnityEngine;

/// <summary>
/// Shows an item's icon once its GUI card has loaded.
/// </summary>
public class ItemIcon : MonoBehaviour
{
    public UITexture iconImage;

    public void SetGUICard(GUICard guiCard)
    {
        guiCard.IsLoaded.AddHandler(() => iconImage.mainTexture = guiCard.GUIIconTexture);
    }
}
