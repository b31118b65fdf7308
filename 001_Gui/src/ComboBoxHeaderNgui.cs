/*
 * NGUI version of a collapsible combo-box header. The base class tracks the state and calls these
 * setters, which set the label and swap the button sprite between the two serialized images.
 */
using UnityEngine;

public class ComboBoxHeaderNgui : ComboBoxHeaderUi {

    [SerializeField]
    UILabel headerLabel;
    [SerializeField]
    UI2DSprite buttonCollapseImage;
    [SerializeField]
    Sprite collapsedImageSrc;
    [SerializeField]
    Sprite uncollapsedImageSrc;

    public override void SetHeaderText(string headerText) {
        headerLabel.text = headerText;
    }

    public override void SetButtonImageCollapsed() {
        buttonCollapseImage.sprite2D = collapsedImageSrc;
    }

    public override void SetButtonImageUncollapsed() {
        buttonCollapseImage.sprite2D = uncollapsedImageSrc;
    }
}
