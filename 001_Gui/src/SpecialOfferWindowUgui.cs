/*
 * Fills the special-offer window built with uGUI and TextMeshPro, where each override writes one
 * value into one serialized Image or text component.
 */
using UnityEngine;
using UnityEngine.UI;

public class SpecialOfferWindowUgui : SpecialOfferWindowUi
{
    [SerializeField]
    private Image offerIcon;

    [SerializeField]
    private TMPro.TextMeshProUGUI headerText;

    [SerializeField]
    private TMPro.TextMeshProUGUI timerText;

    [SerializeField]
    private Image offerImage;

    [SerializeField]
    private TMPro.TextMeshProUGUI mainText;

    [SerializeField]
    private TMPro.TextMeshProUGUI okButtonText;

    protected override void SetOkButtonText(string text)
    {
        okButtonText.text = text;
    }

    protected override void SetMainText(string text)
    {
        mainText.text = text;
    }

    protected override void SetOfferIcon(Sprite iconSprite)
    {
        // Assigning the sprite doesn't resize the Image, so its size comes from the prefab layout.
        offerIcon.sprite = iconSprite;
    }

    protected override void SetHeaderText(string text)
    {
        headerText.text = text;
    }

    protected override void SetTimerText(string text)
    {
        timerText.text = text;
    }

    protected override void SetOfferImage(Sprite offerSprite)
    {
        // As with the icon, the image keeps the size set in the prefab.
        offerImage.sprite = offerSprite;
    }
}
