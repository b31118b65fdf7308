/*
 * uGUI version of a collapsible combo-box header. The base class tracks the state and calls these
 * setters, which set the Text and swap the button Image between the two serialized sprites.
 */
using UnityEngine;
using UnityEngine.UI;

public class ComboBoxHeaderUgui : ComboBoxHeaderUi {

    [SerializeField]
    Text headerLabel;
    [SerializeField]
    Image buttonCollapseImage;
    [SerializeField]
    Sprite collapsedImageSrc;
    [SerializeField]
    Sprite uncollapsedImageSrc;

    public override void SetHeaderText(string headerText) {
        headerLabel.text = headerText;
    }

    public override void SetButtonImageCollapsed() {
        buttonCollapseImage.sprite = collapsedImageSrc;
    }

    public override void SetButtonImageUncollapsed() {
        buttonCollapseImage.sprite = uncollapsedImageSrc;
    }
}
