/*
 * Fills a yes/no dialog built with NGUI, where each override writes one string into one label for
 * the header, message, OK button, cancel button or countdown timer.
 */
using UnityEngine;

public class DialogBoxNgui : DialogBoxUi
{
    [SerializeField]
    private UILabel headerLabel;

    [SerializeField]
    private UILabel okButtonLabel;

    [SerializeField]
    private UILabel cancelButtonLabel;

    [SerializeField]
    private UILabel messageLabel;

    [SerializeField]
    private UILabel timerLabel;

    protected override void SetOkButtonText(string text)
    {
        okButtonLabel.text = text;
    }

    protected override void SetCancelButtonText(string text)
    {
        cancelButtonLabel.text = text;
    }

    protected override void SetTitleText(string text)
    {
        headerLabel.text = text;
    }

    protected override void SetMainText(string mainText)
    {
        messageLabel.text = mainText;
    }

    protected override void SetTimerText(string timeLeftText)
    {
        timerLabel.text = timeLeftText;
    }

    public override void ShowTimer(bool show)
    {
        // Only the label's enabled flag changes and its GameObject stays active, so SetTimerText
        // keeps updating the text while it is hidden.
        timerLabel.enabled = show;
    }
}
