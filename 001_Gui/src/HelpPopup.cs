/*
 * Dialog box that shows a tutorial tip's title and body with a fixed okay label and a "do not show
 * again" toggle. Timer and cancel text are ignored, and SetOkayDelegate links a callback to the
 * box's close action.
 */
using UnityEngine;
using UnityEngine.UI;
using Gui;
using Bigpoint.Core.Mvc.Messaging;

public class HelpPopup : DialogBoxUi
{

    [SerializeField]
    private TMPro.TextMeshProUGUI headerText;
    [SerializeField]
    private TMPro.TextMeshProUGUI okButtonText;
    [SerializeField]
    private TMPro.TextMeshProUGUI messageText;
    [SerializeField]
    private Toggle doNotShowAgainToggle;
    [SerializeField]
    private TMPro.TextMeshProUGUI doNotShowAgainLabel;

    private AnonymousDelegate onOkay;

    protected override void Awake()
    {
        base.Awake();
        // Ticking the toggle sends ShowPopups as false and unticking sends true.
        doNotShowAgainToggle.onValueChanged.AddListener((bool check) =>
            {
                FacadeFactory.GetInstance().SendMessage(new ChangeSettingMessage(UserSetting.ShowPopups, !check, true));
            });
    }

    protected override void SetTimerText( string text )
    {
        //skip
    }
    public override void ShowTimer(bool show)
    {
        //skip
    }

    protected override void SetCancelButtonText(string text)
    {
        //skip
    }
    protected override void SetMainText(string mainText)
    {
        // The toggle label is localized again each time the body is set.
        doNotShowAgainLabel.text = BsgoLocalization.Get("bgo.tip_popup.hide_popup");
        messageText.text = mainText;
    }

    protected override void SetTitleText( string text )
    {
        headerText.text = text;
    }

    protected override void SetOkButtonText(string text)
    {
        // The text passed in is ignored in favour of a fixed localized label.
        okButtonText.text = BsgoLocalization.Get("bgo.tip_popup.okay");
    }

    public void SetOkayDelegate(AnonymousDelegate onOkay)
    {
        this.onOkay = onOkay;
        // The callback runs on any close, whatever the result, not only when okay is pressed.
        AddOnClosedAction(OnHelpPopupClosed);
    }

    private void OnHelpPopupClosed(MessageBoxActionType result)
    {
        if (onOkay != null)
        {
            onOkay();
        }
    }
}
