/*
 * Shows paged radio messages from a pilot, built with NGUI. The main-text and hint-text setters
 * only store strings, and DisplayMessageText combines them into the message label, so it must run
 * after both setters. Enabling either navigation button also decides whether the page indicator is
 * visible. ShowOkButton has no effect in this view.
 */
using UnityEngine;

public class RadioMessageBoxNgui : RadioMessageBoxUi
{
    [SerializeField]
    private UILabel okButtonLabel;

    [SerializeField]
    private UILabel messageLabel;

    [SerializeField]
    private UI2DSprite hintImage;

    [SerializeField]
    private UI2DSprite npcPortrait;

    [SerializeField]
    private UILabel npcNameLabel;

    [SerializeField]
    private UIButton navButtonLeft;

    [SerializeField]
    private UIButton navButtonRight;

    [SerializeField]
    private GameObject pageIndexGroup;

    [SerializeField]
    private UILabel pageIndexLabel;

    /// <summary>
    /// Both strings are buffered until DisplayMessageText. They start empty, so an early call shows
    /// only the blank-line separator and an empty colour block.
    /// </summary>
    private string mainText = string.Empty;
    private string hintText = string.Empty;

    protected override void SetOkButtonText(string text)
    {
        okButtonLabel.text = text;
    }

    protected override void SetMainText(string mainText)
    {
        this.mainText = mainText;
    }

    protected override void SetHintText(string hintText)
    {
        this.hintText = hintText;
    }

    /// <summary>
    /// The sprite spans the whole texture with a centred pivot, and the widget keeps its existing
    /// size.
    /// </summary>
    protected override void SetHintImage2D(Texture2D hintImageTex2D)
    {
        hintImage.sprite2D = Sprite.Create(hintImageTex2D, new Rect(0f, 0f, hintImageTex2D.width, hintImageTex2D.height), new Vector2(0.5f, 0.5f));
    }

    protected override void ShowHintImage(bool isVisible)
    {
        hintImage.enabled = isVisible;
    }

    protected override void ShowOkButton(bool isVisible)
    {
    }

    protected override void EnableLeftNavigationButton(bool isEnabled)
    {
        navButtonLeft.isEnabled = isEnabled;
        // Each navigation setter re-evaluates the indicator from both buttons' current states, so
        // the final visibility doesn't depend on which button is set first.
        UpdateNavigationElements();
    }

    protected override void EnableRightNavigationButton(bool isEnabled)
    {
        navButtonRight.isEnabled = isEnabled;
        UpdateNavigationElements();
    }

    private void UpdateNavigationElements()
    {
        // Only show navigation elements if there is more than 1 page
        var showNavigationElements = navButtonLeft.isEnabled || navButtonRight.isEnabled;
        // RadioMessageBoxUi disables left on the first page and right on the last, so a single
        // page disables both and hides the group.
        pageIndexGroup.gameObject.SetActive(showNavigationElements);
    }

    protected override void SetNavigationLabel(string navPageIndex)
    {
        pageIndexLabel.text = navPageIndex;
    }

    protected override void SetPilotName(string pilotName)
    {
        npcNameLabel.text = pilotName;
    }

    protected override void SetPilotPortrait(Texture2D portrait)
    {
        npcPortrait.sprite2D = Sprite.Create(portrait, new Rect(0f, 0f, portrait.width, portrait.height), new Vector2(0.5f, 0.5f));
    }

    protected override void DisplayMessageText()
    {
        // The hint takes the special-text colour of whichever colour scheme is current at display
        // time.
        var hintColor = ColorManager.currentColorScheme.Get(WidgetColorType.TEXT_SPECIAL);
        string colorHex = Gui.Tools.ColorToHexRGB(hintColor);

        // NGUI colour markup: the hex tag starts the hint colour and "[-]" ends it, so only the
        // hint is coloured and it sits one blank line below the main text.
        messageLabel.text = mainText + "\n\n[" + colorHex + "]" + hintText + "[-]";
    }
}
