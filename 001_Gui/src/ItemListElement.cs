using UnityEngine;

/// <summary>
/// One row of an item list: icon, amount and name.
/// </summary>
public class ItemListElement : MonoBehaviour
{
    [SerializeField]
    private ItemIcon icon;

    [SerializeField]
    private UILabel amountLabel;

    [SerializeField]
    private UILabel nameLabel;

    // The name gets what is left of the row's width.
    public void SetItem(GUICard guiCard, uint amount, int width)
    {
        icon.SetGUICard(guiCard);
        amountLabel.text = amount.ToString();
        guiCard.IsLoaded.AddHandler(() => nameLabel.text = guiCard.Name);
        nameLabel.width = width - amountLabel.width - icon.iconImage.width;
    }
}
