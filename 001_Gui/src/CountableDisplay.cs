/*
 * Shows an item's icon and amount, plus its name when a name label is wired; the ItemCountable
 * overload passes its GUI card and count to the card-and-amount overload.
 */
using Gui;
using UnityEngine;

public class CountableDisplay : MonoBehaviour
{
    [SerializeField]
    private ItemIcon icon;

    [SerializeField]
    private UILabel amountLabel;

    [SerializeField]
    private UILabel nameLabel;

    public UILabel AmountLabel
    {
        get
        {
            return amountLabel;
        }
    }

    public void DisplayAmount(GUICard guiCard, uint amount)
    {
        icon.SetGUICard(guiCard);
        AmountLabel.text = amount.ToString();

        if (nameLabel != null)
        {
            nameLabel.text = guiCard.Name;
        }
    }

    public void DisplayAmount(ItemCountable countable)
    {
        this.DisplayAmount(countable.ItemGUICard, countable.Count);
    }
}
