/*
 * Displays one reward item as an icon and an amount. The icon stays hidden until the item's card
 * signals that it has loaded, and then its sprite is taken from the card. A null card leaves the
 * icon hidden.
 */
using UnityEngine;
using Gui;

public class SectorEventRewardItemUgui : MonoBehaviour
{
    [SerializeField]
    UnityEngine.UI.Image rewardIcon;
    [SerializeField]
    TMPro.TextMeshProUGUI amountText;

    public void SetContent(GUICard guiCard, string amount)
    {
        // The icon is hidden first so nothing shows before the card's sprite is ready.
        this.rewardIcon.enabled = false;

        this.GuiCard = guiCard;

        this.amountText.text = amount;
    }

    private GUICard guiCard;
    public GUICard GuiCard
    {
        get
        {
            return this.guiCard;
        }
        set
        {
            this.guiCard = value;

            if (guiCard != null)
            {
                // SetupSprite runs through the card's IsLoaded signal rather than immediately.
                this.guiCard.IsLoaded.AddHandler(new SignalHandler(this.SetupSprite));
            }
            else
            {
                this.SetupSprite();
            }
        }
    }

    private void SetupSprite()
    {
        // With a card, the icon is enabled and given the card's sprite; with a null card, it ends
        // up disabled.
        this.rewardIcon.enabled = true;
        if (this.guiCard != null)
        {
            this.rewardIcon.sprite = UguiTools.GetSpriteForCard(this.guiCard);
        }
        else
        {
            this.rewardIcon.enabled = false;
        }
    }
}
