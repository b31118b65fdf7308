/*
 * Fills a single-button notification built with NGUI, where each override writes one string into
 * the header, message, OK button or timer label.
 */
using UnityEngine;

public class NotifyBoxNgui : NotifyBoxUi
{
    [SerializeField]
    private UILabel headerLabel;

    [SerializeField]
    private UILabel okButtonLabel;

    [SerializeField]
    private UILabel messageLabel;

    [SerializeField]
    private UILabel timerLabel;

    protected override void SetTitleText(string text)
    {
        headerLabel.text = text;
    }

    protected override void SetOkButtonText(string text)
    {
        okButtonLabel.text = text;
    }

    protected override void SetMainText(string mainText)
    {
        messageLabel.text = mainText;
    }

    protected override void SetTimerText(string timerText)
    {
        timerLabel.text = timerText;
    }

    public override void ShowTimer(bool show)
    {
        // Hiding only disables the label, so the last text from SetTimerText appears again when it
        // is re-enabled.
        timerLabel.enabled = show;
    }
}
